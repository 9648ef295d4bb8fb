// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and Unity Ads 1.x
// (UnityEngine.Advertisements), written from the game's calls. Sign-in signs in a local player;
// leaderboard, achievement and ad calls are noticed, and answered with success.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                if (!Engine.SignedIn)
                {
                    Engine.SignedIn = true;
                    Engine.Notice("signed in local player");
                }
                callback(true);
            }
        }

        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Engine.Notice("achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Notice("score " + score + " to " + board);
            callback(true);
        }

        public static void ShowAchievementsUI() { Engine.Notice("achievements shown"); }

        public static void ShowLeaderboardUI() { Engine.Notice("leaderboards shown"); }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public enum DebugLevel { Debug }

        private static bool initialized;

        public static DebugLevel debugLevel { get; set; }

        /// <summary>
        /// appId and testMode are ignored, and isReady answers true as soon as this runs, with no
        /// ad loaded first.
        /// </summary>
        public static void Initialize(string appId, bool testMode) { initialized = true; }

        /// <summary>Ready once initialized.</summary>
        public static bool isReady() { return initialized; }

        public static void Show() { Engine.Notice("ad asked: Unity Ads"); }
    }
}
