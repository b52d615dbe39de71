using System;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    /// <summary>
    /// Factory method for creating new ClientImpls
    /// </summary>
    internal interface IClientImpl {

        /// <summary>
        /// Creates a new PlatformConfiguration class.
        /// </summary>
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// Creates a new TokenClient class.
        /// </summary>
        TokenClient CreateTokenClient (string playerId, bool reset);

        /// <summary>
        /// Loads stats through the given native API client pointer. The callback gets a status code
        /// with the stats, so check the code before using the stats.
        /// </summary>
        void GetPlayerStats (IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
