// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): configuration, activation, sign-in with the user id from the setting GPG_USER_ID, leaderboard UI.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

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
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesClientConfiguration configuration;
        static bool debugLogEnabled;

        static PlayGamesPlatform()
        {
            Engine.Resetting += () =>
            {
                instance = null;
                configuration = null;
                debugLogEnabled = false;
            };
        }

        readonly PlayGamesLocalUser user;

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            // The configuration is unused here; the real platform sets up its client from it.
            user = new PlayGamesLocalUser();
        }

        public static bool DebugLogEnabled
        {
            get { return debugLogEnabled; }
            set { debugLogEnabled = value; }
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform(configuration ?? new PlayGamesClientConfiguration.Builder().Build());
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            if (instance != null)
            {
                Log("InitializeInstance called more than once; the first configuration stays");
                return;
            }
            configuration = config;
            instance = new PlayGamesPlatform(config);
        }

        // Makes Play Games the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated as the social platform");
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated)
            {
                Debug.Log("PlayGames: ShowLeaderboardUI can only be called after authentication");
                return;
            }
            Debug.Log("PlayGames: showing leaderboard " + leaderboardId);
        }

        static void Log(string text)
        {
            if (debugLogEnabled) Debug.Log("PlayGames: " + text);
        }

        class PlayGamesLocalUser : ILocalUser
        {
            string userId;

            public string id { get { return userId ?? string.Empty; } }

            public bool authenticated { get { return userId != null; } }

            // Signs in the account named by the setting GPG_USER_ID (read now); without one it fails.
            public void Authenticate(Action<bool> callback)
            {
                // Reads a setting instead of signing in through Google as the real platform does.
                string value = Environment.GetEnvironmentVariable("GPG_USER_ID");
                if (string.IsNullOrEmpty(value))
                {
                    userId = null;
                    Debug.Log("PlayGames: sign-in failed: no Google account (GPG_USER_ID is not set)");
                    if (callback != null) callback(false);
                    return;
                }
                userId = value;
                Debug.Log("PlayGames: signed in as " + userId);
                if (callback != null) callback(true);
            }
        }
    }
}
