/*
 * Converts animation curves to and from LFJSONObject trees. ToJson writes each keyframe's time,
 * value and two tangents as float fields. ToAnimationCurve reads them back and uses 0 for any
 * field that is missing or not a number.
 */
using System.Linq;
using JSONLib;
using UnityEngine;

namespace CurveExtended
{
    /// <summary>
    /// A curve is written as {"keys": [{"time", "value", "inTangent", "outTangent"}, ...]}.
    /// </summary>
    public static class AnimationCurveExtensions
    {
        public static LFJSONObject ToJson(this AnimationCurve curve)
        {
            // This node becomes an array only when a key is added, so a curve with no keys writes
            // "keys": null. That still reads back as an empty curve, because a null node's Items
            // is empty.
            var keys = new LFJSONObject();
            foreach (var key in curve.keys)
            {
                var jsonKey = new LFJSONObject();
                jsonKey.AddField("time", key.time);
                jsonKey.AddField("value", key.value);
                jsonKey.AddField("inTangent", key.inTangent);
                jsonKey.AddField("outTangent", key.outTangent);
                keys.Add(jsonKey);
            }

            var result = new LFJSONObject();
            result.AddField("keys", keys);
            return result;
        }

        public static AnimationCurve ToAnimationCurve(this LFJSONObject json)
        {
            // Needs a keys field: GetField gives null without one, and reading Items on that null
            // then throws NullReferenceException.
            return new AnimationCurve(json.GetField("keys").Items
                .Select(key => new Keyframe(key.GetField("time", 0f), key.GetField("value", 0f),
                    key.GetField("inTangent", 0f), key.GetField("outTangent", 0f)))
                .ToArray());
        }
    }
}
