// Stand-in for the Facebook plug-in, with the members FBManager calls: it initialises, signs in
// and posts at once, successfully, and keeps what was posted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBResult
{
    public FBResult(bool succeeded)
    {
        IsSucceeded = succeeded;
    }

    public bool IsSucceeded { get; }
}

public class FB : SA_Singleton<FB>
{
    public readonly List<string> Posts = new List<string>();

    public bool IsInited { get; private set; }
    public bool IsLoggedIn { get; private set; }

    public void Init(Action onInited)
    {
        IsInited = true;
        onInited();
    }

    public void LogIn(Action<FBResult> onLoggedIn)
    {
        IsLoggedIn = true;
        onLoggedIn(new FBResult(true));
    }

    public void Post(string message, Action<FBResult> onPosted)
    {
        Posts.Add(message);
        Debug.Log("facebook: posted \"" + message + "\"");
        onPosted(new FBResult(true));
    }
}
