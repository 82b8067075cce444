using System;
using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// MessageHandlerFactoryAdapter class.
    /// Message handler factory adapter is a singleton class.
    /// </summary>
    public static class MessageHandlerFactoryAdapter
    {
        /// <summary>
        /// Single process-wide slot shared by the managed and COM factories; there is no locking,
        /// so it must be assigned before any handler is created from another thread.
        /// </summary>
        private static IMessageHandlerFactoryImplementation factoryImplementation;

        /// <summary>
        /// Message Handler factory implementation.
        /// </summary>
        public static IMessageHandlerFactoryImplementation FactoryImplementation
        {
            get
            {
                if (factoryImplementation == null)
                {
                    // Fails loudly instead of returning null, so a missing startup assignment
                    // shows at the first create call rather than as a later
                    // NullReferenceException.
                    throw new InvalidOperationException("Factory is not yet initialized.");
                }
                return factoryImplementation;
            }
            // Accepts null, which puts the adapter back into the uninitialized state; a second
            // assignment replaces the implementation for all later calls.
            set { factoryImplementation = value; }
        }

        /// <summary>
        /// Creates a message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns>Message handler of <see cref="IMessageHandler"/></returns>
        internal static IMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            // Resolved on every call, so handlers follow whichever implementation is current at
            // creation time.
            return FactoryImplementation.CreateMessageHandler(mainModuleNumber, subModuleNumber, moduleName);
        }

        /// <summary>
        /// Creates a message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns><see cref="IComMessageHandler"/></returns>
        internal static IComMessageHandler CreateComMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            return FactoryImplementation.CreateComMessageHandler(mainModuleNumber, subModuleNumber, moduleName);
        }
    }
}
