using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// Base interface for COM message object.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComMessage
    {
        /// <summary>
        /// Gets the Main module number.
        /// </summary>
        int MainModuleNumber { get; }

        /// <summary>
        /// Gets the Sub module number.
        /// </summary>
        int SubModuleNumber { get; }

        /// <summary>
        /// Gets the message code.
        /// </summary>
        int MessageCode { get; }

        /// <summary>
        /// Gets the messagehandler module name.
        /// </summary>
        string ModuleName { get; }

        /// <summary>
        /// Gets the message severity <see cref="Severity"/>.
        /// </summary>
        Severity Severity { get; }

        /// <summary>
        /// Gets the message dialog format <see cref="DialogFormat"/>.
        /// </summary>
        DialogFormat DialogInfo { get; }

        /// <summary>
        /// Gets the <see cref="DllSelection"/> parameter.
        /// </summary>
        DllSelection DllSelection { get; }

        /// <summary>
        /// Gets the message timestamp.
        /// </summary>
        DateTime TimeStamp { get; }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets the process thread identifier.
        /// </summary>
        int ThreadId { get; }

        /// <summary>
        /// Gets the process identifier.
        /// </summary>
        int ProcessId { get; }

        /// <summary>
        /// Gets or sets the parent message.
        /// </summary>
        IComMessage Parent { get; set; }

        /// <summary>
        /// Gets all child messages.
        /// </summary>
        IEnumerable Children { get; }

        /// <summary>
        /// Returns the number of child messages.
        /// </summary>
        int ChildMessageCount { get; }

        /// <summary>
        /// Gets the message data tag associated to the message.
        /// </summary>
        IMessageDataTag Tag { get; }

        /// <summary>
        /// Default dialog button.
        /// </summary>
        DialogResultCode DefaultButton { get; set; }

        /// <summary>
        /// Returns the help file string for context sensitive help.
        /// </summary>
        /// <returns>HelpFile of <see cref="string"/></returns>
        string GetHelpFile();

        /// <summary>
        /// Returns the message text.
        /// </summary>
        /// <returns>Message text <see cref="string"/></returns>
        string GetMessageText();

        /// <summary>
        /// Returns the message title.
        /// </summary>
        /// <returns>Title of <see cref="string"/></returns>
        string GetTitle();

        /// <summary>
        /// Returns the message category.
        /// </summary>
        /// <returns>Category of <see cref="string"/></returns>
        string GetCategory();   

        /// <summary>
        /// Gets the underlying message.
        /// </summary>
        [ComVisible(false)]
        IMessage RawMessage { get; }
    }
}
