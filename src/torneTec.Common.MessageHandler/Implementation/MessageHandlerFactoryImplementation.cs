using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// Creates the message handlers of the process; all of them share one state, so they log into one
    /// product log and each one's MessagesSubmitted reports the messages of all.
    /// </summary>
    internal sealed class MessageHandlerFactoryImplementation : IMessageHandlerFactoryImplementation
    {
        internal MessageHandlerFactoryImplementation(string productName)
        {
            Core = new MessageHandlerCore(productName);
        }

        internal MessageHandlerCore Core { get; }

        public IMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            return new MessageHandler(Core, mainModuleNumber, subModuleNumber, moduleName);
        }

        public IComMessageHandler CreateComMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            return new MessageHandler(Core, mainModuleNumber, subModuleNumber, moduleName);
        }
    }
}
