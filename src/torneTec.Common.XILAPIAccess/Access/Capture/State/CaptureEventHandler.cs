#region Using directives


using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;

using CaptureState = torneTec.Common.XILAPIAccess.Access.Capture.CaptureState;
using EventState = torneTec.Common.XILAPIInterfaces.Interfaces.Access.EventState;
using ICaptureResult = torneTec.Common.XILAPIInterfaces.Interfaces.Access.ICaptureResult;

#endregion

namespace torneTec.Common.XILAPIAccess.Access.Capture.State
{
    /// <summary>
    /// used for state handling of recording, which are different, based on realtime options
    /// </summary>
    public class CaptureEventHandler : CaptureEventHandlerBase
    {
        #region Member

        /// <summary>
        /// The capture supplies the start trigger and its delay, plus the duration unit, that
        /// decide when the delayed start trigger is emitted.
        /// </summary>
        private readonly Capture capture;
        private readonly EventStates eventStates;
        private readonly CaptureStateHandler captureStateHandler = new CaptureStateHandler();
        private bool dataLossOccured;
        /// <summary>
        /// Timestamp of the newest fetched data; long.MinValue means no data has been fetched yet
        /// and is never written back as a value.
        /// </summary>
        private long lastTimeStamp = long.MinValue;

        #endregion

        #region Constructor

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="capture"></param>
        public CaptureEventHandler(Capture capture)
        {
            this.capture = capture;
            eventStates = new EventStates(captureStateHandler, this.capture);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// getter of capture state
        /// </summary>
        /// 
        public override CaptureState CaptureState => captureStateHandler.State;

        /// <summary>
        /// getter of event handling object 
        /// </summary>
        protected override IEventStates EventStates => eventStates;

        /// <summary>
        /// add new events
        /// </summary>
        /// <param name="eventState"></param>
        /// <param name="timeStamp"></param>
        /// 
        public override void AddEvent(EventState eventState, long timeStamp = long.MinValue)
        {
            if (eventState == EventState.RTC_CAP_MSG_DATA_LOSS)
            {
                // A data loss is reported at most once per fetch and only once data exists,
                // stamped with the last fetched time rather than the passed one.
                if (lastTimeStamp != long.MinValue && !dataLossOccured)
                {
                    eventStates.AddEvent(eventState, lastTimeStamp);
                    dataLossOccured = true;
                }
            }
            else
            {
                eventStates.AddEvent(eventState, timeStamp);
            }
        }

        /// <summary>
        /// used for state change based on cyclic event
        /// </summary>
        /// <param name="absolutTimeStamp">absolute timestamp</param>
        /// <param name="relativeTimeStamp">relative timestamp</param>
        /// 
        public override void NewData(long absolutTimeStamp, double relativeTimeStamp)
        {
            // Delayed trigger events are evaluated before the state switches to Running, so the
            // trigger check still sees the not-running state for its first relative timestamp.
            eventStates.TriggerDelayedEvents(absolutTimeStamp, relativeTimeStamp);

            // chance to running of capturing on realtime elements
            if (captureStateHandler.State == CaptureState.Finished ||
                captureStateHandler.State == CaptureState.Activated)
            {
                // Both timestamps are the current sample, so the first data sample both starts the
                // capture and becomes the new last timestamp.
                UpdateCaptureState(CaptureState.Running, absolutTimeStamp, absolutTimeStamp);
            }
        }

        /// <summary>
        /// used for state change based on measurement state
        /// </summary>
        /// <param name="captureState">CaptureState you want to insert</param>
        /// <param name="firstTimeStampArg"></param>
        /// <param name="lastTimeStampArg"></param>
        /// 
        public override void UpdateCaptureState(CaptureState captureState,
            long firstTimeStampArg = long.MinValue, long lastTimeStampArg = long.MinValue)
        {
            // changed state of capturing from "configured" to "finished" for unified approach
            // with detection of deactivated situations
            if (captureState == CaptureState.Configured)
            {
                // Configured is folded into Finished, so every later branch only has to handle
                // Running, Finished and Activated.
                captureState = CaptureState.Finished;
            }

            // dataLoss only valid for one fetch
            if (dataLossOccured && lastTimeStamp != long.MinValue && lastTimeStamp < lastTimeStampArg)
            {
                // A later last timestamp means a new fetch, so a new data loss may be reported
                // again.
                dataLossOccured = false;
            }

            // start
            if (captureState == CaptureState.Running)
            {
                // workaround for first call in early arming
                // don't use wrong timestamp
                if (firstTimeStampArg != long.MinValue)
                {
                    // deactivated situation
                    if (captureStateHandler.State == CaptureState.Finished ||
                       captureStateHandler.State == CaptureState.Activated)
                    {
                        // when there was no trigger give a event
                        if (!eventStates.ActivateSended)
                        {
                            // Activate must come before data start; it is skipped if an activate
                            // is already pending, for example from an earlier run that was never
                            // deactivated.
                            eventStates.AddEvent(EventState.RTC_CAP_MSG_ACTIVATE, firstTimeStampArg);
                        }

                        eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTART, firstTimeStampArg);
                    }

                    // The state only becomes Running when a valid first timestamp exists; a call
                    // without one leaves the state unchanged.
                    captureStateHandler.State = CaptureState.Running;
                }
            }
            // stopped
            else if (captureState == CaptureState.Finished)
            {
                // in situations, where no data are recorded
                if (lastTimeStampArg == long.MinValue)
                {
                    if (captureStateHandler.State == CaptureState.Running)
                    {
                        // No new data arrived, so the stop events reuse the last known data
                        // timestamp. Order is data stop, deactivate, then stop trigger.
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTOP, lastTimeStamp);
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_DEACTIVATE, lastTimeStamp);

                        // provide stoptrigger only when it was not occurred
                        if (!captureStateHandler.StopTriggerOccurred)
                        {
                            // Stop and post-stop are only recorded while Running, so this must
                            // stay before the state is set to Finished.
                            eventStates.AddEvent(EventState.RTC_CAP_MSG_STOP, lastTimeStamp);
                        }
                    }
                    else if (captureStateHandler.State == CaptureState.Activated)
                    {
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_DEACTIVATE, lastTimeStamp);
                    }

