using System;
using torneTec.Common.MessageHandler.Diagnostics;
using torneTec.Common.MessageHandler.Logging.Diagnostics;

namespace torneTec.Common.MessageHandler.Tracing
{
    /// <summary>
    /// Traces through the trace writer the host set, if any, respecting its trace level.
    /// </summary>
    internal class TraceWriterAdapter
    {
        internal TraceWriterAdapter(ITraceWriter traceWriter)
        {
            RawTraceWriter = traceWriter;
        }

        internal ITraceWriter RawTraceWriter { get; }

        internal void TraceError(string message)
        {
            if (RawTraceWriter != null && RawTraceWriter.TraceLevel <= TraceLevel.Error)
            {
                RawTraceWriter.TraceError(message);
            }
        }

        internal void TraceWarning(string message)
        {
            if (RawTraceWriter != null && RawTraceWriter.TraceLevel <= TraceLevel.Warning)
            {
                RawTraceWriter.TraceWarning(message);
            }
        }

        internal void TraceInformation(string message)
        {
            if (RawTraceWriter != null && RawTraceWriter.TraceLevel <= TraceLevel.Information)
            {
                RawTraceWriter.TraceInformation(message);
            }
        }

        /// <summary>
        /// An exception that was caught and ignored is traced as a warning.
        /// </summary>
        internal void ExceptionIgnored(Exception exception)
        {
            TraceWarning("Exception ignored: " + exception);
        }
    }

    /// <summary>
    /// Lets the log file readers trace through the message handler's trace writer.
    /// </summary>
    internal class LogTraceWriter : ILogTraceWriter
    {
        private readonly TraceWriterAdapter adapter;

        internal LogTraceWriter(ITraceWriter traceWriter)
        {
            adapter = new TraceWriterAdapter(traceWriter);
        }

        public void TraceError(string message) => adapter.TraceError(message);

        public void TraceWarning(string message) => adapter.TraceWarning(message);

        public void TraceInformation(string message) => adapter.TraceInformation(message);
    }
}
