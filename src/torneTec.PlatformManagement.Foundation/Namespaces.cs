// Namespaces of the Foundation that the platform parts name in using directives; their types come
// with the parts that need them.
namespace torneTec.PlatformManagement.Foundation.Forests
{
}

namespace torneTec.PlatformManagement.Foundation.Interfaces
{
}

namespace torneTec.PlatformManagement.Foundation.Messages
{
}

namespace torneTec.PlatformManagement.Foundation.AbstractionLayer
{
}

namespace torneTec.PlatformManagement.Foundation.Exceptions
{
    /// <summary>
    /// A platform message thrown as an exception (after it was submitted).
    /// </summary>
    public class PlatformMessageException : System.Exception
    {
        public PlatformMessageException(torneTec.Common.MessageHandler.BaseMessage message)
            : base(message?.ToString())
        {
            PlatformMessage = message;
        }

        public torneTec.Common.MessageHandler.BaseMessage PlatformMessage { get; }
    }
}
