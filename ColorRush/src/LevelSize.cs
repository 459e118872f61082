/*
 * Size classes for levels, with Unclassified as the zero default.
 */
using UnityEngine;

public enum LevelSize
{
    Unclassified,
    Small,
    Medium,
    Large
}
