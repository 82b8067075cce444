using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// IComMessageHandlerAdvanced interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComMessageHandlerAdvanced
    {
        /// <summary>
        /// Destroys an message handler.
        /// </summary>
        void DestroyMessageHandler();

        /// <summary>
        /// Adds a resorce path to the message handler.
        /// </summary>
        /// <param name="resourcePath">Resource path to the message handler.</param>
        void AddResourcePath(string resourcePath);

        /// <summary>
        /// Gets the product information of the message handler.
        /// </summary>
        IComSetProductInformation ProductInfo { get; }

        /// <summary>
        /// Clears the log file.
        /// </summary>
        void ClearLogFile();
    }
}