                    // Return early so the missing last timestamp does not overwrite the stored
                    // one.
                    captureStateHandler.State = CaptureState.Finished;
                    return;
                }

                // stopped from deactivated
                if (captureStateHandler.State == CaptureState.Activated)
                {
                    if (!eventStates.ActivateSended)
                    {
                        // Here data start is added before activate, the reverse of the Running
                        // branch.
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTART, firstTimeStampArg);
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_ACTIVATE, firstTimeStampArg);
                    }

                    // provide stoptrigger only when it was not occurred
                    if (!captureStateHandler.StopTriggerOccurred)
                    {
                        // In this state the events layer drops stop events because the state is
                        // not Running, so this call adds nothing.
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_STOP, lastTimeStampArg);
                    }

                    eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTOP, lastTimeStampArg);
                    eventStates.AddEvent(EventState.RTC_CAP_MSG_DEACTIVATE, lastTimeStampArg);
                    captureStateHandler.State = CaptureState.Finished;
                }
            }
            // deactivated situation
            else if (captureState == CaptureState.Activated)
            {
                // in situations, where no data are recorded
                if (lastTimeStampArg == long.MinValue)
                {
                    if (captureStateHandler.State == CaptureState.Running)
                    {
                        // Going back to Activated ends the data but not the activation, so there
                        // is no deactivate, unlike the Finished path.
                        eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTOP, lastTimeStamp);

                        // provide stoptrigger only when it was not occurred
                        if (!captureStateHandler.StopTriggerOccurred)
                        {
                            eventStates.AddEvent(EventState.RTC_CAP_MSG_STOP, lastTimeStamp);
                        }
                    }

                    captureStateHandler.State = CaptureState.Activated;
                }
            }

            // Updated last, so every branch above still sees the previous fetch's timestamp in
            // lastTimeStamp.
            if (lastTimeStampArg != long.MinValue)
                lastTimeStamp = lastTimeStampArg;
        }

        #endregion
    }
}
