// Stand-in for Google Play Games (GooglePlayGames): no sign-in service. Sign-in signs a local player in
// at once; signed in, it keeps the best score per board and the unlocked achievements.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly List<string> achievements = new List<string>();

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public static void Activate() => Social.Active = Instance;

        /// <summary>
        /// Here Authenticate signs in at once and always reports success. The real Play Games
        /// sign-in contacts the service and can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Debug.Log("Play Games: signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!scores.TryGetValue(board, out long best) || score > best))
            {
                scores[board] = score;
                Debug.Log("Play Games: " + board + " best " + score);
            }
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && !achievements.Contains(achievementID))
            {
                achievements.Add(achievementID);
                Debug.Log("Play Games: unlocked " + achievementID);
            }
            callback(authenticated);
        }

        public void ShowLeaderboardUI(string board) => Debug.Log("Play Games: leaderboard " + board + " best " + (scores.TryGetValue(board, out long best) ? best : 0));

        public void ShowAchievementsUI() => Debug.Log("Play Games: achievements " + string.Join(", ", achievements));
    }
}
