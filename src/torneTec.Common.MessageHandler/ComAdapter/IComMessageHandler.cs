using System;
using System.Collections;
using System.Runtime.InteropServices;
using torneTec.Common.MessageHandler.Diagnostics;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// Supports the COM interface of a message handler.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComMessageHandler
    {

        /// <summary>
        /// Creates a child message. The message handler is not destroyed automatically, It must be explicitly destroyed.
        /// </summary>
        /// <param name="messageCode">The message code.</param>
        /// <param name="severity">The severity of the output message.</param>
        /// <param name="dialogFormat">The message dialog format.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="parent">The parent message.</param>
        /// <param name="mainModuleNumber">Main module number.</param>
        /// <param name="subModuleNumber">Sub module number.</param>
        /// <param name="moduleName">Module Name.</param>
        /// <returns>COM message interface pointer <see cref="IComMessage"/></returns>
        /// <remarks>
        /// The method is in addition to the <see cref="SubmitChildMessageEx"/> method. The method is compatible
        /// with existing ActiveX controls (ControlDesk). Future interfaces or products should use only
        /// the {extended} <see cref="SubmitChildMessageEx"/> method variant.        
        /// </remarks>
        IComMessage SubmitChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName);

        /// <summary>
        /// Creates a child message. The message handler is not destroyed automatically, It must be explicitly destroyed.
        /// </summary>
        /// <param name="messageCode">The message code.</param>
        /// <param name="severity">The severity of the output message.</param>
        /// <param name="dialogFormat">The message dialog format.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="parent">The parent message.</param>
        /// <returns>COM message interface pointer <see cref="IComMessage"/></returns>
        IComMessage SubmitChildMessageEx(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent);

        /// <summary>
        /// Creates a new tagged child message.
        /// </summary>
        /// <param name="messageCode">The message code.</param>
        /// <param name="severity">The severity of the output message.</param>
        /// <param name="dialogFormat">The message dialog format.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="parent">The parent message.</param>
        /// <param name="dataTag">The message data tag.</param>
        /// <returns>COM message interface pointer <see cref="IComMessage"/></returns>
        IComMessage SubmitTaggedChildMessage(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent, IComMessageDataTag dataTag);

        /// <summary>
        /// Creates a new tagged child message.
        /// </summary>
        /// <param name="messageCode">The message code.</param>
        /// <param name="severity">The severity of the output message.</param>
        /// <param name="dialogFormat">The message dialog format.</param>
        /// <param name="parameters">The message parameters.</param>
        /// <param name="parent">The parent message.</param>
        /// <param name="mainModuleNumber">The message main module number.</param>
        /// <param name="subModuleNumber">The message sub module number.</param>
        /// <param name="moduleName">Name of the module within which this method is defined.</param>
        /// <param name="dataTag">The message data tag.</param>
        /// <returns>COM message interface pointer <see cref="IComMessage"/></returns>
        /// <remarks>This method is in addition to the <see cref="SubmitTaggedChildMessage"/> method</remarks>
        IComMessage SubmitTaggedChildMessageEx(int messageCode, Severity severity, DialogFormat dialogFormat, IComParameterList parameters, IComMessage parent, int mainModuleNumber, int subModuleNumber, string moduleName, IComMessageDataTag dataTag);

        /// <summary>
        /// Displays the given message hierarchy in a message box.
        /// </summary>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="detailsMessage">The details message.</param>
        /// <param name="caption">The title.</param>
        /// <returns><see cref="DialogResultCode"/></returns>
        DialogResultCode DisplayMessages(IComMessage mainMessage, IComMessage detailsMessage, string caption);

        /// <summary>
        /// Displays the given message hierarchy in a message box.
        /// </summary>
        /// <param name="hwndOwner">The parent or owner window handle of the message.</param>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="detailsMessage">The details message.</param>
        /// <param name="caption">The title.</param>
        /// <returns><see cref="DialogResultCode"/></returns>
        DialogResultCode DisplayMessagesEx(int hwndOwner, IComMessage mainMessage, IComMessage detailsMessage, string caption);

        /// <summary>
        /// Displays the given message hierarchy in a message box.
        /// </summary>
        /// <param name="hwndOwner">The parent or owner window handle of the message.</param>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="detailsMessages">The array of details messages.</param>
        /// <param name="caption">The title.</param>
        /// <returns><see cref="DialogResultCode"/></returns>
        DialogResultCode DisplayDetailsMessages(int hwndOwner, IComMessage mainMessage, IComMessage[] detailsMessages, string caption);

        /// <summary>
        /// Displays the MessageBrowserDialog box that displays all submitted errors.
        /// </summary>
        /// <param name="messages">The submitted messages.</param>
        /// <param name="caption">The message dialog command caption.</param>
        void DisplayMessageBrowserDialog(IEnumerable messages, string caption);

        /// <summary>
        /// Displays the MessageBrowserDialog box that displays all submitted errors.
        /// </summary>
        /// <param name="hwndOwner">The parent or owner window handle of the message.</param>
        /// <param name="messages">The submitted messages.</param>
        /// <param name="caption">The message dialog command caption.</param>
        void DisplayMessageBrowserDialogEx(int hwndOwner, IEnumerable messages, string caption);

        /// <summary>
        /// Converts a generic message handler message to a COM Message object.
        /// </summary>
        /// <param name="message">Message object</param>
        /// <returns>COM message object.</returns>
        [Obsolete("Use IComMessage.RawMessage instead.")]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object ConvertToIMessage(IComMessage message);

        /// <summary>
        /// Gets the product information.
        /// </summary>
        IComProductInformation ProductInfo { get; }

        /// <summary>
        /// Advise to the messages submitted event.
        /// </summary>
        /// <param name="eventSink">Event sink object.</param>
        /// <returns>Integer that identifies the connection.</returns>
        int AdviseMessagesSubmittedEvent(IComMessagesSubmittedEvent eventSink);

        /// <summary>
        /// Disconnects the message submit event form the specfied connection point.
        /// </summary>
        /// <param name="cookie">Identifies the connection that to be terminated.</param>
        void UnadviseMessagesSubmittedEvent(int cookie);
    }
}
