// Stand-in for the games sign-in and leaderboard service (GooglePlayGames): sign-in succeeds for a
// local player, each board keeps its best score, and the table is printed. The types the plugin
// fragments in src/ name are empty.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        internal static PlayGamesPlatform instance;
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance ??= new PlayGamesPlatform();
            return instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback) => callback(true);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = Math.Max(score, boards.GetValueOrDefault(board, long.MinValue));
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var b in boards) Debug.Log("leaderboard " + b.Key + " " + b.Value);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration { }
    public class PlayerStats { }
    public enum CommonStatusCodes { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class TokenClient { }
    public class PlatformConfiguration { }
}
