namespace ObsaDex.Net.Rest
{
    /// <summary>
    /// Indicates the possible events that are raised
    /// as a call is performed.
    /// </summary>
    public enum RestCallEvent
    {
        /// <summary>
        /// Issued when the call is started.
        /// </summary>
        Begin,

        /// <summary>
        /// Issued when the call completes.
        /// </summary>
        Complete,

        /// <summary>
        /// Issued when data is being sent through stream over the call.
        /// </summary>
        Data,

        /// <summary>
        /// Issued when data encounters an error during transit.
        /// </summary>
        Error
    }
	/// <summary>
	/// The IRestCallListener interface defines
	/// a listener interface that contains the one
	/// required method Notify().
	/// </summary>
	public interface IRestCallListener
	{
        /// <summary>
        /// Notification of events as they happen.
        /// </summary>
        /// <param name="restEvent">One of the <see cref="RestCallEvent"/> events.</param>
        /// <param name="data">Data associated with the event. For example a filename when the event is a status.</param>
        void Notify(RestCallEvent restEvent, object data);
	}
}
