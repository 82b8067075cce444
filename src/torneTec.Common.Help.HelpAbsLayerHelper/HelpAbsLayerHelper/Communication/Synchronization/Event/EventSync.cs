namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event
{
    /// <summary>
    /// torneTec implementation of a EventWaitHandle.
    /// </summary>
    public class EventSync : BaseEventSync
    {
        #region MACROS

        /// <summary>
        /// Processes using the parameterless constructor all share this one system-wide event name.
        /// Processes that must not interfere with each other need distinct identifiers.
        /// </summary>
        private const string EVENT_IDENTIFIER = "EventSync";

        #endregion MACROS

        #region CTOR

        /// <summary>
        /// Instantiates a new torneTec implementation of a EventWaitHandle using the default
        /// EVENT_IDENTIFIER = EventSync.
        /// </summary>
        public EventSync() : base(EVENT_IDENTIFIER)
        {
        }

        /// <summary>
        /// Instantiates a new torneTec implementation of a EventWaitHandle using the input
        /// eventIdentifier.
        /// </summary>
        /// <param name="eventIdentifier">The synchronization event identifier.</param>
        public EventSync(string eventIdentifier) : base(eventIdentifier)
        {
        }

        #endregion CTOR
    }
}
