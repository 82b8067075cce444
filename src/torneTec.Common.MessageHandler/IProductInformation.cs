namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// IProductInformation interface.
    /// </summary>
    public interface IProductInformation
    {
        /// <summary>
        /// Informs whether logging is active.
        /// </summary>
        bool Logging { get; }

        /// <summary>
        /// Contains the current message creation mode.
        /// </summary>
        MessageCreateMode MessageCreationMode { get; }
        /// <summary>
        /// Contains the current display mode setting.
        /// </summary>
        DisplayMode DisplayMode { get; set; }
        /// <summary>
        /// Contains the name of the product using the message handler.
        /// </summary>
        string ProductName { get; }
    }
}
