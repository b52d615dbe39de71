namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Classes that implement this interface can listen to messages sent from
    /// an endpoint that is connected to this device. The endpoint will send
    /// messages to us via raw byte arrays, so it is up to your code to define
    /// the protocol and data format to use.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">the endpoint ID</param>
        /// <param name="data">the message payload</param>
        /// <param name="isReliableMessage">
        /// whether the message was sent with the reliability flag enabled.
        /// Reliable messages are guaranteed to be delivered exactly once, in-order delivery.
        /// Unreliable messages are not guaranteed to be delivered in-order or will get
        /// delivered at all (they are typically used for time-sensitive data such as
        /// positions in a race car game, where out-of-order packets are useless).
        /// </param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint disconnects from us.
        /// </summary>
        /// <param name="remoteEndpointId">the endpoint ID of the endpoint that got disconnected</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
