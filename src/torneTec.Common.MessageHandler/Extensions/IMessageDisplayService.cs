using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.Extensions
{
    /// <summary>
    /// The message display service interface.
    /// </summary>
    public interface IMessageDisplayService
    {
        /// <summary>
        /// Displays the message hierarchy and it's child messages in a message box dialog.
        /// </summary>
        /// <param name="ownerWindowHandle">The handle of the owner window.</param>
        /// <param name="mainMessage">The main message.</param>
        /// <param name="detailsMessages">The details messages.</param>
        /// <param name="caption">The dialog caption.</param>
        /// <returns>Dialog box result.</returns>
        [ComVisible(false)]
        DialogResultCode DisplayMessages(IntPtr ownerWindowHandle, IMessage mainMessage, IEnumerable<IMessage> detailsMessages, string caption);

        /// <summary>
        /// Displays a list of messages in an enhanced dialog box.
        /// </summary>
        /// <param name="ownerWindowHandle">The parent window.</param>
        /// <param name="messages">The messages.</param>
        /// <param name="caption">The dialog caption.</param>
        [ComVisible(false)]
        void DisplayMessageBrowserDialog(IntPtr ownerWindowHandle, IEnumerable<IMessage> messages, string caption);
    }
}
