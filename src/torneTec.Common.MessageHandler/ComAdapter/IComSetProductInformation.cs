using System.Runtime.InteropServices;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.Diagnostics;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// IComSetProductInformation interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComSetProductInformation
    {
        /// <summary>
        /// Informs whether logging is active.
        /// </summary>
        bool Logging { get; set; }

        /// <summary>
        /// Contains the current message creation mode.
        /// </summary>
        MessageCreateMode MessageCreationMode { get; set; }
        /// <summary>
        /// Contains the current display mode setting.
        /// </summary>
        DisplayMode DisplayMode { get; set; } 
        /// <summary>
        /// Contains the name of the product using the message handler.
        /// </summary>
        string ProductName { get; set; }

        /// <summary>
        /// Sets the Metadata. 
        /// </summary>
        /// <param name="kind">The kind.</param>
        /// <param name="value">The value.</param>
        void SetMetadata(string kind, string value);

        /// <summary>
        /// Writes the product log header.
        /// </summary>
        /// <param name="productDescription">The product description.</param>
        /// <param name="showSystemInformation">if set to <c>true</c> [show system information].</param>
        void WriteProductLogHeader(string productDescription, bool showSystemInformation);

        /// <summary>
        /// Writes the product log terminator.
        /// </summary>
        /// <param name="productDescription">The product description.</param>
        void WriteProductLogTerminator(string productDescription);

        /// <summary>
        /// Sets the log file directory.
        /// </summary>
        /// <param name="accessor">The accessor.</param>
        void SetLogFileDirectory(IEnvironmentAccessor2 accessor);

        /// <summary>
        /// Gets or sets the maximal size of the log file.
        /// </summary>
        /// <value>
        /// The maximal size of the log file.
        /// </value>
        int MaximalLogFileSize { get; set; }

        /// <summary>
        /// Gets or sets the maximal size of the log sessions kept.
        /// </summary>
        /// <value>
        /// The maximal size of the log sessions kept.
        /// </value>
        int MaximalSizeOfLogSessionsKept { get; set; }

        /// <summary>
        /// Gets or sets the maximal number of log sessions kept.
        /// </summary>
        /// <value>
        /// The maximal number of log sessions kept.
        /// </value>
        int MaximalNumberOfLogSessionsKept { get; set; }

        /// <summary>
        /// Gets or sets the maximal log session age.
        /// </summary>
        /// <value>
        /// The maximal log session age.
        /// </value>
        int MaximalLogSessionAge { get; set; }

        /// <summary>
        /// Gets or sets the trace writer.
        /// </summary>
        /// <value>
        /// The trace writer.
        /// </value>
        ITraceWriter TraceWriter { get; set; }

        /// <summary>
        /// Configuration reader to read the message handler settings.
        /// </summary>
        /// <param name="readSettings">Read settings interface.</param>
        void ReadConfiguration(IReadSettingsGlobal readSettings);
    }
}
