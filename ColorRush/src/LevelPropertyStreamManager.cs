/*
 * Reads a per-level number from a Resources text asset. It finds the stream whose id matches,
 * takes the named property's curve, samples it at the level and converts the float to T. A missing
 * asset, streams field, stream or property gives the fallback.
 */
using System;
using CurveExtended;
using JSONLib;
using UnityEngine;

/// <summary>
/// Reads per-level values from a data file in the form PropertyStreamEditor.ToJSON writes.
/// </summary>
public static class LevelPropertyStreamManager
{
    public static T GetDirect<T>(string group, string stream, string property, int level, T fallback)
    {
        TextAsset asset = Resources.Load<TextAsset>(group);
        // Text that does not parse still throws FormatException from Parse; only a missing asset
        // falls back quietly. The asset is loaded and parsed again on every call.
        LFJSONObject streams = asset == null ? null : LFJSONObject.Parse(asset.text).GetField(PropertyStreamConst.PropertyStreamKey);
        if (streams == null) return fallback;

        foreach (LFJSONObject item in streams.Items)
        {
            // The first stream with a matching id decides the result: if it lacks the property,
            // the fallback is returned and later duplicates are never examined.
            if (item.GetField(PropertyStreamConst.IdKey, (string)null) != stream) continue;

            LFJSONObject curves = item.GetField(PropertyStreamConst.CurvesKey);
            LFJSONObject curve = curves == null ? null : curves.GetField(property);
            if (curve == null) return fallback;

            // For an int T, Convert.ChangeType rounds half to even, so a curve value of 2.5 gives
            // 2 and 2.6 gives 3.
            return (T)Convert.ChangeType(curve.ToAnimationCurve().Evaluate(level), typeof(T));
        }
        return fallback;
    }
}
