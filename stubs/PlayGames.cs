// Stand-in for Google Play Games (GooglePlayGames) and Unity's Social API, a sign-in service:
// once activated its local user signs in; achievements, increments and scores are kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace UnityEngine
{
    public static class Social
    {
        internal static PlayGamesPlatform Active;
        public static LocalUser localUser = new LocalUser();

        /// <summary>
        /// Unlike the real service, this stores the value in memory and reports success at once,
        /// without reaching any server.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.Progress[achievementID] = progress;
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.Scores[board] = score;
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Play Games: achievements shown");
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Play Games: leaderboards shown");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class LocalUser
    {
        public bool authenticated;
        public string userName = string.Empty;

        // Signs in once a platform is active; before that nobody can.
        public void Authenticate(Action<bool> callback)
        {
            // Here sign-in succeeds only if Activate has run, and the name is always "Player"; the
            // real service signs in an actual player.
            authenticated = UnityEngine.Social.Active != null;
            userName = authenticated ? "Player" : string.Empty;
            callback(authenticated);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        public Dictionary<string, double> Progress = new Dictionary<string, double>();
        public Dictionary<string, int> Increments = new Dictionary<string, int>();
        public Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static void Activate()
        {
            UnityEngine.Social.Active = Instance;
        }

        public void SignOut()
        {
            UnityEngine.Social.localUser.authenticated = false;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int sofar;
            Increments.TryGetValue(achievementID, out sofar);
            Increments[achievementID] = sofar + steps;
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardID)
        {
            Console.WriteLine("Play Games: leaderboard " + leaderboardID + " shown");
        }
    }
}
