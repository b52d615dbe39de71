namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Available leaderboard collections.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Public leaderboard collection. Includes public game scores.
        /// </summary>
        Public = 1,
        /// <summary>
        /// Social takes the value 2, following Public = 1.
        /// </summary>
        Social
    }
}
