using System;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Marks the calls made on this thread while it lives as coming from an automation client, so that
    /// no dialog is shown for them; nested flags restore the outer state when they are disposed.
    /// </summary>
    public sealed class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static bool isAutomated;

        private readonly bool previous;

        private bool disposed;

        public AutomationFlag() : this(true)
        {
        }

        public AutomationFlag(bool automated)
        {
            previous = isAutomated;
            isAutomated = automated;
        }

        /// <summary>
        /// True while an automation call runs on this thread.
        /// </summary>
        public static bool IsAutomated => isAutomated;

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                isAutomated = previous;
            }
        }
    }
}
