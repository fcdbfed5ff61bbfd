/*
 * Static wrapper around the Google Play Games plugin and Unity's Social API. Start activates the
 * platform and signs in; the other calls report achievements and scores, show the built-in screens
 * or sign out. Every call except Start and IsConnected is guarded by IsConnected, so it does
 * nothing, or returns empty or false, when no user is signed in.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace Unity.Custom.General
{
    public class GoogleServices
    {
        public GoogleServices()
        {
        }

        public static bool Start()
        {
            // success is written by the sign-in callback; the method returns whatever it holds
            // when Authenticate hands control back.
            bool success = false;
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool result) => {
                success = result;
            });
            return success;
        }

        public static bool IsConnected()
        {
            return Social.localUser.authenticated;
        }

        public static string UserName()
        {
            string name = string.Empty;
            if (IsConnected())
            {
                name = Social.localUser.userName;
            }
            return name;
        }

        public static void End()
        {
            if (IsConnected())
            {
                PlayGamesPlatform.Instance.SignOut();
            }
        }

        public static bool UnlockAchievment(string AchievmentID)
        {
            bool success = false;
            if (IsConnected())
            {
                // Reporting 100 percent progress unlocks a standard achievement outright.
                Social.ReportProgress(AchievmentID, 100f, (bool result) => {
                    success = result;
                });
            }
            return success;
        }

        public static bool UnlockIncrementalAchievment(string AchievmentID, int increments)
        {
            bool success = false;
            if (IsConnected())
            {
                // Adds the given number of steps to an incremental achievement rather than setting
                // a total.
                PlayGamesPlatform.Instance.IncrementAchievement(AchievmentID, increments, (bool result) => {
                    success = result;
                });
            }
            return success;
        }

        public static bool LogScore(string LeaderboardID, long score)
        {
            bool success = false;
            if (IsConnected())
            {
                Social.ReportScore(score, LeaderboardID, (bool result) => {
                    success = result;
                });
            }
            return success;
        }

        public static void ShowAchievments()
        {
            if (IsConnected())
            {
                Social.ShowAchievementsUI();
            }
        }

        public static void ShowLeaderBoard()
        {
            if (IsConnected())
            {
                Social.ShowLeaderboardUI();
            }
        }

        public static void ShowLeaderBoard(string LeaderboardID)
        {
            if (IsConnected())
            {
                // Opens the leaderboard with this ID, whereas the parameterless overload opens the
                // general leaderboard list.
                PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardID);
            }
        }
    }
}
