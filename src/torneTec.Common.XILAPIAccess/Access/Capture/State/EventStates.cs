/*
 * Records capture events for the state handler, holding back start triggers until the configured
 * trigger delay has been met by incoming data. AddEvent only stores a PRE or POST trigger as
 * pending; TriggerDelayedEvents, called for each sample, writes it into the history at the
 * sample's timestamp once enough samples (sample duration) or enough relative time has passed.
 * Stop triggers are recorded only while the shared handler is Running. All history changes are
 * made under the shared internal lock, and a DATASTOP or a fired start trigger clears the pending
 * trigger and its counters.
 */
#region Using directives

using torneTec.Common.XILAPIAccess.Access.Capture;
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using EventState = torneTec.Common.XILAPIInterfaces.Interfaces.Access.EventState;

#endregion

namespace torneTec.Common.XILAPIAccess.Access.Capture.State
{
    internal class EventStates : EventStatesBase
    {
        #region Member

        private readonly CaptureStateHandler captureStateHandler;
        private readonly Capture capture;
        private bool activateSended;
        /// <summary>
        /// The latest PRE or POST trigger not yet written to the history; a newer one replaces it.
        /// </summary>
        private EventStateInfo delayedStartEvent;
        /// <summary>
        /// Samples counted since the last reset, used only when the capture duration is given in
        /// samples.
        /// </summary>
        private long sampleCount;
        /// <summary>
        /// Relative time of the first sample seen while not running; double.MinValue means not yet
        /// set.
        /// </summary>
        private double firstRelativeTimeStamp = double.MinValue;

        #endregion

        #region Constructor

        public EventStates(CaptureStateHandler captureStateHandler, Capture capture)
        {
            activateSended = false;
            this.captureStateHandler = captureStateHandler;
            this.capture = capture;
        }

        #endregion

        #region Public methods

        public bool ActivateSended => activateSended;

        private bool CaptureHaveTrigger => capture.Trigger != null && capture.Trigger.StartTrigger != null;

        private bool CaptureNotRunning =>
            captureStateHandler.State == CaptureState.Finished ||
            captureStateHandler.State == CaptureState.Activated;

        /// <summary>
        /// adding event to history of events
        /// </summary>
        /// <param name="eventState">event that occurred</param>
        /// <param name="timeStamp">timestamp of event, in microseconds</param>
        /// 
        public void AddEvent(EventState eventState, long timeStamp = long.MinValue)
        {
            using (new LockHandler(eventStatesInternalLock))
            {
                if (eventState == EventState.RTC_CAP_MSG_PRE_TRIGGER ||
                    eventState == EventState.RTC_CAP_MSG_POST_TRIGGER)
                {
                    // Not recorded yet; TriggerDelayedEvents adds it later with the sample
                    // timestamp.
                    delayedStartEvent = new EventStateInfo(eventState, timeStamp);
                }
                else if (eventState == EventState.RTC_CAP_MSG_STOP ||
                         eventState == EventState.RTC_CAP_MSG_POST_STOP)
                {
                    // Stop triggers arriving while the capture is not Running are dropped
                    // entirely.
                    if (captureStateHandler.State == CaptureState.Running)
                    {
                        captureStateHandler.StopTriggerOccurred = true;
                        AddEventState(new EventStateInfo(eventState, timeStamp));
                    }
                }
                else
                {
                    if (eventState == EventState.RTC_CAP_MSG_ACTIVATE)
                    {
                        activateSended = true;
                    }
                    else if (eventState == EventState.RTC_CAP_MSG_DEACTIVATE)
                    {
                        activateSended = false;
                    }

                    if (eventState == EventState.RTC_CAP_MSG_DATASTOP)
                    {
                        // A data stop discards any pending start trigger and restarts the delay
                        // counting.
                        ResetDelayedStartEvent();
                    }

                    AddEventState(new EventStateInfo(eventState, timeStamp));
                }
            }
        }

        public void TriggerDelayedEvents(long absolutTimeStamp, double relativeTimeStamp)
        {
            // pre/post trigger samples have to be counted and evaluated
            var delay = 0.0;

            if (CaptureHaveTrigger)
            {
                // Without a start trigger the delay stays 0, so the start event fires on the first
                // sample.
                delay = capture.Trigger.StartTrigger.Delay;
            }

            if (CaptureNotRunning && firstRelativeTimeStamp == double.MinValue)
            {
                firstRelativeTimeStamp = relativeTimeStamp;
            }

            if (capture.DurationUnit == DurationUnit.Sample)
            {
                using (new LockHandler(eventStatesInternalLock))
                {
                    sampleCount++;

                    // A negative delay fires when the samples counted before this one equal its
                    // magnitude; for delay -3 that is the fourth sample (sampleCount 4). A delay
                    // of zero or more fires on the first sample.
                    if (!captureStateHandler.StartTriggerOccurred &&
                        ((delay < 0 && (long) delay == -(sampleCount - 1)) || delay >= 0))
                    {
                        // The pending trigger type is used if one exists, otherwise PRE_TRIGGER;
                        // the timestamp is the sample's, not the trigger's.
                        AddEventState(new EventStateInfo(delayedStartEvent != null
                            ? delayedStartEvent.EventState
                            : EventState.RTC_CAP_MSG_PRE_TRIGGER, absolutTimeStamp));
                        ResetDelayedStartEvent();
                        captureStateHandler.StartTriggerOccurred = true;
                    }
                }
            }
            // When no sample is selected the timebased calculation is alway used
            else
            {
                // The lock covers the whole following if statement.
                using (new LockHandler(eventStatesInternalLock))
                if (!captureStateHandler.StartTriggerOccurred &&
                    ((delay < 0 && delay >= -(relativeTimeStamp - firstRelativeTimeStamp)) || delay >= 0))
                {
                    AddEventState(new EventStateInfo(delayedStartEvent != null
                        ? delayedStartEvent.EventState
                        : EventState.RTC_CAP_MSG_PRE_TRIGGER, absolutTimeStamp));
                    ResetDelayedStartEvent();
                    captureStateHandler.StartTriggerOccurred = true;
                }
            }
        }

        #endregion

        #region Private methods

        private void ResetDelayedStartEvent()
        {
            // Clears the pending trigger, the sample count and the time base so the next delay is
            // measured afresh.
            delayedStartEvent = null;
            sampleCount = 0;
            firstRelativeTimeStamp = double.MinValue;
        }

        #endregion
    }
}
