/*
 * Flag bits for level packs; members combine, e.g. Blendoku2 | Multiplayer equals 5.
 */
using System;

[Serializable]
[Flags]
public enum LevelPackType
{
    None = 0,
    Blendoku2 = 1 << 0,
    Blendoku1 = 1 << 1,
    Multiplayer = 1 << 2
}
