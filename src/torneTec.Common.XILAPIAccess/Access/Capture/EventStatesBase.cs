/*
 * Collects event state records that subclasses add under a shared lock, and hands them out in
 * batches. GetOccurredEvents sorts the list by timestamp, with tie-break rules per event kind, and
 * FilterNotValidMetaData then drops repeated start and end markers. The result is copied and
 * passed to CleanUp, whose default empties the list, so the next call sees only newer events. The
 * two found lists hold the filter's scan state and are not reset at the start of a pass, so
 * markers from an earlier batch can still cause removals in a later one.
 */
using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    internal abstract class EventStatesBase : IEventStates
    {
        /// <summary>
        /// The pending records, in insertion order until GetOccurredEvents sorts them; every access
        /// except CleanUp takes eventStatesInternalLock.
        /// </summary>
        protected readonly List<IEventStateInfo> eventStatesInternal = new List<IEventStateInfo>();
        protected CriticalSection eventStatesInternalLock = new CriticalSection();
        /// <summary>
        /// Filter state holding the evtF, evtO and evtQ records accepted since the last reset of
        /// this list.
        /// </summary>
        private readonly List<IEventStateInfo> foundEndEvents = new List<IEventStateInfo>();
        /// <summary>
        /// Filter state holding the evtB, evtS and evtT records accepted since the last reset of
        /// this list.
        /// </summary>
        private readonly List<IEventStateInfo> foundStartEvents = new List<IEventStateInfo>();

        public List<IEventStateInfo> EventStates
        {
            get
            {
                using (new LockHandler(eventStatesInternalLock))
                {
                    // Returns a copy taken under the lock, so callers can enumerate it while other
                    // threads keep adding records.
                    return eventStatesInternal.ToList();
                }
            }
        }

        /// <summary>
        /// The default ignores the passed snapshot and empties the pending list. It runs inside
        /// GetOccurredEvents while the lock is held, so overrides must not rely on taking the lock
        /// again themselves.
        /// </summary>
        public virtual void CleanUp(ReadOnlyCollection<IEventStateInfo> readOnlyCollection)
        {
            eventStatesInternal.Clear();
        }

        /// <summary>
        ///     Get the list of events occurred. Order is important.
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<IEventStateInfo> GetOccurredEvents()
        {
            using (new LockHandler(eventStatesInternalLock))
            {
                // List.Sort is not stable, so records that compare as 0 (same timestamp and no
                // rule below ranks them) may come out in any relative order.
                eventStatesInternal.Sort(
                    delegate(IEventStateInfo et1, IEventStateInfo et2)
                    {
                        // For equal timestamps: evtT goes before evtB and evtS, evtF goes after
                        // evtO, evtQ, evtS, evtB and evtT, evtD goes after other kinds and evtE
                        // before them. For example, F and O at time 5 sort as O, F.
                        if (et1.TimeStamp == et2.TimeStamp)
                        {
                            if (et1.EventState == EventState.evtT)
                            {
                                if (et2.EventState == EventState.evtB ||
                                    et2.EventState == EventState.evtS)
                                {
                                    return -1;
                                }
                            }
                            if (et1.EventState == EventState.evtB ||
                                et1.EventState == EventState.evtS)
                            {
                                if (et2.EventState == EventState.evtT)
                                {
                                    return 1;
                                }
                            }
                            if (et1.EventState == EventState.evtF)
                            {
                                if (et2.EventState == EventState.evtO || 
                                    et2.EventState == EventState.evtQ ||
                                    et2.EventState == EventState.evtS ||
                                    et2.EventState == EventState.evtB)
                                {
                                    return 1;
                                }
                            }
                            if (et1.EventState == EventState.evtO ||
                                et1.EventState == EventState.evtQ ||
                                et1.EventState == EventState.evtS ||
                                et1.EventState == EventState.evtB)
                            {
                                if (et2.EventState == EventState.evtF)
                                {
                                    return -1;
                                }
                            }
                            if (et1.EventState == EventState.evtT && et2.EventState == EventState.evtF)
                            {
                                return -1;
                            }
                            if (et1.EventState == EventState.evtF && et2.EventState == EventState.evtT)
                            {
                                return 1;
                            }
                            if (et1.EventState == et2.EventState)
                            {
                                return 0;
                            }
                            if (et2.EventState == EventState.evtD)
                            {
                                return -1;
                            }
                            if (et1.EventState == EventState.evtD)
                            {
                                return 1;
                            }
                            if (et2.EventState == EventState.evtE)
                            {
                                return 1;
                            }
                            if (et1.EventState == EventState.evtE)
                            {
                                return -1;
                            }
                            return 0;
                        }
                        if (et1.TimeStamp < et2.TimeStamp)
                        {
                            return -1;
                        }
                        if (et1.TimeStamp > et2.TimeStamp)
                        {
                            return 1;
                        }
                        return 0;
                    });

                // Filtering must follow the sort, because each record is accepted or dropped based
                // on the records that precede it.
                FilterNotValidMetaData();

                // The list is copied before CleanUp, so clearing the pending list does not empty
                // the returned collection.
                var readOnlyCollection = eventStatesInternal.ToList().AsReadOnly();

                CleanUp(readOnlyCollection);

                return readOnlyCollection;
            }
        }

        /// <summary>
        /// Subclasses feed records in here; the lock keeps this safe against a concurrent
        /// GetOccurredEvents.
        /// </summary>
        protected void AddEventState(EventStateInfo eventStateInfo)
        {
            using (new LockHandler(eventStatesInternalLock))
            {
                eventStatesInternal.Add(eventStateInfo);
            }
        }

        /// <summary>
        /// Decides whether an end-type record is dropped. evtD resets both found lists. An evtF is
        /// dropped if an evtF is already recorded; otherwise it is recorded and clears the start
        /// list. An evtO or evtQ is kept but not recorded when the start list has evtB or evtS
        /// without evtT, or when the recorded evtT is later than it. Otherwise it is dropped if an
        /// evtO or evtQ is already recorded. Example: T(1), O(2), O(3) keeps O(2) and drops O(3).
        /// </summary>
        private IEnumerable<IEventStateInfo> CheckFoundEndEventList(IEventStateInfo eventStateInfo)
        {
            var itemsToRemove = new List<IEventStateInfo>();
            switch (eventStateInfo.EventState)
            {
                case EventState.evtD:
                    foundEndEvents.Clear();
                    foundStartEvents.Clear();
                    break;
                case EventState.evtF:
                    if (foundEndEvents.Any(item => item.EventState == EventState.evtF))
                    {
                        itemsToRemove.Add(eventStateInfo);
                    }
                    else
                    {
                        foundStartEvents.Clear();
                        foundEndEvents.Add(eventStateInfo);
                    }
                    break;
                case EventState.evtO:
                case EventState.evtQ:
                    if (foundStartEvents.Any(item=>item.EventState == EventState.evtB || item.EventState == EventState.evtS))
                    {
                        if (foundStartEvents.All(item => item.EventState != EventState.evtT))
                        {
                            break;
                        }
                    }
                    if (foundStartEvents.FirstOrDefault(item => item.EventState == EventState.evtT) != null)
                    {
                        // The evtT in the start list can come from an earlier batch, since these
                        // lists outlive a single call, which is why its timestamp is compared
                        // here.
                        if (foundStartEvents.First(item => item.EventState == EventState.evtT).TimeStamp >
                            eventStateInfo.TimeStamp)
                        {
                            break;
                        }
                    }

                    if (foundEndEvents.Any(item => item.EventState == EventState.evtQ || item.EventState == EventState.evtO))
                    {
                        itemsToRemove.Add(eventStateInfo);
                    }
                    else
                    {
                        foundEndEvents.Add(eventStateInfo);
                    }
                    break;
            }
            return itemsToRemove;
        }

        /// <summary>
        /// Drops a start-type record if one of its group is already recorded; evtB and evtS count
        /// as one group and evtT as another. An accepted record clears the end list. Because evtO
        /// and evtQ do not clear the start list, a second evtB after B, O stays dropped until an
        /// evtF or evtD arrives.
        /// </summary>
        private IEnumerable<IEventStateInfo> CheckFoundStartEventList(IEventStateInfo eventStateInfo)
        {
            var itemsToRemove = new List<IEventStateInfo>();
            switch (eventStateInfo.EventState)
            {
                case EventState.evtB:
                case EventState.evtS:
                    if (foundStartEvents.Any(item => item.EventState == EventState.evtS || item.EventState == EventState.evtB))
                    {
                        itemsToRemove.Add(eventStateInfo);
                    }
                    else
                    {
                        foundEndEvents.Clear();
                        foundStartEvents.Add(eventStateInfo);
                    }
                    break;
                case EventState.evtT:
                    if (foundStartEvents.Any(item => item.EventState == EventState.evtT))
                    {
                        itemsToRemove.Add(eventStateInfo);
                    }
                    else
                    {
                        foundEndEvents.Clear();
                        foundStartEvents.Add(eventStateInfo);
                    }
                    break;
            }
            return itemsToRemove;
        }

        private void FilterNotValidMetaData()
        {
            using (new LockHandler(eventStatesInternalLock))
            {
                var itemsToRemove = new List<IEventStateInfo>();

                // Each record is checked for start rules first and end rules second; no event kind
                // is handled by both checks.
                foreach (var item in eventStatesInternal)
                {
                    itemsToRemove.AddRange(CheckFoundStartEventList(item));
                    itemsToRemove.AddRange(CheckFoundEndEventList(item));
                }

                // Removal happens after the loop, because removing from eventStatesInternal while
                // foreach enumerates it would throw.
                foreach (var item in itemsToRemove)
                {
                    eventStatesInternal.Remove(item);
                }
            }
        }
    }
}
