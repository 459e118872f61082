/*
 * Tile blend directions, with NONE as the zero default.
 */
using UnityEngine;

public enum TileBlendType
{
    NONE,
    Vertical,
    Horizontal,
    Cross,
    Right,
    Up,
    Left,
    Down,
    Drag
}
