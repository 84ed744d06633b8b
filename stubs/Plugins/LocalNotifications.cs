// Stand-in for the device's local notifications: it keeps the pending ones.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotifications
{
    public static readonly List<string> Pending = new List<string>();

    static LocalNotifications()
    {
        Engine.Resetting += Pending.Clear;
    }

    public static void Schedule(DateTime when, string title, string text)
    {
        string notification = when.ToString("yyyy-MM-dd HH:mm") + " " + title + ": " + text;
        Pending.Add(notification);
        Debug.Log("notification scheduled: " + notification);
    }

    public static void RemoveAll()
    {
        Pending.Clear();
    }
}
