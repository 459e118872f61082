using ColorRush;
using UnityEngine;

namespace RateThisApp
{
    /// <summary>
    /// The rate prompt is due once, after a few played rounds.
    /// </summary>
    public static class RateThisAppManager
    {
        const string ViewedKey = "rateThisAppViewed";
        const int PlayedCountToShow = 3;

        public static bool ShouldShow()
        {
            return PlayerPrefs.GetInt(ViewedKey, 0) == 0 && GameGlobals.PlayedCount >= PlayedCountToShow;
        }

        public static void SetViewed()
        {
            PlayerPrefs.SetInt(ViewedKey, 1);
            PlayerPrefs.Save();
        }
    }
}
