/*
 * Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms and its
 * GameCenter namespace). Social forwards to the active platform: PlayGamesPlatform once it is
 * activated, before that a local platform that works the same way. Sign-in succeeds; reported
 * scores and achievement progress are kept in memory (Social.Scores, Social.Progress, readable by
 * tests); the leaderboard and achievement UIs write what they would show to the console.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;
        private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                {
                    active = new Local();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        // Stand-in only: the best score kept per leaderboard id, for tests.
        public static IReadOnlyDictionary<string, long> Scores
        {
            get { return scores; }
        }

        // Stand-in only: the highest progress (percent) kept per achievement id, for tests.
        public static IReadOnlyDictionary<string, double> Progress
        {
            get { return progress; }
        }

        // A leaderboard keeps the player's best score.
        internal static void KeepScore(string board, long score)
        {
            long kept;
            if (!scores.TryGetValue(board, out kept) || score > kept)
            {
                scores[board] = score;
            }
        }

        // Achievement progress only goes up.
        internal static void KeepProgress(string achievementID, double value)
        {
            double kept;
            if (!progress.TryGetValue(achievementID, out kept) || value > kept)
            {
                progress[achievementID] = value;
            }
        }

        internal static void WriteLeaderboards(string service)
        {
            Console.WriteLine("[" + service + "] leaderboards:");
            if (scores.Count == 0)
            {
                Console.WriteLine("  (no scores)");
            }
            foreach (KeyValuePair<string, long> pair in scores)
            {
                Console.WriteLine("  " + pair.Key + ": " + pair.Value);
            }
        }

        internal static void WriteAchievements(string service)
        {
            Console.WriteLine("[" + service + "] achievements:");
            if (progress.Count == 0)
            {
                Console.WriteLine("  (no progress)");
            }
            foreach (KeyValuePair<string, double> pair in progress)
            {
                Console.WriteLine("  " + pair.Key + ": " + pair.Value + "%");
            }
        }

        // Stand-in only, for Engine.Reset: back to a fresh start (no platform, nothing kept, signed out).
        internal static void Reset()
        {
            active = null;
            scores.Clear();
            progress.Clear();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }

    // The signed-in player of a platform; sign-in always succeeds.
    internal class LocalUser : ILocalUser
    {
        private readonly string service;

        public LocalUser(string service)
        {
            this.service = service;
        }

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[" + service + "] signed in");
            if (callback != null)
            {
                callback(true);
            }
        }
    }

    // The platform Social uses until another one is made active.
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser("Social");

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Social.KeepScore(board, score);
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.KeepProgress(achievementID, progress);
            if (callback != null)
            {
                callback(true);
            }
        }

        public void ShowAchievementsUI()
        {
            Social.WriteAchievements("Social");
        }

        public void ShowLeaderboardUI()
        {
            Social.WriteLeaderboards("Social");
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // src only imports this namespace; Game Center behaves as the local platform here.
    public class GameCenterPlatform : Local
    {
    }
}
