/*
 * Returns the application version the engine reports, unchanged.
 */
using UnityEngine;

public static class VersionUpdater
{
    public static string GetVersion()
    {
        return Application.version;
    }
}
