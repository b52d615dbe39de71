namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Result delivered when a request to load Player Stats is completed.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// The result's getStatus tells whether these stats were loaded.
        /// </summary>
        PlayerStats getPlayerStats();

    }
}
