using System.Runtime.InteropServices;
using torneTec.Common.MessageHandler.Implementation;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// ComMessageHandlerFactory class.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IComMessageHandlerFactory))]
    public class ComMessageHandlerFactory : IComMessageHandlerFactory
    {
        /// <summary>
        /// Creates a message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns><see cref="IComMessageHandler"/></returns>
        public IComMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            // Forwards to the shared adapter, so a COM client's create call fails with
            // InvalidOperationException until managed code has assigned FactoryImplementation.
            return MessageHandlerFactoryAdapter.CreateComMessageHandler(mainModuleNumber, subModuleNumber, moduleName);
        }
    }
}
