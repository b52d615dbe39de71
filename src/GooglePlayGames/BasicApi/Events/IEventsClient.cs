using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// The "events" API. An interface for querying and updating information about in-game events.
    ///
    /// <para>An event represents a in-game action or milestone that may be of interest to the
    /// player, such as reaching level 5 or beating the final boss.</para>
    /// 
    /// <para>Events are things that can occur multiple times (with each incrementing a counter), and
    /// may be visible in the new game hub in the future.</para>
    ///
    /// <para>To increment events, the player must be authenticated.</para>
    ///
    /// <para>Game experience events are updated on the server periodically, so information retrieved
    /// may not reflect the most up-to-date status of the user's events. Increments to events made by
    /// the player (via <see cref="#increment">increment</see>) will be batched and persisted every few
    /// minutes.</para>
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetch all events defined for your game, with progress information for the current player.
        /// NOTE: fetching events currently doesn't require the user to be logged in. This will change
        /// in a future version of Play Games Services.
        /// </summary>
        /// <param name='source'>From cache or from network.</param>
        /// <param name='callback'>Callback method when operation completes.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetch the event with the given eventId, with progress information for the current player.
        /// </summary>
        /// <param name='source'>From cache or from network.</param>
        /// <param name='eventId'>The ID of the event to fetch.</param>
        /// <param name='callback'>Callback method when operation completes.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the progress of the event with the given eventId by numSteps
        /// 
        /// <para>NOTE: increments are currently batched and persisted periodically. This
        /// will change in a future version of Play Games Services to immediate
        /// persistence with callbacks. The updated EventIncrement data
        /// can be fetched via the FetchAllEvents method, any time after incrementing.
        /// </para>
        /// </summary>
        /// <param name="eventId">event to increment</param>
        /// <param name="stepsToIncrement">steps that the event should get incremented</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
