using System;
using torneTec.Common.MessageHandler.Implementation;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Creates the message handler of the program (the host). The first call sets up the message
    /// handler implementation of the process and assigns it to
    /// <see cref="MessageHandlerFactoryAdapter.FactoryImplementation"/>, so that
    /// <see cref="MessageHandlerFactory"/> works from then on.
    /// </summary>
    public class MessageHandlerAdvancedFactory
    {
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Creates an advanced message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="productName">Name of the product; it names the product log file.</param>
        /// <returns><see cref="IMessageHandlerAdvanced"/></returns>
        public IMessageHandlerAdvanced CreateMessageHandlerAdvanced(int mainModuleNumber, int subModuleNumber, string productName)
        {
            MessageHandlerFactoryImplementation implementation;
            lock (SyncRoot)
            {
                try
                {
                    implementation = MessageHandlerFactoryAdapter.FactoryImplementation as MessageHandlerFactoryImplementation;
                }
                catch (InvalidOperationException)
                {
                    implementation = null;
                }
                if (implementation == null)
                {
                    implementation = new MessageHandlerFactoryImplementation(productName);
                    MessageHandlerFactoryAdapter.FactoryImplementation = implementation;
                }
            }
            return (IMessageHandlerAdvanced)implementation.CreateMessageHandler(mainModuleNumber, subModuleNumber, productName);
        }
    }
}
