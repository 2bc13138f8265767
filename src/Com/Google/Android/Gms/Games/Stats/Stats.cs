namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// Methods to retrieve and update stats information.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Retrieves the global stats for the signed-in player.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient,
            bool forceReload);
    }

    /// <summary>
    /// The result object returned by loadPlayerStats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        /// <summary>
        /// Returns the player stats object.
        /// </summary>
        PlayerStats getPlayerStats();
    }
}
