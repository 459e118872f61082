/*
 * Tests GameEconManager against PlayerPrefs: money with the doubler, the gift and doubler timers
 * stored as dates, the doubler purchase, character unlocks by level and the reward-ads flag. Every
 * test calls Clean first. Timers are aged by writing a date 13 hours back instead of waiting.
 */
using System;
using System.IO;
using System.Linq;
using ColorRush;
using UnityClassWrappers;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class EconTests
    {
        static EconTests()
        {
            // Runs once, before the first test of the class, and points PLAYERPREFS_DIR at a new
            // temporary folder.
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Directory.CreateTempSubdirectory("econ").FullName);
        }

        static void Clean()
        {
            EngineLoop.Reset();
            // Saved right after deleting, so a later Reload reads the emptied store.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            AppStore.Reset();
        }

        [Fact]
        public void MoneyAdjustAddsDoublesClampsAndOutlastsTheRun()
        {
            Clean();
            int before = GameEconManager.GetMoney();
            GameEconManager.MoneyAdjust(10);
            Assert.Equal(before + 10, GameEconManager.GetMoney());
            GameEconManager.StartDoublerTimer();
            // With the doubler running, 10 becomes 20, giving before + 10 + 20.
            GameEconManager.MoneyAdjust(10);
            Assert.Equal(before + 30, GameEconManager.GetMoney());
            // Taking one more than the balance clamps at 0 instead of going to -1.
            GameEconManager.MoneyAdjust(-(before + 31), useDoubler: false);
            Assert.Equal(0, GameEconManager.GetMoney());
            GameEconManager.MoneyAdjust(7, useDoubler: false);
            // There is no Save before Reload, so MoneyAdjust itself must have written the prefs.
            PlayerPrefs.Reload();
            Assert.Equal(7, PlayerPrefsExtended.GetInt("money", 0));
        }

        [Fact]
        public void GiftIsSeededFiveMinutesShortThenReadyAfterTwelveHours()
        {
            Clean();
            Assert.False(GameEconManager.IsGiftReady());
            // A fresh gift timer shows five minutes left; 00:04:59 is also accepted in case a
            // second ticks by.
            Assert.Contains(GameEconManager.GetGiftClockString(), new[] { "00:04:59", "00:05:00" });
            PlayerPrefsExtended.SetDate("gftTmr", DateTime.UtcNow - TimeSpan.FromHours(13));
            Assert.True(GameEconManager.IsGiftReady());
            Assert.False(GameEconManager.HasCollectedGift());
            GameEconManager.CollectGift();
            Assert.False(GameEconManager.IsGiftReady());
            Assert.True(GameEconManager.HasCollectedGift());
            // Collecting restarts the wait at twelve hours.
            Assert.Contains(GameEconManager.GetGiftClockString(), new[] { "11:59:59", "12:00:00" });
        }

        [Fact]
        public void DoublerTimerRunsTwelveHoursThenClears()
        {
            Clean();
            Assert.False(GameEconManager.IsDoublerActive());
            GameEconManager.StartDoublerTimer();
            Assert.True(GameEconManager.IsDoublerActive());
            Assert.Equal("ŕx2", GameEconManager.GetDoublerString());
            PlayerPrefsExtended.SetDate("dblTmr", DateTime.UtcNow - TimeSpan.FromHours(13));
            Assert.False(GameEconManager.IsDoublerActive());
            // Reading an expired doubler also deletes its stored date.
            Assert.Null(PlayerPrefsExtended.GetDate("dblTmr"));
        }

        [Fact]
        public void DoublerIapIsOnlyOwnedWhenTheStoreSaysSo()
        {
            Clean();
            ChromaRushIapManager.TriggerPurchase("doubler");
            // Triggering a purchase alone is not enough; the store must mark the item bought.
            Assert.False(GameEconManager.IsDoublerIAPActive());
            AppStore.MarkBought("doubler");
            GameEconManager.StartDoublerTimer();
            Assert.True(GameEconManager.IsDoublerIAPActive());
            Assert.Equal("x4", GameEconManager.GetDoublerString(true));
            int before = GameEconManager.GetMoney();
            GameEconManager.MoneyAdjust(10);
            // The purchase and the timer together give x4, so 10 becomes 40.
            Assert.Equal(before + 40, GameEconManager.GetMoney());
        }

        [Fact]
        public void EachUnlockLevelUnlocksItsCharacterWithOneAward()
        {
            Clean();
            // Level 11 unlocks nothing, and level 10 unlocks monkey.
            GameEconManager.RegisterLevel(11);
            Assert.DoesNotContain(GameEconManager.AllCharacterIds, GameEconManager.GetCharacterUnlocked);
            GameEconManager.RegisterLevel(10);
            GameEconManager.RegisterLevel(10);
            Assert.True(GameEconManager.GetCharacterUnlocked("monkey"));
            // Registering level 10 twice still leaves a single award object.
            Assert.Single(GameObject.FindObjectsOfType<GameObject>(true), o => o.name == "monkeyAward");
            foreach (string id in GameEconManager.AllCharacterIds.Skip(1))
            {
                Assert.False(GameEconManager.GetCharacterUnlocked(id));
                GameEconManager.RegisterLevel(GameEconManager.GetCharacterUnlockLevel(id));
                Assert.True(GameEconManager.GetCharacterUnlocked(id));
            }
            // After every unlock level there are eight award objects in all.
            Assert.Equal(8, GameObject.FindObjectsOfType<GameObject>(true).Count(o => o.name.EndsWith("Award")));
            GameEconManager.SetCharacterUnlocked("monkey", false);
            // Locking again removes the key made of the id and the MD5Sum of a fixed string.
            Assert.False(PlayerPrefs.HasKey("monkey" + "monkey_dontHackThisLinePlease__!KThxBye".MD5Sum()));
        }

        [Fact]
        public void ShouldShowRewardAdsIsStored()
        {
            Clean();
            Assert.False(GameEconManager.ShouldShowRewardAds());
            GameEconManager.SetShouldShowRewardAds(true);
            PlayerPrefs.Save();
            PlayerPrefs.Reload();
            Assert.True(GameEconManager.ShouldShowRewardAds());
        }
    }
}
