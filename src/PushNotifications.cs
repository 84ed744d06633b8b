/*
 * Starts OneSignal push notifications when the object starts, passing the app id, the Google
 * project number and HandleNotification as the receive callback. Enabled keeps a user preference
 * in PlayerPrefs.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class PushNotifications : MonoBehaviour
{
    const string appId = "YOUR_ONESIGNAL_APP_ID";
    const string androidNumber = "YOUR_GOOGLE_PROJECT_NUMBER";
    static public bool Enabled
    {
        get
        {
            // A missing key reads as 1, so notifications count as enabled until the user turns
            // them off; the setter stores 1 or 0 and saves at once.
            return PlayerPrefs.GetInt("pushNotificationsEnabled", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("pushNotificationsEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    void Start()
    {
        OneSignal.Init(appId, androidNumber, HandleNotification);
    }
    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }
}
