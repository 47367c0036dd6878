// Stand-in for UnityEngine.Social with a local player: sign-in succeeds at once, and achievement
// progress is kept in memory for this run.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only writes one log line with each achievement's id and percentage; nothing is shown, unlike
    /// Unity, which opens the platform's achievements UI.
    /// </summary>
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public string id => "local";
            public string userName => "Player";
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100;
        }

        private static readonly List<IAchievement> achievements = new List<IAchievement>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            IAchievement achievement = achievements.Find(a => a.id == achievementID);
            if (achievement == null)
                achievements.Add(achievement = new Achievement { id = achievementID });
            achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            callback?.Invoke(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(achievements.ToArray());
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements " + string.Join(", ", achievements.ConvertAll(a => a.id + " " + a.percentCompleted + "%")));
        }
    }
}
