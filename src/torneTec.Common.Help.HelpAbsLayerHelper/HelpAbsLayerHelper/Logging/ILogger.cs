namespace torneTec.Common.Help.HelpAbsLayerHelper.Logging
{
    using System;

    /// <summary>
    /// torneTec interface that defines behavior for logging information
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Takes an exception instead of text so the full exception can be written out.
        /// </summary>
        void Log(Exception message, MessageType severity);
        
        void Log(string message, MessageType severity);

        void Log(string message);

        void Log(Exception message);
    }
}
