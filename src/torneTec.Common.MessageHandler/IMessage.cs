using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Base interface message object.
    /// </summary>
    public interface IMessage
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
        /// Gets the message code, uniquely identifying a common error.
        /// </summary>
        int MessageCode { get; }

        /// <summary>
        /// Gets the name of the module within which this method is defined.
        /// </summary>
        string ModuleName { get; }

        /// <summary>
        /// Gets the message <see cref="Severity"/>.
        /// </summary>
        Severity Severity { get; }

        /// <summary>
        /// Gets the message <see cref="DialogFormat"/>.
        /// </summary>
        DialogFormat DialogInfo { get; }

        /// <summary>
        /// Gets the <see cref="DllSelection"/> parameter.
        /// </summary>
        DllSelection DllSelection { get; }

        /// <summary>
        /// Gets the time stamp of the message transaction.
        /// </summary>
        DateTime TimeStamp { get; }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets the thread identificator.
        /// </summary>
        int ThreadId { get; }

        /// <summary>
        /// Gets the process identificator.
        /// </summary>
        int ProcessId { get; }

        /// <summary>
        /// Gets or sets the parent of the message.
        /// </summary>
        IMessage Parent { get; set; }

        /// <summary>
        /// Gets the child messages of the message.
        /// </summary>
        IReadOnlyList<IMessage> Children { get; }

        /// <summary>
        /// Gets the message data tag associated to the message.
        /// </summary>
        IMessageDataTag Tag { get; }
        
        /// <summary>
        /// Gets and sets the default dialog button.
        /// </summary>
        /// <value>The default button.</value>
        DialogResultCode DefaultButton { get; set; }

        /// <summary>
        /// Returns the help file string for context sensitive help.
        /// </summary>
        /// <returns>Help file string of <see cref="string"/></returns>
        string GetHelpFile();

        /// <summary>
        /// Returns the message text.
        /// </summary>
        /// <returns>Message text of <see cref="string"/></returns>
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
        /// Gets the COM message.
        /// </summary>
        IComMessage ComMessage { get; }
    }
}
