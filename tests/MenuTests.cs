/*
 * Drives the game through its menus by booting a GameManager on a freshly reset engine loop, then
 * clicking buttons by their registered ids. The helpers look objects up in ObjectRegister, fake a
 * button release with the OnMouseUpAsButton message, and check that a named sound clip is playing.
 * Every test calls Start first, because the engine loop and the game clocks are shared static
 * state that only settles after one 60 fps step.
 */
using System.Linq;
using ColorRush;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        static void Start()
        {
            EngineLoop.Reset();
            GameClockManager.Clear();
            new GameObject("GameManager").AddComponent<GameManager>();
            EngineLoop.Step(1f / 60f);
        }

        static GameObject Find(string id)
        {
            return ObjectRegister.Get<GameObject>(id);
        }

        static void Click(string id)
        {
            Find(id).SendMessage("OnMouseUpAsButton");
        }

        static void Heard(string id)
        {
            // Each sound is registered under "sound." plus its clip name, so one id checks both
            // the source and the clip it plays.
            AudioSource source = ObjectRegister.Get<AudioSource>("sound." + id);
            Assert.Equal(id, source.clip.name);
            Assert.True(source.isPlaying);
        }

        [Fact]
        public void StartShowsTitleAndPlayRunsReadyGoThenClassicRound()
        {
            Start();
            Click("title.play");
            // Uses == rather than Assert.Null, so Unity's overloaded equality also counts a
            // destroyed object as null.
            Assert.True(Find("title.play") == null);
            TextMesh text = ObjectRegister.Get<TextMesh>("gameIntermission.text");
            Assert.Equal("Ready?", text.text);
            Heard("countdownReady");
            EngineLoop.Run(1.05f);
            Assert.Equal("GO!", text.text);
            Heard("countdownGo");
            EngineLoop.Run(0.5f);
            Assert.True(text == null);
            // Stays false because the round was started from the title's play button, not from the
            // modes menu.
            Assert.False(ColorRush.Menus.GameModes.PlayLaunched);
            EngineLoop.Run(1f);
            Assert.Equal(GameScoreType.Classic, GameManager.ActiveScore.GameScoreType);
            Assert.InRange(GameManager.ActiveScore.TimeRemaining, 58.9f, 59.1f);
            // The classic round's clock is built from four cloned sub-clocks, and passing true to
            // FindObjectsOfType also counts inactive ones.
            Assert.Equal(4, Object.FindObjectsOfType<Transform>(true).Count(t => t.name == "gameClock.subClock(Clone)"));
        }

        [Theory]
        [InlineData("gameModes.classic", GameScoreType.Classic)]
        [InlineData("gameModes.timeless", GameScoreType.Timeless)]
        public void ModesButtonsStartRoundsLaunchedThere(string button, GameScoreType type)
        {
            Start();
            Click("title.modes");
            Click(button);
            Assert.True(ColorRush.Menus.GameModes.PlayLaunched);
            // 1.6 s covers the 1.05 s Ready? phase and the 0.5 s GO! phase measured in the first
            // test, so the round and its pause button exist by then.
            EngineLoop.Run(1.6f);
            Assert.Equal(type, GameManager.ActiveScore.GameScoreType);
            Assert.NotNull(Find("playing.pause"));
        }

        [Fact]
        public void PauseStopsTimeAndResumeRestartsIt()
        {
            Start();
            Click("title.play");
            EngineLoop.Run(2f);
            // Forces the clock into the low-time range where the warning volume tracks the time
            // left, and the extra frame lets that volume update before pausing.
            GameManager.ActiveScore.TimeRemaining = 4f;
            EngineLoop.Step(1f / 60f);
            AudioSource warning = ObjectRegister.Get<AudioSource>("gameClock.audioSource");
            float left = GameManager.ActiveScore.TimeRemaining;
            Click("playing.pause");
            Assert.Equal(GameGlobals.GameBackgroundColor, Camera.main.backgroundColor);
            EngineLoop.Run(2f);
            Assert.Equal(left, GameManager.ActiveScore.TimeRemaining);
            Assert.Equal(0f, warning.volume);

            string logged = null;
            // Captures the last Unity log message to show that the background catcher got the
            // click while the pause menu stayed open.
            Application.LogCallback log = (condition, stack, type) => logged = condition;
            Application.logMessageReceived += log;
            Click("gamePaused.backgroundCatch");
            Application.logMessageReceived -= log;
            Assert.Equal("Background pressed!", logged);
            Assert.True(GameManager.ActiveScore.Pause);

            Click("gamePaused.resume");
            Assert.True(Find("gamePaused.resume") == null);
            EngineLoop.Run(1f);
            Assert.InRange(GameManager.ActiveScore.TimeRemaining, left - 1.1f, left - 0.9f);
            // Volume rises as time runs out. With about 2.98 s left, 1 - 2.98 / 8 ≈ 0.63, compared
            // to three decimal places.
            Assert.Equal(1f - GameManager.ActiveScore.TimeRemaining / 8f, warning.volume, 3);
        }
    }
}
