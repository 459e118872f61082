/*
 * Enumerates audio categories, with Unknown first as the zero default value.
 */
using UnityEngine;

public enum AudioLinkType
{
    Unknown,
    Effect,
    MenuMusic,
    LevelMusic,
    UniversalMusic,
}
