namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Player stats data values.
    /// </summary>
    public interface PlayerStats
    {
        /// <summary>
        /// Gets the average session time in seconds of the player.
        /// </summary>
        float getAverageSessionLength();

        /// <summary>
        /// Gets the player's churn probability, between 0 and 1.
        /// </summary>
        float getChurnProbability();

        /// <summary>
        /// Returns the number of days since the last play was made by this player.
        /// </summary>
        int getDaysSinceLastPlayed();

        /// <summary>
        /// Returns the number of purchase events this player has made.
        /// </summary>
        int getNumberOfPurchases();

        /// <summary>
        /// Returns the number of sessions.
        /// </summary>
        int getNumberOfSessions();

        /// <summary>
        /// Returns the raw session percentile for this player.
        /// </summary>
        float getSessionPercentile();

        /// <summary>
        /// Returns the spend percentile of this player relative to all the other players of the game.
        /// </summary>
        float getSpendPercentile();

        /// <summary>
        /// Returns the probability that this player will spend any amount of money in the next 28 days.
        /// </summary>
        float getSpendProbability();

        /// <summary>
        /// Returns the probability that this player will be a high spender in the next 28 days.
        /// </summary>
        float getHighSpenderProbability();

        /// <summary>
        /// Returns an estimation of how much this player will spend in the next 28 days.
        /// </summary>
        float getTotalSpendNext28Days();
    }
}
