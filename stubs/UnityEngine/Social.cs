// Stand-in for the game engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): calls
// go to Social.Active, which by default has no sign-in and answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get => active ??= new NoSignIn();
            set => active = value;
        }

        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();

        class NoSignIn : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public void Authenticate(Action<bool> callback) => callback(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
            /// <summary>
            /// Shows nothing, whereas the engine's platforms open a leaderboard view.
            /// </summary>
            public void ShowLeaderboardUI() { }
        }
    }
}
