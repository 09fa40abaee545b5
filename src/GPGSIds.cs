/*
 * Holds the identifier constants for Play Games achievements and a leaderboard; menuScript loads
 * scores from leaderboard_top_players and stackScript reports scores to it, so both refer to one
 * board.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.Native;
using UnityEngine.SocialPlatforms;

public static class GPGSIds
{
    public const string achievement_level_0 = "YOUR_ACHIEVEMENT_LEVEL_0_ID";
    public const string achievement_level_1 = "YOUR_ACHIEVEMENT_LEVEL_1_ID";
    public const string achievement_level_2 = "YOUR_ACHIEVEMENT_LEVEL_2_ID";
    public const string achievement_level_3 = "YOUR_ACHIEVEMENT_LEVEL_3_ID";
    public const string achievement_level_5 = "YOUR_ACHIEVEMENT_LEVEL_5_ID";
    public const string leaderboard_top_players = "YOUR_LEADERBOARD_ID";
}
