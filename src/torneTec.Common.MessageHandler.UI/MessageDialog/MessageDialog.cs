using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.MessageDialog
{
    /// <summary>
    /// COM clients see this class only through IMhMessageDialog; the managed interface members are
    /// reached through IMessageDialog.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IMhMessageDialog))]
    public sealed class MessageDialog : IMessageDialog, IMhMessageDialog
    {
        private readonly MessageDialogWindow window;
        private readonly MessageDialogViewModel viewModel;

        /// <summary>
        /// The view model and the window are built once per dialog, so a dialog instance is meant
        /// to be shown a single time.
        /// </summary>
        internal MessageDialog(ManageMessageDialogService service, IMessage mainMessage)
        {
            // Defaults to a normal window; callers opt in to keeping the dialog above other
            // windows.
            TopMost = false;
            viewModel = new MessageDialogViewModel(service, mainMessage);
            window = new MessageDialogWindow(service);
        }

        /// <summary>
        /// Get/Set the message dialog's caption title.
        /// </summary>
        public string Caption
        {
            get { return viewModel.Caption; }
            set { viewModel.Caption = value; }
        }

        /// <summary>
        /// Get/Set the default button of the message dialog.
        /// The result is 'DialogResultCode.None' if the actual default button is user-depentent (e.g. 'Cancel')
        /// or if there is no valid button that could be marked as default button.
        /// If no value is set, the builtin default value of the message is used.
        /// If there is no default value configured for the message, a reasonable value is chosen based on experience.
        /// If the default button is no longer applicable, its setting is ignored silently.
        /// </summary>
        public DialogResultCode DefaultButton
        {
            get { return viewModel.DefaultButton; }
            set { viewModel.DefaultButton = value; }
        }

        /// <summary>
        /// Set the details messages to show in the message dialog (optional).
        /// Hide the details when no messages are given.
        /// </summary>
        /// <param name="messages">Details messages of the message dialog or null to hide the details pane.</param>
        public void SetDetailsMessages(IEnumerable<IMessage> messages)
        {
            MessageBrowser.ClearMessages();
            MessageBrowser.AddMessages(messages);
        }

        /// <summary>
        /// COM entry point: null array entries are skipped and each remaining entry is unwrapped to
        /// its managed message before being added.
        /// </summary>
        void IMhMessageDialog.SetDetailsMessages(IComMessage[] messages)
        {
            MessageBrowser.ClearMessages();
            if (messages != null)
            {
                IEnumerable<IMessage> converted = messages
                    .Where(m => m != null)
                    .Select(m => m.RawMessage);
                MessageBrowser.AddMessages(converted);
            }
        }

        /// <summary>The actual message browser instance.</summary>
        public IMessageBrowser MessageBrowser
        {
            get { return window.MessageBrowser; }
        }

        IMhMessageBrowser IMhMessageDialog.MessageBrowser
        {
            get { return window.MessageBrowser; }
        }

        /// <summary>Get/Set the expanded state of the details pane.</summary>
        public bool ExpandDetails
        {
            get { return viewModel.ExpandDetails; }
            set { viewModel.ExpandDetails = value; }
        }

        /// <summary>
        /// The value indicating whether the contextual help requests
        /// to the writing dialog are forwarded to the help provider's user assistance.
        /// </summary>
        public bool IsHelpAvailable
        {
            get { return viewModel.IsHelpAvailable; }
            set { viewModel.IsHelpAvailable = value; }
        }

        public bool TopMost { get; set; }

        /// <summary>
        /// Set a custom button text of a well-known dialog result code.
        /// </summary>
        /// <param name="button">The dialog result code of the button to set.</param>
        /// <param name="text">The new text of that button.</param>
        public void SetButtonText(DialogResultCode button, string text)
        {
            viewModel.SetButtonText(button, text);
        }

        /// <summary>
        /// The explicit managed entry point simply forwards to the internal implementation.
        /// </summary>
        DialogResultCode IMessageDialog.ShowModal(IntPtr owner)
        {
            return ShowModal(owner);
        }

        /// <summary>
        /// Returns the default button without any user interaction when the service decides the
        /// dialog must not be shown.
        /// </summary>
        internal DialogResultCode ShowModal(IntPtr owner)
        {
            DialogResultCode result = viewModel.DefaultButton;
            if (viewModel.MustShowDialog())
            {
                // Owner, data context and close callback must all be set before ShowDialog,
                // because OnSourceInitialized in the window reads the view model.
                window.Topmost = TopMost;
                DialogHelper.SetOwner(window, owner, viewModel.Trace);
                // HasDetails has to be known before the window initializes, since it decides the
                // layout and whether the browser is collapsed.
                viewModel.OnShowing(window.MessageBrowser.HasMessages);
                window.Title = viewModel.Caption;
                window.DataContext = viewModel;
                viewModel.CloseDialog = window.Close;
                window.ShowDialog();
                // Read after ShowDialog returns, so a close by the title bar or Escape falls back
                // to the cancel code of the format.
                result = viewModel.ResultCode;
                viewModel.SubmitResultMessage(result);
            }
            else
            {
                // close window to set proper default settings instead read settings from config
                window.Close();
            }
            return result;
        }

        public void ReadSettings(IReadSettings reader, string section)
        {
            window.ReadSettings(reader, section);
        }

        public void WriteSettings(IWriteSettings writer, string section)
        {
            window.WriteSettings(writer, section);
        }

        /// <summary>
        /// The COM owner handle arrives as an int and is widened to IntPtr.
        /// </summary>
        DialogResultCode IMhMessageDialog.ShowModal(int owner)
        {
            return ShowModal(new IntPtr(owner));
        }
    }
}
