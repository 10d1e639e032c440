namespace GooglePlayGames.BasicApi.Events
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Event visibility.
  /// </summary>
  public enum EventVisibility
  {
    /// <summary>
    /// The event is hidden.
    /// </summary>
    Hidden = 1,

    /// <summary>
    /// The event is revealed.
    /// </summary>
    Revealed
  }

  /// <summary>
  /// Interface for event clients.
  /// </summary>
  public interface IEventsClient
  {
    /// <summary>
    /// Increments the event with the specified eventId.
    /// </summary>
    /// <param name="eventId">Identifier.</param>
    /// <param name="stepsToIncrement">Steps to increment.</param>
    void IncrementEvent(string eventId, uint stepsToIncrement);

    /// <summary>
    /// Fetch the event data for the specified eventId.
    /// </summary>
    /// <param name="source">Data source.</param>
    /// <param name="eventId">The event to fetch.</param>
    /// <param name="callback">Callback.</param>
    void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

    /// <summary>
    /// Fetchs all events.
    /// </summary>
    /// <param name="source">Data source (cache or network).</param>
    /// <param name="callback">Return the list of events.</param>
    void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
  }
}
