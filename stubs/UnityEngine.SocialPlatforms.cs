// Stand-in for Unity's social API (namespace UnityEngine.SocialPlatforms): only the members that
// Social and the Play Games stand-in use.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        void ReportScore(long score, string board, Action<bool> callback);

        void ShowLeaderboardUI();
    }

    public interface IScore
    {
        long value { get; }
    }
}
