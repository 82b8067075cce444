using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// IComMessageHandlerFactory interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComMessageHandlerFactory
    {
        /// <summary>
        /// Creates a message handler.
        /// </summary>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        IComMessageHandler CreateMessageHandler(int mainModuleNumber, int subModuleNumber, string moduleName);
    }
}
