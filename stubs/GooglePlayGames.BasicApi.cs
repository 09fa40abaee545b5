// Stand-in for Google Play Games' basic API (namespace GooglePlayGames.BasicApi): the client
// configuration and the leaderboard query types that the scripts pass to PlayGamesPlatform.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum LeaderboardStart
    {
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardTimeSpan
    {
        AllTime
    }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore { get; set; }
    }
}
