namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// The message handler's own messages (main module and submodule 0); their texts are in
    /// MessageCatalog.0.0.xml.
    /// </summary>
    internal static class MessageHandlerMessageIds
    {
        internal const int MainModuleNumber = 0;
        internal const int SubModuleNumber = 0;
        internal const string ModuleName = "MessageHandler";

        internal const int SessionStarted = 12;
        internal const int SessionStopped = 13;
        internal const int DateChanged = 14;
        internal const int ReadingLogFilesFailed = 30;
        internal const int FilteringLogMessagesFailed = 31;

        internal static IMessageHandler CreateMessageHandler()
        {
            return MessageHandlerFactory.CreateMessageHandler(MainModuleNumber, SubModuleNumber, ModuleName);
        }
    }
}
