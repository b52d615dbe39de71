namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Classes that implement this interface can listen to endpoints to which
    /// this device could connect.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an endpoint is discovered. We can use that endpoint's
        /// identifier to request a connection to it with
        /// <see cref="IConnectionRequestClient.SendConnectionRequest(string, string, string, byte[],
        ///     GooglePlayGames.BasicApi.Nearby.MessageListener,
        ///     System.Action&lt;ConnectionRequestStatus,GooglePlayGames.BasicApi.Nearby.IEndpointDetails&gt;)"/>.
        /// </summary>
        /// <param name="discoveredEndpoint">the discovered endpoint</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when an endpoint that was previously discovered is lost
        /// (i.e., it's no longer connectible).
        /// </summary>
        /// <param name="lostEndpointId">the ID of the endpoint that was lost</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
