/*
 * Turns capture state reports and raw events into a consistent sequence of activate, data start,
 * data stop and deactivate messages, kept in an EventStates history. UpdateCaptureState drives
 * this: it derives ACTIVATE and DATASTART from the first timestamp and the recorded start events,
 * and on Finished (or Configured while still active) emits DATASTOP and DEACTIVATE through
 * GenerateDeactivateMessage. This class and its EventStates share one CaptureStateHandler, so
 * trigger flags set while events are added are read here when choosing state changes.
 * firstTimeStamp and lastTimeStamp use long.MinValue to mean "no data yet" and are cleared
 * whenever the capture finishes.
 */
#region Using directives

using System;
using System.Collections.Generic;

using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Interfaces;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

using CaptureState = torneTec.Common.XILAPIAccess.Access.Capture.CaptureState;

#endregion

namespace torneTec.Common.XILAPIAccess.Access.Capture.MetaData
{
    /// <summary>
    /// used for state handling of meta data, which are different, based on realtime options
    /// </summary>
    public class CaptureEventHandler : CaptureEventHandlerBase
    {
        #region members

        /// <summary>
        /// Holds the event history and the per-kind lists; it is built around the same
        /// captureStateHandler so both sides see the same trigger flags and state.
        /// </summary>
        private readonly EventStates eventStates;
        private readonly CaptureStateHandler captureStateHandler = new CaptureStateHandler();
        /// <summary>
        /// long.MinValue means unset; NoDataArrived and the deactivate logic rely on this sentinel.
        /// </summary>
        private long firstTimeStamp = long.MinValue;
        private long lastTimeStamp = long.MinValue;
        /// <summary>
        /// Suppresses repeated DATA_LOSS events until UpdateCaptureState sees a later last
        /// timestamp.
        /// </summary>
        private bool dataLossOccured;

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public CaptureEventHandler()
        {
            eventStates = new EventStates(captureStateHandler);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// getter of capture state
        /// </summary>
        public override CaptureState CaptureState => captureStateHandler.State;

        /// <summary>
        /// True until the first timestamp of a run is stored by UpdateDataStartEvent; reset again
        /// by ResetFirstAndLastTimeStamp.
        /// </summary>
        private bool NoDataArrived => firstTimeStamp == long.MinValue;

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
                // dataLoss only valid for one fetch
                if (!dataLossOccured)
                {
                    // A DATA_LOSS event without its own timestamp is placed at the last known data
                    // timestamp; if none is known either, it is recorded with long.MinValue.
                    if (lastTimeStamp != long.MinValue && timeStamp == long.MinValue)
                    {
                        eventStates.AddEvent(eventState, lastTimeStamp);
                    }
                    else
                    {
                        eventStates.AddEvent(eventState, timeStamp);
                    }
                    dataLossOccured = true;
                }
            }
            else
            {
                eventStates.AddEvent(eventState, timeStamp);
            }
        }

        public void GenerateDeactivateMessage()
        {
            // Candidate timestamps for the deactivation come from data stops and from start and
            // stop triggers.
            var messagesSortList = eventStates.DataStopEvents;
            messagesSortList.AddRange(eventStates.StopTriggerEvents);
            messagesSortList.AddRange(eventStates.StartTriggerEvents);

            // set timestamp to value from stop messages, but only if later than LastTimeStamp
            var deactivateTimeStamp = lastTimeStamp;

            if (messagesSortList.Count > 0)
            {
                // Sorted newest first, so index 0 holds the latest timestamp.
                messagesSortList.Sort(
                    (et1, et2) => et2.TimeStamp.CompareTo(et1.TimeStamp));

                // The later of the latest event and the last data timestamp wins; for example
                // lastTimeStamp 500 with a latest event at 620 gives 620, and a latest event at
                // 400 gives 500.
                deactivateTimeStamp = messagesSortList[0].TimeStamp > lastTimeStamp
                    ? messagesSortList[0].TimeStamp
                    : lastTimeStamp;
            }

            // only if datastart is generated, datastop is necessary
            if (!eventStates.DataStopSended && lastTimeStamp != long.MinValue)
            {
                // DATASTOP is skipped when one is already counted as sent, or when no data
                // timestamp exists, since then no data start was reported.
                eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTOP, deactivateTimeStamp);
            }


