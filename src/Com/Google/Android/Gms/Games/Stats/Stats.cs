#pragma warning disable 109

using UnityEngine;


namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Interface for Google Play Games Stats.
    /// @see com.google.android.gms.games.Stats
    /// </summary>
    public interface Stats
    {

        /// <summary>
        /// Loads the stats for the signed in player. If <code>forceReload</code> is true, this method
        /// will fetch the player stats data from the server; otherwise, it is allowed to
        /// re-use a cached value for the player stats data, if present.
        /// </summary>
        /// <param name="arg_GoogleApiClient_1">A valid <code>GoogleApiClient</code> object. Must be
        /// signed in.</param>
        /// <param name="arg_bool_2">If set to <c>true</c> will fetch the player stats data
        /// from the server; otherwise, it is allowed to
        /// re-use a cached value for the player stats data, if
        /// present.</param>
        /// <returns>A <see cref="PendingResult"/> which returns a
        /// <see cref="LoadPlayerStatsResult"/> when completed.</returns>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject>
            loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1,
                bool arg_bool_2);
    }
}
