using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game from a scene, with its own PlayerPrefs file, driven by the host's typed
/// commands. The engine is one shared state, so the tests don't run in parallel.
/// </summary>
public sealed class Session : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
    readonly GameHost host;

    /// <param name="prefs">Saved preferences to start with, as key, value, key, value...</param>
    public Session(string scene, params object[] prefs)
    {
        Dictionary<string, object> saved = new Dictionary<string, object>();
        for (int i = 0; i < prefs.Length; i += 2)
            saved[(string)prefs[i]] = prefs[i + 1];
        File.WriteAllText(file, JsonSerializer.Serialize(saved));
        Console.SetOut(output);
        host = new GameHost(file, scene);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Everything printed since the start.</summary>
    public string Output { get { return output.ToString(); } }

    public string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Runs the commands as typed and gives what they printed; no script may throw.</summary>
    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
            host.Run(command);
        Assert.Empty(Engine.Exceptions);
        return output.ToString().Substring(from);
    }

    /// <summary>Preferences with more added, or changed where a key comes again.</summary>
    public static object[] With(object[] prefs, params object[] more)
    {
        object[] all = new object[prefs.Length + more.Length];
        prefs.CopyTo(all, 0);
        more.CopyTo(all, prefs.Length);
        return all;
    }

    public static GameObject Find(string path)
    {
        return GameHost.Find(path);
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    public static string Text(string path)
    {
        return Get<UnityEngine.UI.Text>(path).text;
    }

    public static bool Active(string path)
    {
        return Find(path).activeInHierarchy;
    }

    public static bool Interactable(string path)
    {
        return Get<UnityEngine.UI.Button>(path).interactable;
    }

    public static int Int(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(file);
    }
}
