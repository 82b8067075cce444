using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.Diagnostics
{
    /// <summary>
    /// The trace writer type.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITraceWriter
    {
        /// <summary>
        /// Gets or sets the level of tracing for diagnose purpose.
        /// </summary>
        TraceLevel TraceLevel { get; set; }

        /// <summary>
        /// Writes an error message to the trace file.
        /// </summary>
        /// <param name="message">Error message.</param>
        void TraceError(string message);

        /// <summary>
        /// Writes a warning message to the trace file.
        /// </summary>
        /// <param name="message">Warning message.</param>
        void TraceWarning(string message);

        /// <summary>
        /// Writes an informational message to the trace file.
        /// </summary>
        /// <param name="message">Informational message.</param>
        void TraceInformation(string message);
    }
}
