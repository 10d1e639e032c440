// Stand-in for Google Play Games (GooglePlayGames): the platform is the local social platform of the
// UnityEngine stand-in (local sign-in, leaderboards kept in memory), plus the Play Games types the
// game and its copy of the plugin name.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        public static bool DebugLogEnabled;

        static PlayGamesPlatform instance;

        // The configuration holds no settings here, so the platform does not keep it.
        PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            if (instance != null)
            {
                Log("already initialized, the new configuration is ignored");
                return;
            }
            instance = new PlayGamesPlatform();
        }

        // Makes Play Games the platform Social calls go to.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        public void SignOut()
        {
            user.authenticated = false;
            Log("signed out");
        }

        static void Log(string message)
        {
            if (DebugLogEnabled) Debug.Log("[Play Games] " + message);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum ResponseStatus
    {
        Success = 1,
        InternalError = -1,
        NotAuthorized = -2,
        Timeout = -3
    }

    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameMetadata
    {
    }
}
