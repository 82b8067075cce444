using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// <para>IMessageHandler interface.</para>
    /// <para>Note: The IMessageHandler interface implementation is not thread-safe.</para>
    /// </summary>
    public interface IMessageHandler
    {
        /// <summary>
        /// Creates a new child message.
        /// </summary>
        /// <param name="messageCode">The message code.</param>
        /// <param name="severity">The message severity.</param>
        /// <param name="dialogFormat">The message dialog format.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="parent">The parent message.</param>
        /// <param name="dataTag">The message data tag.</param>
        /// <returns>The submitted child message.</returns>
        IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IEnumerable<IParameterListItem> parameters = null, IMessage parent = null, IMessageDataTag dataTag = null);

        /// <summary>
        /// Creates a new child message.
        /// </summary>
        /// <param name="messageCode">The message code.</param>
        /// <param name="severity">The message severity.</param>
        /// <param name="dialogFormat">The message dialog format.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="parent">The parent message.</param>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <param name="dataTag">The message data tag.</param>
        /// <returns>The submitted child message.</returns>
        IMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IEnumerable<IParameterListItem> parameters, IMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName, IMessageDataTag dataTag = null);

        /// <summary>
        /// Submits a raw message.
        /// Raw message submits the passed message as is. It does not change the message in any
        /// way or overrides any of the parameters. It is different from calling the other SubmitMessage
        /// overloads which copies the data from the message and creates a new message.
        /// </summary>
        /// <param name="messageData">The message.</param>
        /// <param name="parent">The parent message.</param>
        /// <param name="dataTag">The message data tag.</param>
        /// <returns>The submitted message.</returns>
        IMessage SubmitMessage(BaseMessage messageData, IMessage parent = null, IMessageDataTag dataTag = null);

        /// <summary>
        /// Displays the message hierarchy in a message box dialog.
        /// </summary>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="detailsMessage">The details message.</param>
        /// <param name="caption">The dialog caption.</param>
        /// <returns>Dialog box result.</returns>
        DialogResultCode DisplayMessages(IMessage mainMessage, IMessage detailsMessage = null, string caption = null);

        /// <summary>
        /// Displays the message hierarchy and it's child messages in a message box dialog.
        /// </summary>
        /// <param name="ownerWindowHandle">The handle of the owner window.</param>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="detailsMessage">The details message.</param>
        /// <param name="caption">The dialog caption.</param>
        /// <returns>Dialog box result.</returns>
        DialogResultCode DisplayMessages(IntPtr ownerWindowHandle, IMessage mainMessage, IMessage detailsMessage = null, string caption = null);

        /// <summary>
        /// Displays the message browser dialog.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="caption">The dialog caption.</param>
        void DisplayMessageBrowserDialog(IEnumerable<IMessage> messages, string caption);

        /// <summary>
        /// Displays the message browser dialog.
        /// </summary>
        /// <param name="ownerWindowHandle">The handle of the owner window.</param>
        /// <param name="messages">The messages.</param>
        /// <param name="caption">The dialog caption.</param>
        void DisplayMessageBrowserDialog(IntPtr ownerWindowHandle, IEnumerable<IMessage> messages, string caption);

        /// <summary>
        /// Gets the product information.
        /// </summary>
        IProductInformation ProductInfo { get; }

        /// <summary>
        /// Occurs after messages have been submitted.
        /// </summary>
        event Action<IReadOnlyList<IMessage>> MessagesSubmitted;

        /// <summary>
        /// Converts a message to a COM message.
        /// </summary>
        /// <param name="message">The message to convert.</param>
        /// <returns>The converted COM message.</returns>
        [Obsolete("Use IMessage.ComMessage instead.")]
        IComMessage ConvertMessage(IMessage message);
    }
}
