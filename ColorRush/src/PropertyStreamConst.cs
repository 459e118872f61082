/*
 * Shared key strings for property stream data, so code that writes it and code that reads it use
 * matching names.
 */
using UnityEngine;

public static class PropertyStreamConst 
{
    public const string CurvesKey = "curves";
    public const string IdKey = "id";
    public const string PropertyStreamKey = "propertyStreams";
    public const string GizmoScaleKey = "gizmoScale";
    public const string StreamSpacingKey = "streamSpacing";
}
