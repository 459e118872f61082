// Stand-in for the Unity engine: Social, the achievement service. It records each reported id and answers
// at once that the report went through.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly List<string> ReportedIds = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedIds.Add(achievementID);
            Debug.Log("Social.ReportProgress: " + achievementID + " " + progress);
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
