using System;
using System.Text;
using System.Threading;

namespace torneTec.SetupGen.MasterSetup.Helper.Errors
{
    /// <summary>
    /// The error state of the whole setup run: the number of errors counted and the messages that
    /// are shown to the user at the end.
    /// </summary>
    public static class DsErrorState
    {
        private static int errorCount;
        private static readonly StringBuilder message = new StringBuilder();

        public static int ErrorCount => errorCount;

        /// <summary>
        /// The messages added so far, one a line.
        /// </summary>
        public static string Message
        {
            get { lock (message) { return message.ToString(); } }
        }

        public static void IncrementErrorCount()
        {
            Interlocked.Increment(ref errorCount);
        }

        public static void AddMessage(string text)
        {
            lock (message)
            {
                if (message.Length > 0)
                {
                    message.Append(Environment.NewLine);
                }

                message.Append(text);
            }
        }

        public static void ClearMessage()
        {
            lock (message) { message.Clear(); }
        }
    }
}
