namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies the behavior of whether or not to wait for fresh data or load it from cache.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from cache or network, whichever comes first. Even if it's stale.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Don't read from cache. Wait for data from network.
        /// </summary>
        ReadNetworkOnly
    }
}
