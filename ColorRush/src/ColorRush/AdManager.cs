using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace ColorRush
{
	/// <summary>
	/// Shows reward and interstitial ads through the ad network. The fallback runs when no ad can be shown.
	/// </summary>
	public static class AdManager
	{
		public static bool IsRewardAdAvailabe()
		{
			return AdNetwork.IsReady(true);
		}

		public static void ShowRewardAd(Action<string, string> listener, Action fallback)
		{
			Show(true, listener, fallback);
		}

		/// <summary>
		/// No interstitial once "remove_ads" is bought.
		/// </summary>
		public static void ShowInterstitial(Action<string, string> listener, Action fallback)
		{
			if (GameGlobals.NoAds())
				fallback();
			else
				Show(false, listener, fallback);
		}

		static void Show(bool rewarded, Action<string, string> listener, Action fallback)
		{
			if (AdNetwork.IsReady(rewarded))
				AdNetwork.Show(rewarded, listener);
			else
				fallback();
		}

		public static void RewardAdWatched()
		{
			Debug.Log("Reward ad watched");
		}

		/// <summary>
		/// Runs the handler that matches the ad's state; mute goes with "started", unmute with "closed" and "failed".
		/// </summary>
		public static void GeneralAdListener(string state, string tag, Action completed, Action skipped, Action clicked, Action closed, Action failed, Action started, Action loaded, Action mute, Action unmute)
		{
			switch (state) {
				case "completed": Run(completed); break;
				case "skipped": Run(skipped); break;
				case "clicked": Run(clicked); break;
				case "closed": Run(unmute); Run(closed); break;
				case "failed": Run(unmute); Run(failed); break;
				case "started": Run(mute); Run(started); break;
				case "loaded": Run(loaded); break;
			}
		}

		static void Run(Action action)
		{
			if (action != null)
				action();
		}
	}
}
