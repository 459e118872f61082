/*
 * Forwards a path to Resources.Load, which gives null when nothing is found there.
 */
using UnityEngine;

public static class ResourceManager
{
    public static Object Load(string path)
    {
        return Resources.Load(path);
    }
}
