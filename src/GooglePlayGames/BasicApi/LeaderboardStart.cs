namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Available leaderboard "start" options (used to specify which
    /// part of the leaderboard to load first).
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// The top scores (highest first, unless leaderboard was configured to sort otherwise).
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// The scores centered around the current player.
        /// </summary>
        PlayerCentered
    }
}
