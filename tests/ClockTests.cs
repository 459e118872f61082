/*
 * Drives the game clock frame by frame. Each test starts a classic round with a chosen time left,
 * then steps the engine loop at 60 fps and calls GameClockManager.Update once per frame. It then
 * reads the clock's registered face material, warning sound, count-down text and spawned objects.
 */
using System.Linq;
using ColorRush;
using GameProgress;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ClockTests
    {
        static GameScore Round(float time)
        {
            EngineLoop.Reset();
            GameClockManager.Clear();
            GameManager.InitializeScore(GameScoreType.Classic);
            GameManager.ActiveScore.TimeRemaining = time;
            return GameManager.ActiveScore;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Step(1f / 60f);
                GameClockManager.Update();
            }
        }

        static int Count(string prefix)
        {
            // Includes inactive objects, so hidden clones and marks still count.
            return Object.FindObjectsOfType<Transform>(true).Count(t => t.name.StartsWith(prefix));
        }

        static float Distance(Color a, Color b)
        {
            return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b);
        }

        /// <summary>
        /// At 35 s the clock shows two extra faces, grey and silent; at 8 s and 3 s it shows none.
        /// The expected volumes fit 1 − t/8 below 8 s, so 3 s gives 0.625.
        /// </summary>
        [Theory]
        [InlineData(35f, 2, 0f, 101, 101, 101)]
        [InlineData(8f, 0, 0f, 255, 192, 41)]
        [InlineData(3f, 0, 0.625f, 206, 0, 0)]
        public void FaceEasesTowardItsColourWithExtraFacesVolumeAndMarksMadeOnce(float time, int faces, float volume, byte r, byte g, byte b)
        {
            Round(time);
            Frames(1);
            DynamicMaterial face = ObjectRegister.Get<DynamicMaterial>("gameClock.clockFaceMaterial");
            Color target = new Color32(r, g, b, 255);
            float before = Distance(face.ColorSource, target);
            Frames(30);
            // The colour is eased rather than set: 30 frames must close at least half of the
            // starting gap.
            Assert.True(Distance(face.ColorSource, target) < before / 2);
            Assert.Equal(faces, Count("gameClock.subClock(Clone)"));
            Assert.Equal(volume, ObjectRegister.Get<AudioSource>("gameClock.audioSource").volume, 3);
            Assert.Equal(30, Count("MotionMarkSource_"));
        }

        [Fact]
        public void WarningRisesAndClockHidesAtZero()
        {
            GameScore score = Round(3f);
            Frames(1);
            AudioSource warning = ObjectRegister.Get<AudioSource>("gameClock.audioSource");
            score.TimeRemaining = 1f;
            Frames(1);
            // One second left gives 1 − 1/8 = 0.875.
            Assert.Equal(0.875f, warning.volume, 3);
            GameObject anim = ObjectRegister.Get<GameObject>("gameClock.clockAnim");
            Assert.True(anim.activeSelf);
            score.TimeRemaining = 0f;
            // Two seconds of frames at zero hide the clock animation.
            Frames(120);
            Assert.False(anim.activeSelf);
        }

        [Fact]
        public void CountDownShowsLastSecondsRoundedUp()
        {
            GameScore score = Round(7.5f);
            Frames(1);
            GameObject pivot = ObjectRegister.Get<GameObject>("gameClock.countDownPiv");
            TextMesh digits = ObjectRegister.Get<TextMesh>("gameClock.countDownText");
            Assert.True(pivot.activeSelf);
            // 7.5 s shows 8 because the count-down rounds up, and 30 s hides it again.
            Assert.Equal("8", digits.text);
            score.TimeRemaining = 4f;
            Frames(1);
            Assert.Equal("4", digits.text);
            score.TimeRemaining = 30f;
            Frames(1);
            Assert.False(pivot.activeSelf);
        }

        [Fact]
        public void HideShowAndClear()
        {
            Round(35f);
            Frames(1);
            GameObject clock = ObjectRegister.Get<GameObject>("GameClock(Clone)");
            GameClockManager.Hide();
            Assert.False(clock.activeSelf);
            GameClockManager.Show();
            Assert.True(clock.activeSelf);
            GameClockManager.Clear();
            // Compared with == null, which for engine objects reports destroyed ones as null.
            Assert.True(clock == null);
            GameClockManager.Hide();
            // Hide after Clear must not throw, and one frame later the 30 marks and two extra
            // faces are still counted.
            Frames(1);
            Assert.Equal(30, Count("MotionMarkSource_"));
            Assert.Equal(2, Count("gameClock.subClock(Clone)"));
        }
    }
}
