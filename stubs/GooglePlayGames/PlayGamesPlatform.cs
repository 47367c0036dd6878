// Stand-in for the Google Play Games plug-in: the platform, its client configuration and response codes.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private static PlayGamesPlatform active;
        private readonly BasicApi.PlayGamesClientConfiguration configuration;

        private PlayGamesPlatform(BasicApi.PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
            SavedGame = new BasicApi.SavedGame.SavedGameClient(this);
        }

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform(new BasicApi.PlayGamesClientConfiguration());

        public BasicApi.SavedGame.SavedGameClient SavedGame { get; }

        // Saved games answer only on the active platform configured with them, for a signed-in user.
        internal bool SavedGamesAllowed => active == this && configuration.EnableSavedGames && UnityEngine.Social.localUser.authenticated;

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            // Only records this platform as active; the real plug-in's Activate also makes it
            // UnityEngine.Social.Active, which this stub leaves unchanged.
            return active = Instance;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    // Success values are above 0, failures at or below 0.
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        VersionUpdateRequired = -4,
        Timeout = -5
    }

    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            private bool enableSavedGames;

            public Builder EnableSavedGames()
            {
                enableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = enableSavedGames };
        }
    }
}
