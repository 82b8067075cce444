using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// IMessageHandlerFactoryImplementation interface.
    /// </summary>
    public interface IMessageHandlerFactoryImplementation
    {
        /// <summary>
        /// Creates a message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns>Message handler of <see cref="IMessageHandler"/></returns>
        IMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName);

        /// <summary>
        /// Creates a message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns>COM message handler of <see cref="IComMessageHandler"/></returns>
        IComMessageHandler CreateComMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName);
    }
}
