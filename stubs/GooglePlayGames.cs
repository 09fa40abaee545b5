// Stand-in for Google Play Games (namespace GooglePlayGames), not the plug-in: the local player signs in
// at once, and each leaderboard keeps the player's best score in memory for the life of the process,
// beside other players' best scores.
// The plug-in's other namespaces that GPGSIds.cs names are declared empty at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // The service's side: the local player's best score on each leaderboard id.
        public static readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();
        // Other players' best scores by name, the same on every leaderboard.
        public static readonly Dictionary<string, long> otherPlayers = new Dictionary<string, long>();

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

        // The window of rowCount entries, highest first, around the player's entry, or the top ones when
        // the player has none.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            List<PlayGamesScore> scores = Entries(leaderboardId);
            PlayGamesScore player = scores.Find(score => score.userID == LocalPlayer);
            int first = player == null ? 0 : Math.Max(0, scores.IndexOf(player) - rowCount / 2);
            callback(new LeaderboardScoreData { Scores = scores.Skip(first).Take(rowCount).ToArray(), PlayerScore = player });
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
            foreach (string board in leaderboards.Keys)
            {
                List<PlayGamesScore> scores = Entries(board);
                for (int i = 0; i < scores.Count; i++)
                {
                    Console.WriteLine(board + ": " + (i + 1) + ". " + scores[i].userID + " " + scores[i].value);
                }
            }
        }

        const string LocalPlayer = "local player";

        static List<PlayGamesScore> Entries(string board)
        {
            List<PlayGamesScore> scores = otherPlayers.Select(other => new PlayGamesScore(other.Key, other.Value)).ToList();
            if (leaderboards.TryGetValue(board, out long best))
            {
                scores.Add(new PlayGamesScore(LocalPlayer, best));
            }
            return scores.OrderByDescending(score => score.value).ToList();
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
        public PlayGamesScore(string userID, long value)
        {
            this.userID = userID;
            this.value = value;
        }

        public string userID { get; }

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
