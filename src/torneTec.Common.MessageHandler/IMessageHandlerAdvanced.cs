using torneTec.Common.MessageHandler.Extensions;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// IMessageHandlerAdvanced interface.
    /// </summary>
    public interface IMessageHandlerAdvanced : IMessageHandler
    {
        /// <summary>
        /// Destroys an message handler.
        /// </summary>
        void DestroyMessageHandler();

        /// <summary>
        /// Adds a resorce path to the message handler.
        /// </summary>
        /// <param name="resourcePath">Path to a Path to the resources file (ressource directory).</param>
        void AddResourcePath(string resourcePath);

        /// <summary>
        /// Clears the log file.
        /// </summary>
        void ClearLogFile();

        /// <summary>
        /// Sets the message display service.
        /// </summary>
        void SetDisplayService(IMessageDisplayService displayService);

        /// <summary>
        /// Hides the read-only IMessageHandler.ProductInfo with a writable settings view; callers
        /// holding only IMessageHandler get the narrower interface.
        /// </summary>
        new ISetProductInformation ProductInfo { get; }

        /// <summary>
        /// Raised with the message and its previous parent, so handlers can detach it from the old
        /// hierarchy.
        /// </summary>
        event ParentMessageChangedHandler ParentMessageChanged;

    }
}
