namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Describes the result of a Nearby Connection module initialization.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Initialization succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Initialization failed because the service is not available
        /// (possibly Google Nearby or Google Play Services was absent from the
        /// device or its version is not supported).
        /// Thus, initialization should not be retried.
        /// </summary>
        VersionUpdateRequired = 1,

        /// <summary>
        /// Initialization failed because of an internal error.
        /// </summary>
        InternalError = 2
    }
}
