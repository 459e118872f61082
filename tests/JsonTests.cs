/*
 * Tests PropertyStreamEditor and its PropertyStream children. It covers saving to JSON text and
 * loading into another editor, layout and curve fixing after a frame, snapping key times, and the
 * parser refusing bad text. Streams are built by hand as child GameObjects with an id, property
 * ids and an optional curve list, then compared through a one-line text form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSONLib;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class JsonTests
    {
        static PropertyStreamEditor NewEditor()
        {
            var editor = new GameObject("editor").AddComponent<PropertyStreamEditor>();
            editor.PropertyStreams = new List<PropertyStream>();
            return editor;
        }

        static PropertyStream AddStream(PropertyStreamEditor editor, string id, string[] propertyIds, params AnimationCurve[] curves)
        {
            var stream = new GameObject("NewGO").AddComponent<PropertyStream>();
            stream.transform.parent = editor.transform;
            stream.Id = id;
            stream.PropertyIds = propertyIds.ToList();
            // A lone null argument makes curves a null array, so AnimationCurves stays null; a
            // null among other curves becomes a null entry.
            stream.AnimationCurves = curves?.ToList();
            editor.PropertyStreams.Add(stream);
            return stream;
        }

        static string Describe(PropertyStreamEditor editor)
        {
            // Each property id is paired with its curve's keys as time/value/in/out, and Zip stops
            // at the shorter list.
            return string.Join(";", editor.PropertyStreams.Select(s => s.Id + ":" + string.Join(",",
                s.PropertyIds.Zip(s.AnimationCurves, (id, curve) => id + "=" + string.Join(" ",
                    curve.keys.Select(k => $"{k.time}/{k.value}/{k.inTangent}/{k.outTangent}"))))));
        }

        [Fact]
        public void EditorSavedAsJsonTextLoadsBackIntoFreshEditor()
        {
            EngineLoop.Reset();
            var editor = NewEditor();
            editor.GizmoScale = 3f;
            editor.StreamSpacing = -3f;
            AddStream(editor, "money", new[] { "rewardPerLevel" },
                new AnimationCurve(new Keyframe(1, 5, 0.5f, 0.25f), new Keyframe(20, 15.3f, -1.1f, 2)));
            // The id holds a quote and a backslash, and the curve below holds 1e-5, testing
            // escaping and very small numbers.
            AddStream(editor, "speed \"fast\"\\", new[] { "min", "max" },
                new AnimationCurve(new Keyframe(0, 0.1f, 0, 0)),
                new AnimationCurve(new Keyframe(0, 2, 1, 1), new Keyframe(0.3f, 1e-5f, 0, -7)));

            var loaded = NewEditor();
            loaded.FromJSON(LFJSONObject.Parse(editor.ToJSON().ToString(true)));

            Assert.Equal(3f, loaded.GizmoScale);
            Assert.Equal(-3f, loaded.StreamSpacing);
            Assert.Equal(Describe(editor), Describe(loaded));
            // Loaded streams become children of the loading editor.
            Assert.Equal(2, loaded.transform.childCount);
            Assert.All(loaded.PropertyStreams, s => Assert.Same(loaded.transform, s.transform.parent));

            // Loading a second time replaces the streams rather than adding to them, so there are
            // still two children.
            loaded.FromJSON(LFJSONObject.Parse(editor.ToJSON().ToString(true)));
            Assert.Equal(Describe(editor), Describe(loaded));
            Assert.Equal(2, loaded.transform.childCount);
        }

        [Fact]
        public void EditorWithoutStreamsWritesNoStreamsFieldAndLoadsEmptyList()
        {
            EngineLoop.Reset();
            var json = LFJSONObject.Parse(NewEditor().ToJSON().ToString(false));
            // An editor with no streams writes no propertyStreams field.
            Assert.False(json.HasField("propertyStreams"));

            var loaded = NewEditor();
            loaded.FromJSON(json);
            // Loading without the field gives an empty list, not null.
            Assert.Empty(loaded.PropertyStreams);
        }

        [Fact]
        public void FrameStacksStreamsAndMatchesCurvesToPropertyIds()
        {
            EngineLoop.Reset();
            var editor = NewEditor();
            editor.StreamSpacing = -3f;
            var padded = AddStream(editor, "money", new[] { "a", "b" }, null);
            var trimmed = AddStream(editor, "speed", new[] { "c" }, null, new AnimationCurve(), new AnimationCurve());

            EngineLoop.Step(0.016f);

            // Streams step down by StreamSpacing: the first at -2, the second at -2 + (-3) = -5.
            Assert.Equal(new[] { -2f, -5f }, new[] { padded.transform.localPosition.y, trimmed.transform.localPosition.y });
            // Curve lists are fitted to the property ids: the null list for a and b becomes two
            // curves, the three entries for c are cut to one, and no null remains.
            Assert.Equal(new[] { 2, 1 }, new[] { padded.AnimationCurves.Count, trimmed.AnimationCurves.Count });
            Assert.DoesNotContain(null, padded.AnimationCurves.Concat(trimmed.AnimationCurves));
            Assert.Equal(new[] { "money", "speed" }, new[] { padded.name, trimmed.name });
        }

        [Fact]
        public void SnapKeysTimeRoundsEveryCurvesKeysToWholeLevels()
        {
            EngineLoop.Reset();
            var stream = AddStream(NewEditor(), "money", new[] { "a", "b", "c" },
                new AnimationCurve(new Keyframe(2.4f, 5, 0.5f, 0.25f), new Keyframe(6.6f, 8, -1, 2)),
                null,
                new AnimationCurve(new Keyframe(0.7f, 1, 0, 0)));

            stream.SnapKeysTime();

            // Times round to the nearest whole level (2.4 to 2, 6.6 to 7, 0.7 to 1), with values
            // and tangents kept.
            Assert.Equal(new[] { new Keyframe(2, 5, 0.5f, 0.25f), new Keyframe(7, 8, -1, 2) }, stream.AnimationCurves[0].keys);
            // A null curve is skipped and stays null.
            Assert.Null(stream.AnimationCurves[1]);
            Assert.Equal(new[] { new Keyframe(1, 1, 0, 0) }, stream.AnimationCurves[2].keys);
        }

        [Theory]
        [InlineData("not json")]
        [InlineData("{\"id\": \"money\"")]
        [InlineData("{\"flag\": true}")]
        public void ParseRejectsTextThatIsNotJsonData(string text)
        {
            // Garbage text, an unclosed object and even an object holding a boolean must all throw
            // FormatException.
            Assert.Throws<FormatException>(() => LFJSONObject.Parse(text));
        }
    }
}
