/*
 * Stand-in for the Google Play Games plug-in: PlayGamesPlatform. Activate makes it Social.Active;
 * sign-in succeeds; scores and achievement progress are kept in memory (Social.Scores,
 * Social.Progress); the leaderboard and achievement UIs write what they would show to the console.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private const string Service = "Play Games";

        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser(Service);

        private PlayGamesPlatform()
        {
        }

        // When set, reports are written to the console as debug lines.
        public static bool DebugLogEnabled { get; set; }

        // Made with the default configuration if InitializeInstance has not run.
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        // The first call makes the instance; later calls leave it as it is. No setting of the
        // configuration changes anything here.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void Authenticate(Action<bool> callback)
        {
            user.Authenticate(callback);
        }

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("[" + Service + "] signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Social.KeepScore(board, score);
            if (DebugLogEnabled)
            {
                Console.WriteLine("[" + Service + "] score " + score + " reported to " + board);
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.KeepProgress(achievementID, progress);
            if (DebugLogEnabled)
            {
                Console.WriteLine("[" + Service + "] progress " + progress + " reported to " + achievementID);
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowAchievementsUI()
        {
            Social.WriteAchievements(Service);
        }

        public void ShowLeaderboardUI()
        {
            Social.WriteLeaderboards(Service);
        }

        // Stand-in only, called by Social.Reset: no instance, as at program start.
        internal static void Reset()
        {
            instance = null;
            DebugLogEnabled = false;
        }
    }
}
