using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Foundation.MessageHandling
{
    /// <summary>
    /// Receives the platform messages and the errors that the message dispatcher collected.
    /// </summary>
    public interface IPlatformMessageSink
    {
        void ProcessErrors(IEnumerable<object> errors);

        void ProcessMessages(IEnumerable<IPlatformMessage> messages);
    }
}
