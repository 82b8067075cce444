/*
 * Records capture events for the meta data handler and keeps separate lists of data starts, data
 * stops, start triggers and stop triggers beside the general history. AddEvent is the single entry
 * point: it updates the activate and data stop flags, sets the shared handler's start and stop
 * trigger flags, and files each event into the matching list. A DEACTIVATE clears all per-kind
 * lists and flags before it is itself recorded. CheckForDataStartEvent pairs incoming sample
 * timestamps with pending data stops to generate DATASTART, and CleanUp trims the lists after old
 * events have been handed out.
 */
#region Using directives

using torneTec.Common.XILAPIAccess.Access.Capture;
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#endregion

namespace torneTec.Common.XILAPIAccess.Access.Capture.MetaData
{
    internal class EventStates : EventStatesBase
    {
        #region Member

        /// <summary>
        /// Owned by the CaptureEventHandler; trigger flags set here are read there in
        /// UpdateCaptureState.
        /// </summary>
        private readonly CaptureStateHandler captureStateHandler;
        private bool activateSended;
        /// <summary>
        /// True while the latest DATASTOP has not been followed by a later event.
        /// </summary>
        private bool dataStopSended;
        private readonly List<IEventStateInfo> dataStartEvents = new List<IEventStateInfo>();
        /// <summary>
        /// Kept in ascending timestamp order, so index 0 is the earliest pending stop.
        /// </summary>
        private readonly List<IEventStateInfo> dataStopEvents = new List<IEventStateInfo>();
        private readonly List<IEventStateInfo> startTriggerEvents = new List<IEventStateInfo>();
        private readonly List<IEventStateInfo> stopTriggerEvents = new List<IEventStateInfo>();

        #endregion

        #region Constructor

