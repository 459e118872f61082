/*
 * Collects achievement identifier strings for level milestones from 10 to 250 as compile-time
 * constants, so callers refer to one name instead of repeating the literal.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
	
public static class GpgConstants{
# region Achievements
	/// <summary>
	/// Being const, each value is copied into calling assemblies at compile time, so a change only
	/// takes effect once those callers are rebuilt.
	/// </summary>
	public const string achievement_reached_level_10 = "ACHIEVEMENT_ID_REACHED_LEVEL_10";
	public const string achievement_reached_level_25 = "ACHIEVEMENT_ID_REACHED_LEVEL_25";
	public const string achievement_reached_level_50 = "ACHIEVEMENT_ID_REACHED_LEVEL_50";
	public const string achievement_reached_level_75 = "ACHIEVEMENT_ID_REACHED_LEVEL_75";
	public const string achievement_reached_level_100 = "ACHIEVEMENT_ID_REACHED_LEVEL_100";
	public const string achievement_reached_level_150 = "ACHIEVEMENT_ID_REACHED_LEVEL_150";
	public const string achievement_reached_level_200 = "ACHIEVEMENT_ID_REACHED_LEVEL_200";
	public const string achievement_reached_level_250 = "ACHIEVEMENT_ID_REACHED_LEVEL_250";
#endregion
}
