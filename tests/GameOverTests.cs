/*
 * Plays rounds to the game-over screen through the real GameManager and checks what follows. This
 * covers the banner and stats, the extend offer with its ten-second count-down and rewarded ad,
 * and the retry path with its coin count-up, new-best display, rate prompt and interstitial. It
 * also covers the quit, no-ads, email, store and reward buttons. Every log message lands in Logs,
 * and button presses are simulated by sending OnMouseUpAsButton to objects looked up in
 * ObjectRegister.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ColorRush;
using GameProgress;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class GameOverTests
    {
        /// <summary>
        /// Shared by all tests; EndRound clears it after setup, so counts cover only the round
        /// under test.
        /// </summary>
        static readonly List<string> Logs = new List<string>();

        static GameOverTests()
        {
            Application.logMessageReceived += (condition, stack, type) => Logs.Add(condition);
        }

        // Starts a round at level 12 and ends it: time runs out (classic) or mistakes do (timeless).
        static void EndRound(bool timeless)
        {
            EngineLoop.Reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            AppStore.Reset();
            AdNetwork.Reset();
            Social.ReportedIds.Clear();
            GameClockManager.Clear();
            new GameObject("GameManager").AddComponent<GameManager>();
            EngineLoop.Step(1f / 60f);
            Logs.Clear();
            // Timeless rounds are reached through the modes menu, which
            // QuitGoesBackWhereTheRoundWasLaunched relies on.
            Click(timeless ? "title.modes" : "title.play");
            if (timeless) Click("gameModes.timeless");
            EngineLoop.Run(1.6f);
            GameManager.ActiveScore.LevelIndex = 12;
            if (timeless) GameManager.ActiveScore.Mistakes = GameScore.MaxMistakes;
            else GameManager.ActiveScore.TimeRemaining = 0.1f;
            // The 0.2 s run outlasts the 0.1 s left, so either kind of round ends here.
            EngineLoop.Run(0.2f);
        }

        static GameObject Find(string id)
        {
            return ObjectRegister.Get<GameObject>(id);
        }

        static string Text(string id)
        {
            return ObjectRegister.Get<TextMesh>(id).text;
        }

        static void Click(string id)
        {
            Find(id).SendMessage("OnMouseUpAsButton");
        }

        static int Logged(string start)
        {
            return Logs.Count(line => line.StartsWith(start));
        }

        [Theory]
        [InlineData(false, "Time Over!", "Classic")]
        [InlineData(true, "Game Over!", "Timeless")]
        public void RoundEndShowsBannerSendsStatsOnceAndReportsAchievements(bool timeless, string banner, string type)
        {
            EndRound(timeless);
            Assert.Equal(banner, Text("gameOver.timeOverText"));
            Assert.Equal(type, Text("gameOver.gameTypeText"));
            // Stats are posted as a WWW log line, exactly once per round.
            string stats = Logs.Single(line => line.StartsWith("WWW: "));
            Assert.Contains("\"ver\": \"1.0\"", stats);
            Assert.Contains("\"level\": 12", stats);
            // The time value sits between the time key and the end of the line, and it is parsed
            // with the invariant culture regardless of the machine's locale.
            float time = float.Parse(stats.Split("\"time\": ")[1].Split('\n')[0], CultureInfo.InvariantCulture);
            // It may trail the final total time by up to 0.15 s.
            Assert.InRange(time, GameManager.ActiveScore.TotalTime - 0.15f, GameManager.ActiveScore.TotalTime);
            // Level 12 reports only the reached-level-10 achievement.
            Assert.Equal(new[] { GpgConstants.achievement_reached_level_10 }, Social.ReportedIds);
        }

        [Fact]
        public void PerLevelValueFallsBackWhenMissing()
        {
            // GetDirect takes mode, stream, property and level. It gives the stored 3 here, and
            // the last argument when the property, stream or mode is absent.
            Assert.Equal(3, LevelPropertyStreamManager.GetDirect("classic", "money", "rewardPerLevel", 12, 1));
            Assert.Equal(7, LevelPropertyStreamManager.GetDirect("classic", "money", "other", 12, 7));
            Assert.Equal(7, LevelPropertyStreamManager.GetDirect("classic", "speed", "rewardPerLevel", 12, 7));
            Assert.Equal(7, LevelPropertyStreamManager.GetDirect("missing", "money", "rewardPerLevel", 12, 7));
        }

        [Fact]
        public void ExtendCountdownRunsFromTenThenTakesRetryPath()
        {
            EndRound(false);
            int before = GameEconManager.GetMoney();
            // The extend offer appears 1.05 s after the end.
            EngineLoop.Run(1.05f);
            Assert.True(Find("gameOver.extendGroup").activeSelf);
            Assert.False(Find("gameOver.retryGroup").activeSelf);
            Assert.Equal("10", Text("gameOver.extendCountdownText"));
            EngineLoop.Run(9.5f);
            Assert.Equal("1", Text("gameOver.extendCountdownText"));
            // At about 10.1 s the count-down is over: the offer closes, retry shows and the pause
            // button is gone.
            EngineLoop.Run(0.6f);
            Assert.False(Find("gameOver.extendGroup").activeSelf);
            Assert.True(Find("gameOver.retryGroup").activeSelf);
            Assert.True(Find("playing.pause") == null);
            EngineLoop.Run(1f);
            // 36 equals 12 levels times the rewardPerLevel of 3 read in
            // PerLevelValueFallsBackWhenMissing.
            Assert.Equal(before + 36, GameEconManager.GetMoney());
        }

        [Fact]
        public void DecliningTheExtendEndsItsCountdownSoTheCountUpPaysOnce()
        {
            EndRound(false);
            int before = GameEconManager.GetMoney();
            EngineLoop.Run(1.05f);
            Click("gameOver.closeExtend");
            int countUps = 0;
            string last = null;
            for (int frame = 0; frame < 11 * 60; frame++)
            {
                EngineLoop.Step(1f / 60f);
                string shown = Text("gameOver.scoreText");
                // Counts each change to a score ending in 00, that is, each start of a count-up
                // over the 11 seconds.
                if (shown != last && shown.EndsWith(">00</color>")) countUps++;
                last = shown;
            }
            Assert.Equal(1, countUps);
            // Paid once, as on the timed-out path.
            Assert.Equal(before + 36, GameEconManager.GetMoney());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CompletedExtendAdRunsStagesAndGoesOn(bool timeless)
        {
            EndRound(timeless);
            EngineLoop.Run(1.05f);
            Click("gameOver.extend");
            // Each ad show is logged with its kind and outcome.
            Assert.Equal(1, Logged("AdNetwork.Show: rewarded -> completed"));
            Assert.Equal("Ready?", Text("gameIntermission.text"));
            EngineLoop.Run(1.55f);
            Assert.False(GameManager.ActiveScore.IsOver);
            // After the Ready? intermission the round goes on: timeless with 2 mistakes, classic
            // with about 20 s.
            if (timeless) Assert.Equal(2, GameManager.ActiveScore.Mistakes);
            else Assert.InRange(GameManager.ActiveScore.TimeRemaining, 19.5f, 20f);

            GameManager.ActiveScore.TimeRemaining = 0.1f;
            GameManager.ActiveScore.Mistakes = GameScore.MaxMistakes;
            // Ending again skips the extend offer and goes straight to retry, and the stats line
            // is still logged only once over both endings.
            EngineLoop.Run(1.3f);
            Assert.True(Find("gameOver.retryGroup").activeSelf);
            Assert.Equal(1, Logged("WWW: "));
        }

        [Fact]
        public void SkippedExtendAdBringsGameOverBackOnRetryPath()
        {
            EndRound(false);
            EngineLoop.Run(1.05f);
            // A skipped ad earns no extension.
            AdNetwork.SetOutcome("skipped");
            Click("gameOver.extend");
            EngineLoop.Run(1.05f);
            Assert.False(Find("gameOver.extendGroup").activeSelf);
            Assert.True(Find("gameOver.retryGroup").activeSelf);
        }

        [Theory]
        [InlineData(false, 36)]
        [InlineData(true, 72)]
        public void RetryPathCountsUpPaysCoinsAndShowsNewBest(bool doubler, int coins)
        {
            EndRound(false);
            // With no ad available there is no offer, and retry shows at once.
            AdNetwork.SetAvailable(false);
            if (doubler) GameEconManager.StartDoublerTimer();
            int before = GameEconManager.GetMoney();
            EngineLoop.Run(1.05f);
            Assert.True(Find("gameOver.retryGroup").activeSelf);
            Assert.False(Find("gameOver.recordGroup").activeSelf);
            // The best record is already 12, yet the record group waits for the count-up.
            Assert.Equal(12, GameManager.ActiveScore.BestRecord);
            EngineLoop.Run(1f);
            Assert.EndsWith(">12</color>", Text("gameOver.scoreText"));
            Assert.Equal(before + coins, GameEconManager.GetMoney());
            Assert.True(Find("gameOver.recordGroup").activeSelf);
            Assert.True(Find("gameOver.newBestGroup").activeSelf);
            Assert.True(ObjectRegister.Get<AudioSource>("sound.newRecord").isPlaying);
        }

        [Theory]
        [InlineData("rateApp.later", 0)]
        [InlineData("rateApp.rate", 1)]
        public void RetryGoesThroughRatePromptOnThirdPlay(string button, int opened)
        {
            EndRound(false);
            GameManager.ActiveScore.SetExtendAvailable(false);
            // Two more played counts make this the third play, which brings up the rate prompt
            // after retry.
            GameGlobals.IncPlayedCount();
            GameGlobals.IncPlayedCount();
            EngineLoop.Run(1.05f);
            Click("gameOver.retry");
            Click(button);
            // The rate prompt takes the place of the interstitial, and only Rate opens the store
            // link.
            Assert.Equal(0, Logged("AdNetwork.Show: interstitial"));
            Assert.Equal(opened, Logged("OpenURL: https://store.example/"));
            EngineLoop.Run(1.6f);
            // 1.6 s later a new round runs from level 0.
            Assert.Equal(0, GameManager.ActiveScore.LevelIndex);
            Assert.NotNull(Find("playing.pause"));
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void RetryShowsInterstitialUnlessAdsRemoved(bool noAds, int ads)
        {
            EndRound(false);
            GameManager.ActiveScore.SetExtendAvailable(false);
            if (noAds) AppStore.MarkBought("remove_ads");
            EngineLoop.Run(1.05f);
            Click("gameOver.retry");
            // One interstitial is shown per retry unless remove_ads is owned.
            Assert.Equal(ads, Logged("AdNetwork.Show: interstitial"));
            EngineLoop.Run(1.6f);
            Assert.Equal(0, GameManager.ActiveScore.LevelIndex);
            Assert.NotNull(Find("playing.pause"));
        }

        [Theory]
        [InlineData(false, "title.play")]
        [InlineData(true, "gameModes.classic")]
        public void QuitGoesBackWhereTheRoundWasLaunched(bool fromModes, string shown)
        {
            // fromModes picks a timeless round, which EndRound launches through the modes menu;
            // quitting returns there and destroys the pause button.
            EndRound(fromModes);
            Click("shared.quitButton");
            Assert.NotNull(Find(shown));
            Assert.True(Find("playing.pause") == null);
        }

        [Fact]
        public void OtherButtons()
        {
            EndRound(false);
            GameManager.ActiveScore.SetExtendAvailable(false);
            EngineLoop.Run(1.05f);
            Click("gameOver.noAds");
            // The purchase log ends unpaid, so ads stay on and the offer stays visible.
            Assert.Equal(1, Logged("AppStore.Purchase: remove_ads -> unpaid"));
            Assert.False(GameGlobals.NoAds());
            Assert.True(Find("gameOver.noAdsGroup").activeSelf);

            Click("gameOver.email");
            Assert.Equal(1, Logged("OpenURL: mailto:"));

            Click("shared.moneyButton");
            Assert.NotNull(Find("store.close"));
            Click("store.close");
            Assert.True(Find("store.close") == null);

            int before = GameEconManager.GetMoney();
            // The reward group is activated by hand, and two clicks add 50 in total.
            Find("gameOver.rewardMoneyGroup").SetActive(true);
            Click("gameOver.rewardMoney");
            Click("gameOver.rewardMoney");
            Assert.Equal(before + 50, GameEconManager.GetMoney());
        }
    }
}
