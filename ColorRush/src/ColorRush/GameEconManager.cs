/*
 * Stores the player's currency, timed gift, doubler state and character unlocks in
 * PlayerPrefsExtended, and runs its timers on UTC time. Money is cached in a static field that the
 * static constructor loads; SetMoney writes it back and saves. MoneyAdjust reaches SetMoney after
 * applying up to two doublings. The gift and the doubler each store a start date, and IsGiftReady,
 * IsDoublerActive and the clock-string methods compare that date with now against a 12-hour
 * interval. RegisterLevel unlocks characters at fixed level milestones through
 * SetCharacterUnlocked, which also spawns an award prefab, and GetCharacterUnlockLevel returns the
 * same table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityClassWrappers;

namespace ColorRush
{
	public static class GameEconManager
	{
		/// <summary>
		/// Holds the same eight ids as the constants below.
		/// </summary>
		public static readonly string[] AllCharacterIds = new string[]
		{
			"monkey", "panda", "pig", "rabbit", "mouse", "king", "eagle", "senorCubist"
		};

		// 12 hours
		static readonly TimeSpan GiftTimeInterval = TimeSpan.FromHours(12);

		static readonly TimeSpan DoublerTimeInterval = TimeSpan.FromHours(12);


		const string MonkeyId = "monkey";
		const string PandaId = "panda";
		const string PigId = "pig";
		const string RabbitId = "rabbit";
		const string MouseId = "mouse";
		const string KingId = "king";
		const string EagleId = "eagle";
		const string SenorCubistId = "senorCubist";

		const string MoneyKey = "money";
		const string DoublerTimerKey = "dblTmr";
		const string GiftTimerKey = "gftTmr";
		const string DoublerIAPKey = "dblSpec";
		
		/// <summary>
		/// Put in front of the multiplier text in GetDoublerString.
		/// </summary>
		public const char CurrencyChar = 'ŕ';


		static GameEconManager ()
		{
			// Replaces the -1 initial value before any member is used, defaulting to 0 when
			// nothing is stored.
			_moneyCache = PlayerPrefsExtended.GetInt(MoneyKey, 0);
		}

		static int _moneyCache = -1;
		static public int GetMoney ()
		{
			return _moneyCache;
		}

		static DateTime GetUniversalTime ()
		{
			return DateTime.UtcNow;
		}
		
		public static void StartGiftTimer ()
		{
			PlayerPrefsExtended.SetDate(GiftTimerKey, GetUniversalTime());
		}

		static public void CollectGift ()
		{
			// The "_f" key holds a separate collected flag of 1; the timer then restarts from now.
			PlayerPrefsExtended.SetInt(GiftTimerKey + "_f", 1);
			StartGiftTimer();
		}

		static public bool HasCollectedGift()
		{
			int val = PlayerPrefsExtended.GetInt(GiftTimerKey + "_f", 0);
			return val == 1;
		}

		public static string GetDoublerString (bool skipCurrency = false) 
		{
			// Each active doubler adds 2: one gives "ŕx2", both give "ŕx4", and neither gives
			// "ŕx0"; skipCurrency drops the prefix.
			int val = 0;
			
			if (IsDoublerActive())
				val += 2;
			
			if (IsDoublerIAPActive())
				val += 2;
			
			string currency = skipCurrency == false ? string.Empty + CurrencyChar : string.Empty; 
			string text = string.Format ("{0}x{1}", currency, val);
			return text;
		}

		public static bool IsGiftReady ()
		{
			DateTime? prevTime = PlayerPrefsExtended.GetDate(GiftTimerKey);

			if (prevTime == null) {
				// On first query it back-dates the start to 11h55m ago, so the first gift is ready
				// 5 minutes later.
				PlayerPrefsExtended.SetDate(GiftTimerKey, GetUniversalTime() - (GiftTimeInterval - TimeSpan.FromMinutes(5)));
				return false;
			}

			DateTime now = GetUniversalTime();
			// If the clock has moved behind the stored date, the timer restarts from now rather
			// than counting down.
			if (prevTime != null && now < prevTime) {
				StartGiftTimer();
				return false;
			}
			
			TimeSpan diff = now - prevTime.Value; 
			TimeSpan remainingTime = GiftTimeInterval - diff;
			
			long ticks = remainingTime.Ticks;
			// Ready once 12 hours have passed, meaning the remaining ticks are zero or fewer.
			bool isReady = ticks <= 0;
			return isReady;
		}
		
		public static string GetGiftClockString ()
		{
			// Assumes a gift date is stored, which IsGiftReady or StartGiftTimer writes.
			DateTime? prevTime = PlayerPrefsExtended.GetDate(GiftTimerKey);			
			DateTime now = GetUniversalTime();			
			TimeSpan diff = now - prevTime.Value;
			
			TimeSpan remainingTime = GiftTimeInterval - diff;
			
			// Only the hours, minutes and seconds parts are shown, which is enough for an interval
			// of at most 12 hours.
			return string.Format ("{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
		}

		public static string GetDoublerClockString ()
		{			
			// Assumes a doubler date is stored, which StartDoublerTimer writes.
			DateTime? prevTime = PlayerPrefsExtended.GetDate(DoublerTimerKey);			
			DateTime now = GetUniversalTime();			
			TimeSpan diff = now - prevTime.Value;
			
			TimeSpan remainingTime = DoublerTimeInterval - diff;
			
			return string.Format ("{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
		}

		/// <summary>
		/// Starts the doubler timer.
		/// </summary>
		public static void StartDoublerTimer ()
		{
			PlayerPrefsExtended.SetDate(DoublerTimerKey, GetUniversalTime());
		}

		/// <summary>
		/// Clears the doubler timer.
		/// </summary>
		public static void ClearDoublerTimer ()
		{
			PlayerPrefsExtended.SetDate(DoublerTimerKey, null);
		}

		/// <summary>
		/// Determines whether the special doubler is active (SKU'd IAP)
		/// </summary>
		public static bool IsDoublerIAPActive ()
		{
			// The result comes from the purchase manager's record for "doubler".
			return ChromaRushIapManager.HasPurchased("doubler");
		}
		
		/// <summary>
		/// Sets whether or not the doubler IAP is purchased
		/// </summary>
		public static void SetDoublerIAP (bool value)
		{
			PlayerPrefsExtended.SetBool(DoublerIAPKey, value);
		}
		
		/// <summary>
		/// Determines whether the doubler is active.
		/// </summary>
		/// <returns><c>true</c> if the doubler is active; otherwise, <c>false</c>.</returns>
		public static bool IsDoublerActive ()
		{
			DateTime? prevTime = PlayerPrefsExtended.GetDate(DoublerTimerKey);

			if (prevTime == null) 
				return false;

			DateTime now = GetUniversalTime();
			// A clock set before the start date reports inactive but leaves the stored date in
			// place.
			if (prevTime != null && now < prevTime) 
				return false;
			
			TimeSpan diff = now - prevTime.Value;
			bool val = diff < DoublerTimeInterval;

			// An expired doubler clears its own date, so later checks stop at the null test.
			if (val == false) {
				Debug.Log("Doubler - Clear");
				ClearDoublerTimer();
			}
			
			return val;
		}		

		static void SetMoney (int value)
		{
			// Skips the write and save when the value is unchanged.
			if (_moneyCache == value) {
				return;
			}
			
			_moneyCache = value;
			PlayerPrefsExtended.SetInt (MoneyKey, _moneyCache);
			PlayerPrefsExtended.Save();
		}

		public static bool GetCharacterUnlocked (string character)
		{
			if (string.IsNullOrEmpty(character))
				return false;

			// Only a stored value of 1 counts as unlocked; a missing key defaults to 0.
			int unlockValue = PlayerPrefsExtended.GetInt(GetCharacterUnlockKey(character), 0);
			return unlockValue == 1;
		}
		
		static Dictionary<string, int> hx = new Dictionary<string, int>();
		public static void SetCharacterUnlocked (string character, bool value)
		{
			if (string.IsNullOrEmpty(character))
				return;

			int unlockValue = PlayerPrefsExtended.GetInt(GetCharacterUnlockKey(character), 0);
			bool isUnlocked = unlockValue == 1;

			// Does nothing when the state already matches, so the award shows only on a real
			// change to unlocked.
			if (isUnlocked == value)
				return;

			Debug.Log("Setting <color=white>" + character + "</color> to " + (value ? "<color=green>True" : "<color=red>False") + "</color>");

			if (value == false) {
				// Locking deletes the key instead of storing 0; both read back as locked.
				PlayerPrefsExtended.DeleteKey(GetCharacterUnlockKey(character));
			} else {
				ShowCharacterAward(character);
				
				PlayerPrefsExtended.SetInt(GetCharacterUnlockKey(character), 1);
			}
		}

		static string GetCharacterUnlockKey (string character)
		{
			if (string.IsNullOrEmpty(character))
				return null;

			// The key is the character id followed by the MD5 digest of the id plus a fixed
			// suffix.
			return character + (character + "_dontHackThisLinePlease__!KThxBye").MD5Sum();
		}

		public static void InstancePrefab ( string prefabString, ref GameObject prefab, ref GameObject instance )
		{			
			// Loads only when the caller has no prefab yet and instantiates only when it has no
			// instance, so both refs can be reused across calls.
			if ( prefab == null )
				prefab = ResourceManager.Load ( prefabString ) as GameObject;
			
			if ( prefab == null )
				return;
			
			if ( instance == null )
				instance = GameObject.Instantiate ( prefab );
			
			// Gives the instance the prefab's name, dropping the suffix Unity adds on Instantiate.
			instance.name = prefab.name;
		}
		
		
		#region TransactionLoggin
		public static void MoneyAdjust(int amount, bool useDoubler = true, bool useDoublerIAP = true, string transactionLog = null)
		{
			if(transactionLog != null) {
				Debug.Log("Processing:" + transactionLog);
			}
			
			int money = GetMoney();
			// Each active doubler doubles the amount: 50 with both active gives 200, and negative
			// amounts are doubled too.
			int newMoney = amount;
			
			if(useDoubler && IsDoublerActive()) {
				newMoney *= 2;
			}
			
			if(useDoublerIAP && IsDoublerIAPActive()) {
				newMoney *= 2;
			}

			// The balance never drops below 0: 30 plus -50 gives 0.
			int set = Mathf.Max(money + newMoney, 0);
			GameEconManager.SetMoney(set);
		}
		#endregion
		
		#region Level Unlock
		public static void RegisterLevel(int levelIndex)
		{
			// Only exact milestone levels unlock a character, so level 11 does nothing.
			if(levelIndex == 10)
			{
				SetCharacterUnlocked(MonkeyId, true);
			}
			else if(levelIndex == 25)
			{
				SetCharacterUnlocked(PandaId, true);
			}
			else if(levelIndex == 50)
			{
				SetCharacterUnlocked(PigId, true);
			}
			else if(levelIndex == 75)
			{
				SetCharacterUnlocked(RabbitId, true);
			}
			else if(levelIndex == 100)
			{
				SetCharacterUnlocked(MouseId, true);
			}
			else if(levelIndex == 150)
			{
				SetCharacterUnlocked(KingId, true);
			}
			else if(levelIndex == 200)
			{
				SetCharacterUnlocked(EagleId, true);
			}
			else if(levelIndex == 250)
			{
				SetCharacterUnlocked(SenorCubistId, true);
			} 
		}
		
		static void ShowCharacterAward(string character)
		{
			GameObject prefab = null;
			GameObject awdInstance = null;		
			// Fresh null refs mean each call loads the prefab and spawns a new award instance.
			InstancePrefab("GUI/Characters/" + character + "Award", ref prefab, ref awdInstance);
		}

		public static int GetCharacterUnlockLevel (string character)
		{
			switch (character) {
				case MonkeyId: { return 10; }
				case PandaId: { return 25; }
				case PigId: { return 50; }
				case RabbitId: { return 75; }
				case MouseId: { return 100; }
				case KingId: { return 150; }
				case EagleId: { return 200; }
				case SenorCubistId: { return 250; }
			}

			// Any other id, including null, returns -1.
			return -1;
		}
		
		const string ShowRewardAdsKey = "showRewardAds";
		public static bool ShouldShowRewardAds()
		{
			// Reads the flag written by SetShouldShowRewardAds.
			return PlayerPrefsExtended.GetBool(ShowRewardAdsKey);
		}
		
		public static void SetShouldShowRewardAds(bool value)
		{
			PlayerPrefsExtended.SetBool (ShowRewardAdsKey, value);
		}
		#endregion
	}	
}
