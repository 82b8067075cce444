#region Using directives


using torneTec.Common.XILAPIInterfaces.Interfaces.Access;

#endregion

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    /// <summary>
    /// used for state handling of recording, which are different, based on realtime options
    /// </summary>
    public interface ICaptureEventHandler
    {
        #region Public methods

        /// <summary>
        /// getter of capture state
        /// </summary>
        CaptureState CaptureState { get; }

        ///<summary>
        /// getter of event handling object 
        /// </summary>
        IEventStates EventStates { get; }

        /// <summary>
        /// add new events
        /// </summary>
        /// <param name="eventState"></param>
        /// <param name="timeStamp"></param>
        void AddEvent(EventState eventState, long timeStamp = long.MinValue);

        /// <summary>
        /// used for state change based on cyclic event
        /// </summary>
        /// <param name="absolutTimeStamp">absolute timestamp</param>
        /// <param name="relativeTimeStamp">relative timestamp</param>
        void NewData(long absolutTimeStamp, double relativeTimeStamp);

        /// <summary>
        /// used for state change based on measurement state
        /// </summary>
        /// <param name="captureState">CaptureState you want to insert</param>
        /// <param name="firstTimeStampArg"></param>
        /// <param name="lastTimeStampArg"></param>
        void UpdateCaptureState(CaptureState captureState,
            long firstTimeStampArg = long.MinValue, long lastTimeStampArg = long.MinValue);

        #endregion
    }
}