        public EventStates(CaptureStateHandler captureStateHandler)
        {
            activateSended = false;
            dataStopSended = false;
            this.captureStateHandler = captureStateHandler;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// return whether the message "RTC_CAP_MSG_ACTIVATE" was sent
        /// </summary>
        public bool ActivateSended => activateSended;

        public List<IEventStateInfo> DataStartEvents => dataStartEvents;

        /// <summary>
        /// return all events of data stop
        /// </summary>
        public List<IEventStateInfo> DataStopEvents => dataStopEvents;

        /// <summary>
        /// return whether the message "RTC_CAP_MSG_DATASTOP" was sent
        /// </summary>
        public bool DataStopSended => dataStopSended;

        /// <summary>
        /// return all events of start trigger
        /// </summary>
        public List<IEventStateInfo> StartTriggerEvents => startTriggerEvents;

        /// <summary>
        /// return all events of stop trigger
        /// </summary>
        public List<IEventStateInfo> StopTriggerEvents => stopTriggerEvents;

        /// <summary>
        /// adding event to history of events
        /// </summary>
        /// <param name="eventState">event that occurred</param>
        /// <param name="timeStamp">timestamp of event, in microseconds</param>
        /// 
        public void AddEvent(EventState eventState, long timeStamp = long.MinValue)
        {
            if (eventState == EventState.RTC_CAP_MSG_ACTIVATE)
            {
                activateSended = true;
            }
            else if (eventState == EventState.RTC_CAP_MSG_DEACTIVATE)
            {
                // Runs before the DEACTIVATE is recorded, so it ends up in the history while the
                // per-kind lists start empty.
                ResetEvents();
            }

            if (IsStartTrigger(eventState))
            {
                captureStateHandler.StartTriggerOccurred = true;
            }

            if (IsStopTrigger(eventState))
            {
                captureStateHandler.StopTriggerOccurred = true;
            }

            // Every event goes into the general history; the per-kind lists below each get their
            // own EventStateInfo instance.
            AddEventState(new EventStateInfo(eventState, timeStamp));

            if (IsStartTrigger(eventState))
            {
                startTriggerEvents.Add(new EventStateInfo(eventState, timeStamp));
            }

            if (IsStopTrigger(eventState))
            {
                stopTriggerEvents.Add(new EventStateInfo(eventState, timeStamp));
            }

            if (eventState == EventState.RTC_CAP_MSG_DATASTART)
            {
                dataStartEvents.Add(new EventStateInfo(eventState, timeStamp));
            }

            if (eventState == EventState.RTC_CAP_MSG_DATASTOP)
            {
                dataStopSended = true;
                dataStopEvents.Add(new EventStateInfo(eventState, timeStamp));
                // Sorted ascending so CheckForDataStartEvent can take the earliest stop from index
                // 0.
                dataStopEvents.Sort(
                    (et1, et2) => et1.TimeStamp.CompareTo(et2.TimeStamp));
            }
            else if (dataStopEvents.Count > 0 && dataStopEvents[dataStopEvents.Count - 1].TimeStamp < timeStamp)
            {
                // Any other event later than the newest stop counts as activity after it, so a
                // further DATASTOP may be generated; for example stops at 100 and an event at 150
                // clear the flag.
                dataStopSended = false;
            }
        }

        public void CheckForDataStartEvent(long absolutTimeStamp)
        {
            // when datalost, datastart would be generated
            if (dataStopEvents.Count > 0)
            {
                var firstDataStopTimestamp = dataStopEvents[0].TimeStamp;
                // For example pending stops at 100 and 300 with a sample at 150 add DATASTART at
                // 150 and leave only the stop at 300.
                if (absolutTimeStamp > firstDataStopTimestamp)
                {
                    AddEvent(EventState.RTC_CAP_MSG_DATASTART, absolutTimeStamp);
                    // Removed after AddEvent, so with a single stop at 100 the DATASTART at 150
                    // first clears dataStopSended, then the stop is consumed.
                    dataStopEvents.RemoveAt(0);
                }
            }
        }

        public override void CleanUp(ReadOnlyCollection<IEventStateInfo> readOnlyCollection)
        {
            base.CleanUp(readOnlyCollection);
            if (readOnlyCollection.Count > 0)
            {
                // The timestamp of the collection's last element is the cutoff for trimming all
                // four lists.
                var lastTimeStamp = readOnlyCollection[readOnlyCollection.Count - 1].TimeStamp;

                // Entries older than the cutoff are dropped, but the last entry of each list is
                // always kept, so it is never emptied here.
                dataStopEvents.RemoveAll(arg =>
                    arg.TimeStamp < lastTimeStamp && dataStopEvents.Count > 0 &&
                    !ReferenceEquals(dataStopEvents[dataStopEvents.Count - 1], arg));

                startTriggerEvents.RemoveAll(arg =>
                    arg.TimeStamp < lastTimeStamp && startTriggerEvents.Count > 0 &&
                    !ReferenceEquals(startTriggerEvents[startTriggerEvents.Count - 1], arg));

                stopTriggerEvents.RemoveAll(arg =>
                    arg.TimeStamp < lastTimeStamp && stopTriggerEvents.Count > 0 &&
                    !ReferenceEquals(stopTriggerEvents[stopTriggerEvents.Count - 1], arg));

                dataStartEvents.RemoveAll(arg =>
                    arg.TimeStamp < lastTimeStamp && dataStartEvents.Count > 0 &&
                    !ReferenceEquals(dataStartEvents[dataStartEvents.Count - 1], arg));
            }
        }

        #endregion

        #region Private methods

        private bool IsStartTrigger(EventState eventState)
        {
            return eventState == EventState.RTC_CAP_MSG_PRE_TRIGGER ||
                   eventState == EventState.RTC_CAP_MSG_POST_TRIGGER;
        }

        private bool IsStopTrigger(EventState eventState)
        {
            // STOP and POST_STOP both count as stop triggers for the shared flag and the stop
            // trigger list.
            return eventState == EventState.RTC_CAP_MSG_STOP || eventState == EventState.RTC_CAP_MSG_POST_STOP;
        }

        private void ResetEvents()
        {
            dataStopEvents.Clear();
            dataStartEvents.Clear();
            startTriggerEvents.Clear();
            stopTriggerEvents.Clear();
            // The shared handler's trigger flags are not touched here.
            activateSended = false;
            dataStopSended = false;
        }

        #endregion
    }
}
