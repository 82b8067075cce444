using System;
using System.Xml.Linq;
using torneTec.SessionManager.Licensing.Gateway;

namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// Outcome of a licensing or gateway call: its type, a message, and the exception or the
    /// gateway's reply that led to it.
    /// </summary>
    public class CallResult
    {
        /// <summary>
        /// The type that every successful call returns.
        /// </summary>
        internal const CallResultType CallIsSuccessful = CallResultType.Ok;

        public CallResult()
            : this(CallResultType.Ok)
        {
        }

        public CallResult(CallResultType type)
            : this(type, string.Empty)
        {
        }

        public CallResult(CallResultType type, string message)
            : this(type, message, null)
        {
        }

        public CallResult(CallResultType type, string message, Exception exception)
        {
            Type = type;
            Message = message ?? string.Empty;
            Exception = exception;
        }

        /// <summary>
        /// A gateway reply; its error text becomes the message.
        /// </summary>
        public CallResult(CallResultType type, JsonMessage jsonMessage)
            : this(type, jsonMessage?.ReturnMessage?.ErrorText)
        {
            JsonMessage = jsonMessage;
        }

        internal static CallResult Ok => new CallResult(CallResultType.Ok);

        public CallResultType Type { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }

        public JsonMessage JsonMessage { get; set; }

        /// <summary>
        /// The result as one XML element, for the log.
        /// </summary>
        public static string ToXmlString(CallResult result)
        {
            if (result == null)
            {
                return string.Empty;
            }

            return new XElement("CallResult",
                new XElement("Type", result.Type),
                new XElement("Message", result.Message),
                new XElement("ReturnMessage", result.JsonMessage?.ReturnMessage?.GenerateMessageString() ?? string.Empty),
                new XElement("Exception", result.Exception?.Message ?? string.Empty)).ToString();
        }

        /// <summary>
        /// A message for the user: the first part, followed (unless only the first part is asked
        /// for) by what the result tells of the failure.
        /// </summary>
        public static string GenerateMessageString(CallResult result, string firstPartOfMessage = null, bool onlyDisplayFirstPartOfMessage = false)
        {
            string details = string.Empty;
            if (result != null)
            {
                details = result.Message;
                if (result.JsonMessage?.ReturnMessage != null)
                {
                    details += (details.Length > 0 ? " " : string.Empty) + result.JsonMessage.ReturnMessage.GenerateMessageString();
                }
                else if (result.Exception != null)
                {
                    details += (details.Length > 0 ? " " : string.Empty) + result.Exception.Message;
                }
            }

            if (string.IsNullOrEmpty(firstPartOfMessage))
            {
                return details;
            }

            return onlyDisplayFirstPartOfMessage || details.Length == 0 ? firstPartOfMessage : firstPartOfMessage + Environment.NewLine + details;
        }
    }
}
