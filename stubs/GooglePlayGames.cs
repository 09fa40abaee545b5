// Stand-in for Google Play Games (namespace GooglePlayGames), not the plug-in: the local player signs in
// at once, and each leaderboard keeps the player's best score in memory for the life of the process.
// The plug-in's other namespaces that GPGSIds.cs names are declared empty at the end.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // The service's side: the local player's best score on each leaderboard id.
        public static readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }

        private bool authenticated;

        // A new client with the configuration, not yet signed in.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Log("signed in");
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        // The player's entry, none when nothing was posted.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            LeaderboardScoreData data = new LeaderboardScoreData();
            if (leaderboards.TryGetValue(leaderboardId, out long best))
            {
                data.PlayerScore = new PlayGamesScore(best);
            }
            callback(data);
        }

        // A leaderboard keeps only a score higher than the one it has.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!leaderboards.TryGetValue(board, out long best) || score > best))
            {
                leaderboards[board] = score;
            }
            Log("score " + score + " reported to " + board);
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards:");
            foreach (KeyValuePair<string, long> leaderboard in leaderboards)
            {
                Console.WriteLine(leaderboard.Key + ": 1. local player " + leaderboard.Value);
            }
        }

        static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] " + message);
            }
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(long value)
        {
            this.value = value;
        }

        public long value { get; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
}

namespace GooglePlayGames.BasicApi.Nearby
{
}

namespace GooglePlayGames.Native
{
}
