/*
 * Holds a named set of animation curves, paired with property ids by list position, and converts
 * them to and from a JSON object whose curves field maps each id to its serialised curve. In edit
 * mode, Update keeps the curve list the same length as the id list and renames the GameObject to
 * match Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CurveExtended;
using Extensions;
using JSONLib;
using UnityEngine;

[ExecuteInEditMode]
public class PropertyStream : MonoBehaviour, IJSON
{
    public string Id;
    public List<string> PropertyIds;
    public List<AnimationCurve> AnimationCurves;

    /// <summary>
    /// Rounds every key time to the nearest whole number, e.g. 1.4 becomes 1 and 2.6 becomes 3;
    /// null curves are skipped.
    /// </summary>
    [ContextMenu("Snap Keys Time")]
    public void SnapKeysTime()
    {
        foreach (var curve in AnimationCurves)
        {
            if (curve == null) continue;

            var keys = curve.keys;
            for (var i = 0; i < keys.Length; i++)
            {
                keys[i].time = Mathf.RoundToInt(keys[i].time);
            }

            // curve.keys returns a copy, so the edited array must be assigned back for the change
            // to take effect.
            curve.keys = keys;
        }
    }

    public LFJSONObject ToJSON()
    {
        var result = new LFJSONObject();
        result.AddField(PropertyStreamConst.IdKey, Id);
        var curves = new LFJSONObject();
        // AnimationCurves needs at least as many entries as PropertyIds, which Update keeps equal.
        for (var i = 0; i < PropertyIds.Count; i++)
        {
            curves.AddField(PropertyIds[i], AnimationCurves[i].ToJson());
        }

        result.AddField(PropertyStreamConst.CurvesKey, curves);
        return result;
    }

    public void FromJSON(LFJSONObject source)
    {
        Id = source.GetField(PropertyStreamConst.IdKey, Id);
        var curves = source.GetField(PropertyStreamConst.CurvesKey);

        // Both lists are replaced before the early return, so a source without curves leaves them
        // empty instead of keeping old entries.
        PropertyIds = new List<string>();
        AnimationCurves = new List<AnimationCurve>();

        if (curves == null || curves.GetJSONType() == JSONType.NULL || curves.Keys.IsNullOrEmpty())
            return;

        foreach (var fieldKey in curves.Keys)
        {
            PropertyIds.Add(fieldKey);
            AnimationCurves.Add(curves[fieldKey].ToAnimationCurve());
        }
    }

    private void Update()
    {
        UpdateAnimCurves();

        if (name == null || !name.Equals(Id, StringComparison.InvariantCulture))
        {
            name = Id;
        }
    }

    private void UpdateAnimCurves()
    {
        if (AnimationCurves == null)
        {
            AnimationCurves = new List<AnimationCurve>();
        }

        // With no ids the method stops here, before null curves are replaced or the list is
        // trimmed.
        if (PropertyIds.IsNullOrEmpty()) return;

        for (var i = 0; i < AnimationCurves.Count; i++)
        {
            if (AnimationCurves[i] == null)
            {
                AnimationCurves[i] = new AnimationCurve();
            }
        }


        if (AnimationCurves.Count == PropertyIds.Count)
        {
            return;
        }

        if (AnimationCurves.Count > PropertyIds.Count)
        {
            // Trims from the end, e.g. 4 curves and 2 ids removes entries 3 then 2.
            for (var i = AnimationCurves.Count - 1; i >= PropertyIds.Count; i--)
            {
                AnimationCurves.RemoveAt(i);
            }

            return;
        }

        for (var i = AnimationCurves.Count; i < PropertyIds.Count; i++)
        {
            AnimationCurves.Add(new AnimationCurve());
        }
    }
}
