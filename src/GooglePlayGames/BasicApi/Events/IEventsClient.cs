using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// This is an enumeration used to denote the visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Denotes the event is hidden
        /// </summary>
        Hidden = 1,
        /// <summary>
        /// Denotes the event is revealed.
        /// </summary>
        Revealed = 2
    }

    /// <summary>
    /// Access to Play Games events for the signed-in user. Fetches are asynchronous and report
    /// through callbacks with a response status; DataSource picks cached or network-only data.
    /// IncrementEvent takes an unsigned step count, so it only ever adds to an event and never
    /// reports a result.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all of the events available to the currently logged in user.
        /// </summary>
        /// <param name="source">The source from which to fetch the event.</param>
        /// <param name="callback">The callback that will be invoked when the
        /// events are loaded.</param>
        void FetchAllEvents(DataSource source,
            System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the single event with the specified eventId.
        /// </summary>
        /// <param name="source">The source from which to fetch the event.</param>
        /// <param name="eventId">The id of the event to be fetched.</param>
        /// <param name="callback">The callback to be invoked when the event is
        /// loaded.</param>
        void FetchEvent(DataSource source, string eventId,
            System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event with the specified eventId.
        /// </summary>
        /// <param name="eventId">The id of the event to be incremented.</param>
        /// <param name="stepsToIncrement">The amount by which to increment the event.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
