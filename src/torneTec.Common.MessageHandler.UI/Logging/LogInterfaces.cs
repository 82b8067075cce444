using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.Logging.Diagnostics;

namespace torneTec.Common.MessageHandler.Logging
{
    /// <summary>
    /// A session of a product log: from a product's start to its end.
    /// </summary>
    internal interface ILogSession
    {
        string ProductName { get; }

        string Description { get; }

        int ProcessId { get; }

        DateTime StartTime { get; }

        DateTime UtcStartTime { get; }

        /// <summary>
        /// Metadata of the session, such as the installation.
        /// </summary>
        IReadOnlyDictionary<string, string> Metadata { get; }
    }

    /// <summary>
    /// A message read from a product log.
    /// </summary>
    internal interface ILogMessage
    {
        Severity Severity { get; }

        DateTime TimeStamp { get; }

        DateTime UtcTimeStamp { get; }

        int MainModuleNumber { get; }

        int SubmoduleNumber { get; }

        int MessageCode { get; }

        int ThreadId { get; }

        string ModuleName { get; }

        string MessageText { get; }

        ILogSession Session { get; }

        bool IsStartMessage { get; }

        bool IsStopMessage { get; }
    }

    /// <summary>
    /// Follows the product logs while they are written.
    /// </summary>
    internal interface ILogFileObserver : IDisposable
    {
        ILogTraceWriter TraceWriter { get; set; }

        /// <summary>
        /// Messages were written to an observed log.
        /// </summary>
        event Action<IReadOnlyList<ILogMessage>> MessagesWritten;

        /// <summary>
        /// Something was written to an observed log that could not be read.
        /// </summary>
        event Action MessagesLost;
    }
}

namespace torneTec.Common.MessageHandler.Logging.Diagnostics
{
    /// <summary>
    /// Where the log file readers trace to.
    /// </summary>
    internal interface ILogTraceWriter
    {
        void TraceError(string message);

        void TraceWarning(string message);

        void TraceInformation(string message);
    }
}
