using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Enumerates the integer values of message severities.
    /// </summary>
    [ComVisible(true)]
    public enum Severity
    {
        /// <summary>
        /// Determines that debugging tracing message.
        /// </summary>
        Trace = 0,

        /// <summary>
        /// Determines that this message is a informational message for products using the message handler.
        /// </summary>
        Info,

        /// <summary>
        /// Determines that this message is associated with a product using the message handler to indicate a problem.
        /// </summary>
        Warning,

        /// <summary>
        /// Determines that this message is associated with a product using the message handler to indicate an error.
        /// </summary>
        Error,

        /// <summary>
        /// Determines that this message is associated with a product using the message handler to indicate a severe error.
        /// </summary>
        SevereError,

        /// <summary>
        /// Determines that this message is associated with a product using the message handler to indicate a critical error.
        /// </summary>
        SystemError,

        /// <summary>
        /// Determines that this message is a question what can be answered with yes or now.
        /// </summary>
        Question,

        /// <summary>
        /// Determines that this message contains an advice.
        /// </summary>
        Advice,

        /// <summary>
        /// Determines that this message carries a result, e.g. of a command; it ranks above all errors.
        /// </summary>
        Result,

        // Names used by callers for the same severities.
        Debug = Trace,
        Information = Info,
        INFORMATION = Info,
        WARNING = Warning,
        ERROR = Error,
        FatalError = SevereError,
        Fatal = SevereError,
        FATAL_ERROR = SevereError,
        ApplicationError = SystemError,
        QUESTION = Question
    }
}