            // DEACTIVATE is always added; in EventStates it clears the per-kind lists and the
            // activate and data stop flags for the next run.
            eventStates.AddEvent(EventState.RTC_CAP_MSG_DEACTIVATE, deactivateTimeStamp);
        }

        /// <summary>
        /// used for state change based on cyclic event
        /// </summary>
        /// <param name="absolutTimeStamp">absolute timestamp</param>
        /// <param name="relativeTimeStamp">relative timestamp</param>
        /// 
        public override void NewData(long absolutTimeStamp, double relativeTimeStamp)
        {
            // May add a DATASTART at this timestamp if data resumes after a recorded data stop.
            eventStates.CheckForDataStartEvent(absolutTimeStamp);
        }

        /// <summary>
        /// used for state change based on measurement state
        /// </summary>
        /// <param name="captureState">CaptureState you want to insert</param>
        /// <param name="firstTimeStampArg"></param>
        /// <param name="lastTimeStampArg"></param>
        /// 
        public override void UpdateCaptureState(CaptureState captureState,
                                                long firstTimeStampArg = long.MinValue,
                                                long lastTimeStampArg = long.MinValue)
        {
            // dataLoss only valid for one fetch
            if (dataLossOccured && lastTimeStamp != long.MinValue && lastTimeStamp < lastTimeStampArg)
            {
                // The flag is compared with the stored last timestamp before UpdateLastTimestamp
                // overwrites it, so only a newer fetch re-enables DATA_LOSS reporting.
                dataLossOccured = false;
            }

            // A start trigger seen before any ACTIVATE forces activation now, even if no data has
            // arrived yet.
            if (captureStateHandler.StartTriggerOccurred && !eventStates.ActivateSended)
            {
                GenerateActivateEvent(firstTimeStampArg);
                captureStateHandler.State = CaptureState.Running;
            }

            if (NoDataArrived && firstTimeStampArg != long.MinValue)
            {
                // Only the first timestamp of a run starts data; later calls with a first
                // timestamp are ignored until the timestamps are reset.
                UpdateDataStartEvent(firstTimeStampArg);
            }

            UpdateLastTimestamp(lastTimeStampArg);

            // Finished is handled if the handler was not already Finished, or if an activation is
            // still open; the early return skips the Configured check.
            if (captureState == CaptureState.Finished &&
                (captureStateHandler.State != CaptureState.Finished || eventStates.ActivateSended))
            {
                GenerateDeactivateMessage();
                captureStateHandler.State = CaptureState.Finished;
                ResetFirstAndLastTimeStamp();
                return;
            }

            // Configured coming from any state other than Finished or Configured is treated as a
            // stop of the capture.
            if (captureState == CaptureState.Configured &&
                captureStateHandler.State != CaptureState.Finished &&
                captureStateHandler.State != CaptureState.Configured)
            {
                GenerateDeactivateMessage();
                captureStateHandler.State = CaptureState.Finished;
                ResetFirstAndLastTimeStamp();
            }
        }

        #endregion

        #region Private methods

        private bool ExistsDataStartEventForFirstTimeStamp(long firstTimeStamp)
        {
            // Prevents a second DATASTART at the same timestamp when the same first timestamp is
            // reported again.
            return eventStates.DataStartEvents.Exists(arg => arg.TimeStamp == firstTimeStamp);
        }

        /// <summary>
        /// generates an activate event on the current time stamp (if no trigger events occurred)
        /// or on the trigger event time stamp, which occurred earlier
        /// </summary>
        /// <param name="firstTimeStampArg"></param>
        private void GenerateActivateEvent(long firstTimeStampArg)
        {
            if (!eventStates.ActivateSended)
            {
                // Pre- and post-triggers and data starts recorded before activation can move the
                // ACTIVATE earlier than the first data timestamp.
                var messagesSortList = GetAllStartEvents();
                if (messagesSortList.Count > 0)
                {
                    // Sorted oldest first; for example start events at 80 and 120 with
                    // firstTimeStampArg 100 place ACTIVATE at 80, while firstTimeStampArg 50
                    // places it at 50.
                    messagesSortList.Sort(
                        (et1, et2) => et1.TimeStamp.CompareTo(et2.TimeStamp));

                    // The list is sorted oldest first, so this picks the earliest start event if it
                    // is earlier than the given first timestamp, or whenever that timestamp is
                    // unset.
                    eventStates.AddEvent(EventState.RTC_CAP_MSG_ACTIVATE,
                        IsFirstTimeStampGreaterThanFirstEventAndValid(firstTimeStampArg, messagesSortList[0].TimeStamp) 
                        ? messagesSortList[0].TimeStamp 
                        : firstTimeStampArg);
                }
                else
                {
                    // Without any start event the activation uses the given timestamp, which may
                    // still be long.MinValue.
                    eventStates.AddEvent(EventState.RTC_CAP_MSG_ACTIVATE, firstTimeStampArg);
                }
            }
        }

        private List<IEventStateInfo> GetAllStartEvents()
        {
            // FindAll returns a new list, so sorting the result does not reorder the stored
            // history.
            return
                eventStates.EventStates.FindAll(eventStateInfo => eventStateInfo.EventState == EventState.RTC_CAP_MSG_DATASTART ||
                                                        eventStateInfo.EventState == EventState.RTC_CAP_MSG_PRE_TRIGGER ||
                                                        eventStateInfo.EventState == EventState.RTC_CAP_MSG_POST_TRIGGER);
        }

        private bool IsFirstTimeStampGreaterThanFirstEventAndValid(long firstTimeStamp, long firstEventTimeStamp)
        {
            // Also true when the first timestamp is unset, so a recorded event then always
            // supplies the activation time.
            return firstEventTimeStamp < firstTimeStamp || firstTimeStamp == long.MinValue;
        }

        private void ResetFirstAndLastTimeStamp()
        {
            firstTimeStamp = long.MinValue;
            lastTimeStamp = long.MinValue;
        }

        private void UpdateDataStartEvent(long firstTimeStamp)
        {
            this.firstTimeStamp = firstTimeStamp;
            // lastTimeStamp is cleared here but set again right after by UpdateLastTimestamp when
            // the caller passed one.
            lastTimeStamp = long.MinValue;
            // ACTIVATE is added first so it precedes the DATASTART at the same timestamp in the
            // history.
            GenerateActivateEvent(firstTimeStamp);
            if (!ExistsDataStartEventForFirstTimeStamp(firstTimeStamp))
            {
                    eventStates.AddEvent(EventState.RTC_CAP_MSG_DATASTART, firstTimeStamp);
            }
            captureStateHandler.State = CaptureState.Running;
        }

        private void UpdateLastTimestamp(long lastTimeStamp)
        {
            // An unset argument keeps the previous value, so state-only calls do not erase the
            // last data timestamp.
            if (lastTimeStamp != long.MinValue)
                this.lastTimeStamp = lastTimeStamp;
        }
        #endregion
    }
}
