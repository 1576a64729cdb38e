// Stand-in for the Google Play Games plug-in, a sign-in and leaderboard service that is not rebuilt:
// sign-in succeeds for a local player, and each board keeps the best score reported to it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        /// <summary>
        /// Makes Play Games the platform behind Social.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, best.GetValueOrDefault(board, long.MinValue));
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in best)
            {
                Console.WriteLine("leaderboard " + board.Key + ": " + board.Value);
            }
        }
    }
}
