using torneTec.Common.MessageHandler.Implementation;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// MessageHandlerFactory class.
    /// </summary>
    public static class MessageHandlerFactory
    {
        /// <summary>
        /// Creates anew message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns><see cref="IMessageHandler"/></returns>
        public static IMessageHandler CreateMessageHandler(int mainModuleNumber
                                                         , int subModuleNumber
                                                         , string moduleName)
        {
            // Throws InvalidOperationException until
            // MessageHandlerFactoryAdapter.FactoryImplementation has been assigned; this factory
            // only forwards and holds no state.
            return MessageHandlerFactoryAdapter.CreateMessageHandler(mainModuleNumber, subModuleNumber, moduleName);
        }
    }
}
