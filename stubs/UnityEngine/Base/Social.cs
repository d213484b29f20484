// Stand-in for the Unity engine (UnityEngine): Social, UnityEngine.SocialPlatforms (local user, scores in memory), CrashReportHandler.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // The local user of Unity's built-in local platform; authentication always succeeds.
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        static LocalUser s_User = new LocalUser();
        static readonly Dictionary<string, long> s_Scores = new Dictionary<string, long>();

        public static ILocalUser localUser => s_User;

        /// <summary>Stand-in only: best score reported per leaderboard id.</summary>
        public static IReadOnlyDictionary<string, long> StandInScores => new ReadOnlyDictionary<string, long>(s_Scores);

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!s_User.authenticated)
            {
                Debug.LogWarning("Report score failed: you need to authenticate the local user first");
                callback?.Invoke(false);
                return;
            }
            if (!s_Scores.TryGetValue(board ?? "", out long best) || score > best) s_Scores[board ?? ""] = score;
            callback?.Invoke(true);
        }


        /// <summary>
        /// Here the call only writes a log line and nothing is shown; in Unity it goes to the
        /// active social platform, which may open a leaderboard view.
        /// </summary>
        public static void ShowLeaderboardUI() => Debug.Log("[Social] ShowLeaderboardUI");

        internal static void ResetStandIn()
        {
            s_User = new LocalUser();
            s_Scores.Clear();
        }
    }
}

namespace UnityEngine.CrashReportHandler
{
    public static class CrashReportHandler
    {
        public static uint logBufferSize { get; set; } = 10;
    }
}
