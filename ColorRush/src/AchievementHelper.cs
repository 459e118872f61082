/*
 * Reports to the engine's Social service every level achievement whose threshold a given level has
 * reached, each at 100 percent progress.
 */
using UnityEngine;

public static class AchievementHelper
{
    static readonly int[] Levels = { 10, 25, 50, 75, 100, 150, 200, 250 };
    static readonly string[] Ids =
    {
        GpgConstants.achievement_reached_level_10,
        GpgConstants.achievement_reached_level_25,
        GpgConstants.achievement_reached_level_50,
        GpgConstants.achievement_reached_level_75,
        GpgConstants.achievement_reached_level_100,
        GpgConstants.achievement_reached_level_150,
        GpgConstants.achievement_reached_level_200,
        GpgConstants.achievement_reached_level_250,
    };

    public static void ReportScore(int level)
    {
        // Levels is ascending and pairs with Ids by index, so the loop stops at the first unmet
        // threshold: level 60 reports the 10, 25 and 50 achievements, and level 9 reports none.
        for (int i = 0; i < Levels.Length && level >= Levels[i]; i++)
        {
            Social.ReportProgress(Ids[i], 100, success => { });
        }
    }
}
