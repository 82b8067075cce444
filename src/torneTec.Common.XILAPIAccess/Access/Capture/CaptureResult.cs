/*
 * Immutable snapshot of one fetched capture block: the raw result bytes, the event states seen,
 * whether the capture state had finished, an error flag and a list of invalid signal names. When
 * the error flag is set, the first constructor makes sure the event list ends in a Deactivate
 * entry. Consumers then always see the capture as deactivated after a failure.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using torneTec.Common.XILAPIAccess.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    public class CaptureResult : XILAPIInterfaces.Interfaces.Access.ICaptureResult
    {
        private readonly bool captureStateFinished;
        private readonly List<string> invalidSignals;
        private readonly byte[] result;
        private readonly bool unexpectedErroroccurred;
        /// <summary>
        /// Not readonly because AddDeactivateIfNotExists, called from the constructor, assigns it.
        /// </summary>
        private ReadOnlyCollection<IEventStateInfo> eventStates;

        public CaptureResult(byte[] resultArg, ReadOnlyCollection<IEventStateInfo> eventStates, bool captureStateFinished, bool unexpectedErroroccurred = false)
        {
            this.result = resultArg;
            // On an unexpected error the incoming list may be replaced by a copy with a Deactivate
            // entry appended. Without an error it is stored as given, and a null list stays null.
            if (unexpectedErroroccurred)
            {
                this.AddDeactivateIfNotExists(eventStates);
            }
            else
            {
                this.eventStates = eventStates;
            }

            this.captureStateFinished = captureStateFinished;
            this.unexpectedErroroccurred = unexpectedErroroccurred;
            this.invalidSignals = new List<string>();
        }

        /// <summary>
        /// This overload is for results with invalid signals. It never flags an error, so no
        /// Deactivate entry is added. The caller's list is kept by reference rather than copied.
        /// </summary>
        public CaptureResult(byte[] resultArg, ReadOnlyCollection<IEventStateInfo> eventStates, bool captureStateFinished, List<string> invalidSignals)
        {
            this.result = resultArg;
            this.eventStates = eventStates;
            this.captureStateFinished = captureStateFinished;
            this.unexpectedErroroccurred = false;
            this.invalidSignals = invalidSignals;
        }

        public bool CaptureStateFinished
        {
            get { return this.captureStateFinished; }
        }

        public ReadOnlyCollection<IEventStateInfo> EventStates
        {
            get { return this.eventStates; }
        }

        /// <summary>
        /// AsReadOnly wraps the live list, so later changes to the list passed to the second
        /// constructor show through this view.
        /// </summary>
        public ReadOnlyCollection<string> InvalidSignals
        {
            get { return this.invalidSignals.AsReadOnly(); }
        }

        public byte[] Result
        {
            get { return this.result; }
        }

        public bool UnexpectedErroroccurred
        {
            get { return this.unexpectedErroroccurred; }
        }

        private void AddDeactivateIfNotExists(ReadOnlyCollection<IEventStateInfo> eventStates)
        {
            // A null list, or one with no Deactivate entry, gets a new list with Deactivate
            // stamped long.MinValue added at the end. For example, two non-Deactivate entries
            // become three, with Deactivate last. A list that already holds Deactivate is kept
            // unchanged.
            if (eventStates == null || !eventStates.Any(item => item.EventState == EventState.Deactivate))
            {
                List<IEventStateInfo> mergedList;
                if (eventStates != null)
                {
                    mergedList = new List<IEventStateInfo>(eventStates);
                }
                else
                {
                    mergedList = new List<IEventStateInfo>();
                }

                mergedList.Add(new EventStateInfo(EventState.Deactivate, long.MinValue));
                this.eventStates = mergedList.AsReadOnly();
            }
            else
            {
                this.eventStates = eventStates;
            }
        }
    }
}
