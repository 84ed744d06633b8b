// Stand-in for the Twitter plug-in: it initialises, signs in and posts at once, successfully,
// and keeps what was posted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TWResult
{
    public TWResult(bool succeeded, string data)
    {
        IsSucceeded = succeeded;
        this.data = data;
    }

    public bool IsSucceeded { get; }
    public string data { get; }
}

public class SPTwitter : SA_Singleton<SPTwitter>
{
    public Action<TWResult> OnTwitterInitedAction = delegate { };
    public Action<TWResult> OnAuthCompleteAction = delegate { };
    public Action<TWResult> OnPostingCompleteAction = delegate { };
    public readonly List<string> Posts = new List<string>();

    public bool IsInited { get; private set; }
    public bool IsAuthed { get; private set; }

    public void Init()
    {
        IsInited = true;
        OnTwitterInitedAction(new TWResult(true, ""));
    }

    public void AuthenticateUser()
    {
        IsAuthed = true;
        OnAuthCompleteAction(new TWResult(true, ""));
    }

    /// <summary>
    /// In this stub the post succeeds at once and hands back the status as its data; the real
    /// plug-in answers only after the network request.
    /// </summary>
    public void Post(string status)
    {
        Posts.Add(status);
        Debug.Log("twitter: posted \"" + status + "\"");
        OnPostingCompleteAction(new TWResult(true, status));
    }
}
