namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Available leaderboard time spans.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Daily leaderboard.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Weekly leaderboard.
        /// </summary>
        Weekly = 2,
        /// <summary>
        /// AllTime takes 3. Values start at 1, so 0 names no span.
        /// </summary>
        AllTime
    }
}
