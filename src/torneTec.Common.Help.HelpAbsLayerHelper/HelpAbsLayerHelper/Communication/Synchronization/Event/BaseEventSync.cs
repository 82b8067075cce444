using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event
{
    /// <summary>
    /// torneTec base implementation of a EventWaitHandle.
    /// </summary>
    public abstract class BaseEventSync
    {
        #region CTOR

        /// <summary>
        /// Instantiates a new torneTec base implementation of a EventWaitHandle.
        /// </summary>
        /// <param name="eventIdentifier">The synchronization event identifier.</param>
        /// <exception cref="ArgumentException">The exception that is thrown when eventIdentifier is passed to the constructor and is null or an empty string.</exception>
        protected BaseEventSync(string eventIdentifier)
        {
            // Both null and "" are rejected because the identifier becomes the name of a
            // system-wide event, and every process must agree on it.
            if (string.IsNullOrEmpty(eventIdentifier))
            {
                throw new ArgumentException("The eventIdentifier must not be null or empty.");
            }

            EventIdentifier = eventIdentifier;
        }

        #endregion CTOR

        #region Public

        /// <summary>
        /// Gets the synchronization event identifier.
        /// </summary>
        public string EventIdentifier { get; }

        /// <summary>
        /// Build a new EventWaitHandle as used as torneTec event synchronization construct.
        /// </summary>
        /// <param name="initialState">True to set the initial state of the system-wide event to
        /// signaled, or false to set the initial state to non-signaled.
        /// </param>
        /// <param name="eventResetMode">One of the enumeration values that determines whether the
        /// event resets automatically or manually.</param>
        /// <returns>Returns the initialized EventWaitHandle.</returns>
        public EventWaitHandle CreateEvent(bool initialState, EventResetMode eventResetMode)
        {
            // does not verify if event already exists
            var eventWaitHandle = new EventWaitHandle(initialState, eventResetMode, EventIdentifier, out _);
            if (initialState && IsEventLocalToProcess)
            {
                File.WriteAllText(EventFilePath, Process.GetCurrentProcess().Id.ToString());
            }
            return eventWaitHandle;
        }

        /// <summary>
        /// Access a EventWaitHandle with the specified name.
        /// </summary>
        /// <returns>Returns the EventWaitHandle with the specified name.
        /// If the EventWaitHandle does not exists, it will return null.</returns>
        public EventWaitHandle AccessEvent()
        {
            // no blocking here; just try once
            EventWaitHandle eventWaitHandle;
            // The return value is ignored; on failure TryOpenExisting leaves the out value null,
            // which is what callers receive.
            EventWaitHandle.TryOpenExisting(EventIdentifier, out eventWaitHandle);

            return eventWaitHandle ?? OpenEventOfOtherProcess();
        }

        /// <summary>
        /// Access a EventWaitHandle with the specified name.
        /// </summary>
        /// <param name="timeout">The integer value of timeout.</param>
        /// <returns>Returns the EventWaitHandle with the specified name.
        /// If the EventWaitHandle is not available within the specified time, null is returned.
        /// </returns>
        public EventWaitHandle AccessEvent(int timeout)
        {
            // Starts as null so that a timeout of zero or less, which skips the loop, returns
            // null.
            EventWaitHandle eventWaitHandle = null;
            // The timeout is in milliseconds, measured with a stopwatch rather than a count of
            // attempts.
            Stopwatch stopwatchEventWaitHandleLookup = new Stopwatch();
            stopwatchEventWaitHandleLookup.Start();
            // block (try) until event created or timeout
            while (stopwatchEventWaitHandleLookup.ElapsedMilliseconds < timeout)
            {
                // The loop has no sleep, so it retries as fast as it can until the event appears
                // or the time runs out. For example, with a timeout of 500 it gives up after about
                // half a second.
                if (EventWaitHandle.TryOpenExisting(EventIdentifier, out eventWaitHandle)
                    || (eventWaitHandle = OpenEventOfOtherProcess()) != null)
                {
                    stopwatchEventWaitHandleLookup.Stop();
                    return eventWaitHandle;
                }
            }
            // Reached only on timeout, and the last failed attempt left the handle null.
            return eventWaitHandle;
        }

        /// <summary>
        /// Sets an existing event with the specified name to non-signaled.
        /// </summary>
        public void ResetEvent()
        {
            if (EventWaitHandle.TryOpenExisting(EventIdentifier, out EventWaitHandle eventWaitHandle))
            {
                eventWaitHandle.Reset();
            }
            if (IsEventLocalToProcess)
            {
                File.Delete(EventFilePath);
            }
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Named events are process-local under Mono. There a set event is also written as a file
        /// holding the id of the process that set it, and counts as existing while that process
        /// runs.
        /// </summary>
        private static bool IsEventLocalToProcess => Environment.OSVersion.Platform == PlatformID.Unix;

        private string EventFilePath => Path.Combine(Path.GetTempPath(), "torneTecHelp" + EventIdentifier + ".event");

        private EventWaitHandle OpenEventOfOtherProcess()
        {
            try
            {
                if (IsEventLocalToProcess && File.Exists(EventFilePath))
                {
                    using (var process = Process.GetProcessById(int.Parse(File.ReadAllText(EventFilePath))))
                    {
                        return process.HasExited ? null : new EventWaitHandle(true, EventResetMode.ManualReset);
                    }
                }
            }
            catch (Exception)
            {
                // An unreadable file or a process that has ended: the event does not exist.
            }
            return null;
        }

        #endregion Private
    }
}
