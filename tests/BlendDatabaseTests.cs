/*
 * Tests SortedBlendDatabase. Colour pairs are stored once, turned round the hue wheel into one
 * entry per step, and ranked by the gap between their two ends. Entries are read back by index or
 * by a 0–1 delta scale. Level data for four puzzle kinds must survive ToByteArray, the stream
 * constructor and LoadBlendDatabase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Extensions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BlendDatabaseTests
    {
        static readonly Color32 Red = new Color32(255, 0, 0, 255), Blue = new Color32(0, 0, 255, 255), Orange = new Color32(255, 128, 0, 255);

        /// <summary>
        /// Distinct fixture colours whose red byte is i × 25, so Set(3) has reds 0, 25 and 50; a
        /// count above 11 would wrap the byte.
        /// </summary>
        static Color[] Set(int count) => Enumerable.Range(0, count).Select(i => (Color)new Color32((byte)(i * 25), 100, 200, 255)).ToArray();

        static List<T> L<T>(params T[] items) => items.ToList();

        /// <summary>
        /// Largest per-channel gap between the two colours of a pair; alpha is ignored.
        /// </summary>
        static float Diff(Color[] pair) => Math.Max(Math.Abs(pair[0].r - pair[1].r), Math.Max(Math.Abs(pair[0].g - pair[1].g), Math.Abs(pair[0].b - pair[1].b)));

        /// <summary>
        /// Keeps only Error-level messages, and the handler is removed in finally even when act
        /// throws.
        /// </summary>
        static List<string> Errors(Action act)
        {
            var errors = new List<string>();
            Application.LogCallback log = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
            Application.logMessageReceived += log;
            try { act(); } finally { Application.logMessageReceived -= log; }
            return errors;
        }

        /// <summary>
        /// A step of 120 gives three hue turns per pair, so the two pairs make six entries and the
        /// max index is 5.
        /// </summary>
        static SortedBlendDatabase Build()
        {
            var db = new SortedBlendDatabase(120f);
            db.AddBlend(Red, Blue);
            db.AddBlend(Red, Orange);
            db.GetBlendFromDeltaScale(0);
            db.AddColorMatchData(L(L(Set(4)), L(Set(9))));
            db.AddMissingLevelData(L(L(Set(2))), L(5), L(2), L(L(Set(3))));
            db.AddBlendokuLevelData(L(L(4, 3)), L(L(0, 1, 2)), L(L(Set(2))), L(L(1)));
            db.AddBoxesLevelData(L(L(2, 5)), L(L(3, 4)), L(L(Set(3))), L(L(0, 1)));
            return db;
        }

        static void Check(SortedBlendDatabase db)
        {
            Assert.Equal(Set(4), db.GetColorMatchFromScale(0));
            Assert.Equal(Set(9), db.GetColorMatchFromScale(1));
            Assert.True(db.TryGetMissingFromScale(0, out var start, out var end, out var length, out var goal, out var decoys));
            Assert.Equal(new object[] { Set(2)[0], Set(2)[1], 5, 2 }, new object[] { start, end, length, goal });
            Assert.Equal(Set(3), decoys);
            db.GetBlendoku(0, out var height, out var width, out var tiles, out var colors, out var keys);
            // Build's size pair (4, 3) comes back as width 4 and height 3, so the first number is
            // the width, although GetBlendoku's out parameters list height first.
            Assert.Equal(new object[] { 4, 3, "0,1,2", "1" }, new object[] { width, height, string.Join(",", tiles), string.Join(",", keys) });
            Assert.Equal(Set(2), colors);
            db.GetBoxes(0, out height, out width, out tiles, out colors, out keys);
            // Boxes use the same order: (2, 5) is width 2, height 5.
            Assert.Equal(new object[] { 2, 5, "3,4", "0,1" }, new object[] { width, height, string.Join(",", tiles), string.Join(",", keys) });
            Assert.Equal(Set(3), colors);
        }

        [Fact]
        public void BlendsAreStoredOnceClippedAndRanked()
        {
            var db = new SortedBlendDatabase(120f);
            Assert.Null(db.GetBlendFromDeltaScale(0));
            db.AddBlend(Red, Blue);
            db.AddBlend(Blue, Red);
            db.AddBlend(Red, Blue);
            Assert.NotNull(db.GetBlendFromDeltaScale(0));
            // Blue–Red and a repeated Red–Blue add nothing; one pair turned in 120-degree steps
            // gives three entries.
            Assert.Equal(2, db.GetMaxIndex());
            db.AddBlend(new Color32(250, 0, 0, 255), Blue);
            db.AddBlend(L(new[] { new[] { Red, Orange } }));
            Assert.True(Diff(db.GetBlendFromDeltaScale(0)) < Diff(db.GetBlendFromDeltaScale(1)));
            // 3 + 3 = 6 entries, so one of the two additions above counted as already stored.
            Assert.Equal(5, db.GetMaxIndex());
            // Three pairs of two colours each, flattened.
            Assert.Equal(6, db.GetBlendFromDeltaScale(0.5f, 3).Length);
        }

        [Fact]
        public void GroupsNearEitherEndAreShiftedJustInsideTheRanking()
        {
            var db = new SortedBlendDatabase(30f);
            db.AddBlend(Red, Orange);
            db.GetBlendFromDeltaScale(0);
            // A step of 30 gives 360 / 30 = 12 entries.
            Assert.Equal(11, db.GetMaxIndex());
            Color[] Picks(params int[] indices) => indices.SelectMany(db.GetBlendFromIndex).ToArray();
            // A window of three that would run past either end is kept inside: scale 0 gives 0–2,
            // scale 1 gives 9–11 and 0.5 gives 5–7.
            Assert.Equal(Picks(0, 1, 2), db.GetBlendFromDeltaScale(0, 3));
            Assert.Equal(Picks(9, 10, 11), db.GetBlendFromDeltaScale(1, 3));
            Assert.Equal(Picks(5, 6, 7), db.GetBlendFromDeltaScale(0.5f, 3));
        }

        [Fact]
        public void HueVariationsTurnTheWheel()
        {
            var green = Color.red.OffsetColor(120);
            Assert.Equal(new[] { 0f, 1f, 0f }, new[] { green.r, green.g, green.b }, (a, b) => Math.Abs(a - b) < 1 / 255f);
            var db = new SortedBlendDatabase(120f);
            db.AddBlend(Red, Orange);
            db.GetBlendFromDeltaScale(0);
            for (var i = 0; i <= db.GetMaxIndex(); i++)
            {
                var pair = db.GetBlendFromIndex(i);
                Color.RGBToHSV(pair[0], out var h0, out _, out _);
                Color.RGBToHSV(pair[1], out var h1, out _, out _);
                // Every turned pair keeps Orange's hue gap of (128/255) / 6. The double modulo
                // wraps a negative gap, so h0 0.9 and h1 0.05 give 0.15.
                Assert.Equal(128 / 255f / 6f, ((h1 - h0) % 1f + 1f) % 1f, 0.001f);
            }
        }

        [Fact]
        public void SetsAndLevelsComeBackAndSurviveStoring()
        {
            var db = Build();
            Check(db);
            var copy = new SortedBlendDatabase(new MemoryStream(db.ToByteArray()));
            Check(copy);
            Assert.Equal(5, copy.GetMaxIndex());
            for (var i = 0; i <= db.GetMaxIndex(); i++) Assert.Equal(db.GetBlendFromIndex(i), copy.GetBlendFromIndex(i));
            // With no missing-colour level, TryGet returns false and sets length to -1.
            Assert.False(new SortedBlendDatabase(1f).TryGetMissingFromScale(0, out _, out _, out var length, out _, out _));
            Assert.Equal(-1, length);
            // A three-colour set is refused with one error, while Build's sets of 4 and 9 pass.
            Assert.Equal(new[] { "Invalid colors count 3" }, Errors(() => db.AddColorMatchData(L(L(Set(3))))));
            Check(new SortedBlendDatabase(new MemoryStream(db.ToByteArray())));
        }

        [Fact]
        public void LoadBlendDatabaseReadsResourcesOrLogsError()
        {
            // The resource name passed to the loader omits the .bytes extension that the file is
            // written with.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "blendTest.bytes");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, Build().ToByteArray());
            try { Check(SortedBlendDatabase.LoadBlendDatabase("blendTest")); } finally { File.Delete(file); }
            SortedBlendDatabase missing = null;
            // Once the file is gone, the load logs one error and returns null.
            Assert.Equal(new[] { "Failed to load blend Database" }, Errors(() => missing = SortedBlendDatabase.LoadBlendDatabase("blendTest")));
            Assert.Null(missing);
        }
    }
}
