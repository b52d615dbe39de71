namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Represents the visibility state of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// This event should not be visible to the user.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// This event should be visible to the user.
        /// </summary>
        Revealed = 2
    }
}
