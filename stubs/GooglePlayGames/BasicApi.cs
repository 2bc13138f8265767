/*
 * Stand-in for the Google Play Games plug-in: the GooglePlayGames.BasicApi types that src names
 * (PlayGamesClientConfiguration and its Builder, Gravity, CommonStatusCodes, PlayerStats).
 */
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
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

    // Where the plug-in's popups appear (Android gravity values).
    public enum Gravity
    {
        LEFT = 3,
        RIGHT = 5,
        TOP = 48,
        BOTTOM = 80,
        CENTER_HORIZONTAL = 1
    }

    // Status of a request to the service.
    public enum CommonStatusCodes
    {
        SuccessCached = -1,
        Success = 0,
        SignInRequired = 4,
        NetworkError = 7,
        InternalError = 8,
        Timeout = 15,
        Canceled = 16
    }

    // Named by src's IClientImpl only; nothing in src reads a player's stats.
    public class PlayerStats
    {
    }
}
