// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local
// platform whose player signs in at once, keeps each leaderboard's best score and prints the boards.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// A local platform: signing in succeeds at once, a score is kept only when the player is
    /// signed in and beats that board's best, and the boards print to the console.
    /// </summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; set; }
        public string userName => "Player";
        public string id => "local";
        public bool underage => false;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }

    public class Local : ISocialPlatform
    {
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        public LocalUser user = new LocalUser();
        public ILocalUser localUser => user;

        public virtual void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            if (!boards.TryGetValue(board, out var best) || score > best) boards[board] = score;
            callback?.Invoke(true);
        }

        public virtual void ShowLeaderboardUI()
        {
            Console.WriteLine("[leaderboards] " + (boards.Count == 0 ? "empty" : string.Join(", ", boards.Select(b => b.Key + " = " + b.Value))));
        }

        public virtual void ShowAchievementsUI() => Console.WriteLine("[achievements] none");
    }
}
