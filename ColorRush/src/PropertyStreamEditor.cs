/*
 * Saves the gizmo scale, stream spacing and a list of child PropertyStream objects to JSON, and
 * rebuilds them from JSON. It also runs in edit mode. FromJSON destroys the current child streams
 * and creates one new child per JSON entry. Each stream then loads its own data. Every Update
 * drops list entries whose objects were destroyed, then stacks the remaining children vertically.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using JSONLib;

[ExecuteInEditMode]
public class PropertyStreamEditor : MonoBehaviour, IJSON
{
    public TextAsset Source;
    public List<PropertyStream> PropertyStreams;
    public float GizmoScale = 1f;
    public float StreamSpacing = 2f;


	/// <summary>
	/// Unity calls Reset when the component is added or reset in the Inspector. This destroys all
	/// child streams and restores the defaults.
	/// </summary>
	private void Reset()
	{
        ClearPropertyStreams();

        GizmoScale = 1f;
        StreamSpacing = 2f;
        Source = null;
	}

    private void ClearPropertyStreams()
    {
        if (!PropertyStreams.IsNullOrEmpty())
        {
            foreach( PropertyStream pStream in PropertyStreams)
            {
                if (pStream == null || pStream.gameObject == null) continue;
                // DestroyImmediate is used because this code runs in edit mode, not only during
                // play.
                DestroyImmediate(pStream.gameObject);
            }
        }
        // The list is replaced even when it was null, so callers can loop over it afterwards
        // without a null check.
        PropertyStreams = new List<PropertyStream>();
    }


    public LFJSONObject ToJSON()
    {
        LFJSONObject result = new LFJSONObject();
        result.AddField(PropertyStreamConst.GizmoScaleKey, GizmoScale);
        result.AddField(PropertyStreamConst.StreamSpacingKey, StreamSpacing);

        // The scale and spacing are always written. The streams key is left out when the list is
        // empty, and FromJSON then just clears.
        if (PropertyStreams.IsNullOrEmpty()) return result;

        LFJSONObject jsonStreams = new LFJSONObject();

        foreach (var item in PropertyStreams)
        {
            jsonStreams.Add(item.ToJSON());
        }

        result.AddField(PropertyStreamConst.PropertyStreamKey, jsonStreams);

        return result;
    }

    public void FromJSON(LFJSONObject source)
    {
        GizmoScale = source.GetField(PropertyStreamConst.GizmoScaleKey, GizmoScale);
        StreamSpacing = source.GetField(PropertyStreamConst.StreamSpacingKey, StreamSpacing);

        // The old children are destroyed before the rebuild, so repeated loads do not pile up
        // duplicate objects.
        ClearPropertyStreams();

        if (!source.HasField(PropertyStreamConst.PropertyStreamKey))
            return;

        var jsonStreams = source.GetField(PropertyStreamConst.PropertyStreamKey).Items.ToArray();

        foreach (var item in jsonStreams)
        {
            // Each entry gets a new child under this transform before that stream reads its own
            // JSON.
            var pStream = CreateAddStream();
            pStream.FromJSON(item);
        }
    }

    private PropertyStream CreateAddStream()
    {
        if (PropertyStreams == null)
        {
            PropertyStreams = new List<PropertyStream>();
        }
        GameObject gObj = new GameObject("NewGO");
        gObj.transform.parent = transform;
        var pStream = gObj.AddComponent<PropertyStream>();
        // The Id is a placeholder until the stream's FromJSON runs.
        pStream.Id = "undefined";

        PropertyStreams.Add(pStream);

        return pStream;
    }

    public void Update()
    {
        CleanStreams();
        var streams = GetPropertyStreams();
        if (streams.IsNullOrEmpty()) return;

        int index = 0;

        foreach (var pStream in streams)
        {
            // Streams are placed at 2 plus index times spacing, so spacing 2 gives 2, 4, 6. A
            // negative spacing starts at -2 instead: spacing -3 gives -2, -5, -8.
            pStream.transform.localPosition = new Vector3(0, (StreamSpacing < 0 ? -2f : 2f) + (index * StreamSpacing), 0);
            index++;
        }
    }

    public void CleanStreams()
    {
        if (PropertyStreams == null)
        {
            PropertyStreams = new List<PropertyStream>();
        }
        // Looping backward keeps RemoveAt from skipping the element that moves into the freed
        // slot. Unity's overloaded null check also catches destroyed objects.
        for (int i = PropertyStreams.Count - 1; i >= 0; --i)
        {
            if (PropertyStreams[i] == null) { PropertyStreams.RemoveAt(i); continue; }
        }
    }


    public List<PropertyStream> GetPropertyStreams()
    {
        return PropertyStreams;
    }
}
