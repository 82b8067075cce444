using System;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// A fault of the message dispatcher or one of its adaptors.
    /// </summary>
    public class MessageDispatcherException : Exception
    {
        public MessageDispatcherException()
        {
        }

        public MessageDispatcherException(string message) : base(message)
        {
        }

        public MessageDispatcherException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// An adaptor could not subscribe a platform.
    /// </summary>
    public class SubscribedFailedException : MessageDispatcherException
    {
        public SubscribedFailedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An adaptor could not unsubscribe a platform.
    /// </summary>
    public class UnsubscribedFailedException : MessageDispatcherException
    {
        public UnsubscribedFailedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The platform is subscribed already.
    /// </summary>
    public class AlreadySubscribedException : MessageDispatcherException
    {
        public AlreadySubscribedException() : base("The platform is subscribed already.")
        {
        }
    }

    /// <summary>
    /// No subscribed platform has the id, or no adaptor serves the platform's family.
    /// </summary>
    public class UnknownPlatformException : MessageDispatcherException
    {
        public UnknownPlatformException() : base("The platform is unknown to the message dispatcher.")
        {
        }
    }
}
