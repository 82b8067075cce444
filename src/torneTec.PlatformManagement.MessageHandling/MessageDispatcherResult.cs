using System;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// How a subscription call of the message dispatcher ended.
    /// </summary>
    public enum MessageDispatcherReturnCode
    {
        OK,
        AlreadyLoaded,
        UnknownPlatform,
        Failed
    }

    /// <summary>
    /// The return code of a dispatcher call and, where it failed, the reason.
    /// </summary>
    public class MessageDispatcherResult
    {
        public MessageDispatcherResult(MessageDispatcherReturnCode returnCode, Exception error = null)
        {
            ReturnCode = returnCode;
            Error = error;
        }

        public MessageDispatcherReturnCode ReturnCode { get; }

        public Exception Error { get; }
    }
}
