// Stand-in for the ad network. It says whether an ad is ready and shows one by reporting its states at
// once; ready and finishing by default. A test's own calls may make it skip, fail or be unavailable.
using System;

namespace UnityEngine.Advertisements
{
    public static class AdNetwork
    {
        private static bool _available = true;
        private static string _outcome = "completed";

        public static bool IsReady(bool rewarded)
        {
            return _available;
        }

        // Reports "started", then the outcome, then "closed" (not after "failed"); unavailable, only "failed".
        public static void Show(bool rewarded, Action<string, string> listener)
        {
            string tag = rewarded ? "rewarded" : "interstitial";
            string outcome = _available ? _outcome : "failed";
            Debug.Log("AdNetwork.Show: " + tag + " -> " + outcome);
            if (_available)
            {
                listener("started", tag);
            }
            listener(outcome, tag);
            if (outcome != "failed")
            {
                listener("closed", tag);
            }
        }

        public static void SetAvailable(bool available)
        {
            _available = available;
        }

        // "completed", "skipped" or "failed".
        public static void SetOutcome(string outcome)
        {
            _outcome = outcome;
        }

        public static void Reset()
        {
            _available = true;
            _outcome = "completed";
        }
    }
}
