// Stand-in for the iTween plug-in's event component: a named tween on an object. Nothing moves;
// it keeps whether it is playing.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
    public string tweenName = "";
    public bool playAutomatically;
    public bool IsPlaying { get; private set; }

    void OnEnable()
    {
        if (playAutomatically)
            Play();
    }

    public void Play()
    {
        IsPlaying = true;
    }

    public void Stop()
    {
        IsPlaying = false;
    }

    public static iTweenEvent GetEvent(GameObject obj, string name)
    {
        foreach (iTweenEvent e in obj.GetComponentsInChildren<iTweenEvent>(true))
            if (e.gameObject == obj && e.tweenName == name)
                return e;
        return null;
    }
}
