// Stand-in for the OneSignal push notification plug-in: it keeps the app id and the handler.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    public static string AppId { get; private set; }
    public static NotificationReceived Handler { get; private set; }

    public static void Init(string appId, string googleProjectNumber, NotificationReceived handler)
    {
        AppId = appId;
        Handler = handler;
        Debug.Log("push notifications set up for " + appId);
    }
}
