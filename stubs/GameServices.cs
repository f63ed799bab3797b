// Stands in for the EasyMobile plug-in's game services (sign-in, leaderboards and achievements),
// which cannot be had here. It keeps what is reported for this run and prints what the real
// service would show.
using System.Collections.Generic;

namespace EasyMobile
{
    public static class GameServices
    {
        static bool signedIn;
        static SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>();
        static List<string> unlocked = new List<string>();

        public static void Init()
        {
            signedIn = true;
            System.Console.WriteLine("game services: signed in");
        }

        public static bool IsInitialized()
        {
            return signedIn;
        }

        /// <summary>
        /// The game only names the leaderboard before reporting to it; nothing is returned.
        /// </summary>
        public static void GetLeaderboardByName(string leaderboardName)
        {
        }

        public static void GetAchievementByName(string achievementName)
        {
        }

        /// <summary>
        /// A leaderboard keeps the best score reported to it.
        /// </summary>
        public static void ReportScore(long score, string leaderboardName, System.Action<bool> callback)
        {
            long best;
            if (!bestScores.TryGetValue(leaderboardName, out best) || score > best)
            {
                bestScores[leaderboardName] = score;
            }
            System.Console.WriteLine("game services: " + score + " reported to " + leaderboardName);
        }

        public static void UnlockAchievement(string achievementName, System.Action<bool> callback)
        {
            if (!unlocked.Contains(achievementName))
            {
                unlocked.Add(achievementName);
            }
            System.Console.WriteLine("game services: achievement " + achievementName + " unlocked");
        }

        public static void ShowLeaderboardUI()
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<string, long> pair in bestScores)
            {
                rows.Add(pair.Key + " " + pair.Value);
            }
            System.Console.WriteLine("leaderboards: " + (rows.Count > 0 ? string.Join(", ", rows) : "none"));
        }

        public static void ShowAchievementsUI()
        {
            System.Console.WriteLine("achievements: " + (unlocked.Count > 0 ? string.Join(", ", unlocked) : "none"));
        }
    }
}
