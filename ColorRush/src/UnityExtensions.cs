/*
 * Adds helpers to engine types: colour to hex text, resetting a transform to its parent's frame,
 * setters that skip null targets, and posing an animation at a fixed time without running it.
 */
using UnityEngine;

public static class UnityExtensions
{
    /// <summary>
    /// "RRGGBBAA", the form a rich-text colour tag takes after '#'.
    /// </summary>
    public static string ToHexString(this Color color)
    {
        // The conversion clamps each channel to 0..1 and rounds it to a byte, so (1, 0.2, 0, 1)
        // gives FF3300FF.
        Color32 c = color;
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
    }

    public static void MakeLocalIdentity(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void SetActiveSafe(this GameObject gameObject, bool active)
    {
        // A destroyed engine object also compares equal to null, so the method returns quietly for
        // it instead of throwing.
        if (gameObject == null) return;
        gameObject.SetActive(active);
    }

    public static void SetActiveSafe(this Component component, bool active)
    {
        if (component == null) return;
        // The whole GameObject is switched, not just the component, and a missing or destroyed
        // component is skipped.
        component.gameObject.SetActive(active);
    }

    public static void SetTextSafe(this TextMesh textMesh, string text)
    {
        if (textMesh == null) return;
        textMesh.text = text;
    }

    /// <summary>
    /// Poses the clip at time without playing it: speed 0, full weight, then one sample.
    /// </summary>
    public static void PlayPausedTime(this Animation anim, AnimationClip clip, float time)
    {
        // The clip is stored under its own name on first use and reused afterwards; a state
        // already holding that name is kept even if it belongs to another clip.
        if (anim[clip.name] == null)
        {
            anim.AddClip(clip, clip.name);
        }

        var state = anim[clip.name];
        state.enabled = true;
        state.weight = 1f;
        // At speed 0 the state does not advance, so the pose that Sample applies stays at the
        // given time.
        state.speed = 0f;
        state.time = time;
        anim.Sample();
    }
}
