// Stand-in for the engine's Social API and the platform's game service behind it: it keeps the
// unlocked achievements; showing them prints the list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly SortedSet<string> Unlocked = new SortedSet<string>();

        static Social()
        {
            Engine.Resetting += Unlocked.Clear;
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && Unlocked.Add(achievementID))
                Debug.Log("achievement unlocked: " + achievementID);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("achievements: " + string.Join(", ", Unlocked));
        }
    }
}
