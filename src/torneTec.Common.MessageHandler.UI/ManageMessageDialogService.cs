/*
 * Acts as a message handler's display service: SetMessageHandler registers it, after which the
 * handler passes message boxes and browser dialogs here. The handler supplies the product caption
 * and display mode; without a handler the caption falls back to a resource and nothing is
 * suppressed. Dialogs are built and shown modally on the application dispatcher's thread, and the
 * browser and log view controls are created with this service passed in. Help requests go to both
 * the OpenHelpEvent subscribers and a set help provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler.BrowserDialog;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Diagnostics;
using torneTec.Common.MessageHandler.Extensions;
using torneTec.Common.MessageHandler.LogFileView;
using torneTec.Common.MessageHandler.MessageBrowser;
using torneTec.Common.MessageHandler.MessageDialog;
using torneTec.Common.MessageHandler.Properties;
using torneTec.Common.MessageHandler.Tracing;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Shows the messages of a message handler: it is the handler's display service (message boxes
    /// and browser dialogs) and creates the message browser and log file view controls. Keeps the
    /// settings of the dialogs and the help provider.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IMhManageMessageDialogService))]
    public class ManageMessageDialogService : IMhManageMessageDialogService, IMessageDisplayService
    {
        /// <summary>
        /// The user settings section, and the root of the configuration sections read in
        /// ReadConfiguration.
        /// </summary>
        private const string SettingsSection = "MessageHandler";
        private const string ExpandDetailsName = "ExpandDetails";
        private const string ViewStyleName = "ViewStyle";

        private ITraceWriter traceWriter;
        private IMhHelpProvider helpProvider;

        public ManageMessageDialogService()
        {
            // Trace starts as an adapter over no writer, so Trace is never null.
            Trace = new TraceWriterAdapter(null);
            ViewStyle = MessageBrowserViewStyle.List;
        }

        /// <summary>
        /// Chains to the default constructor first, so Trace and ViewStyle are set before the
        /// service is handed to the handler.
        /// </summary>
        public ManageMessageDialogService(IMessageHandlerAdvanced messageHandler)
            : this()
        {
            SetMessageHandler(messageHandler);
        }

        /// <summary>
        /// Opens the help for a context (help id or link of a message).
        /// </summary>
        public event OpenHelpHandler OpenHelpEvent;

        internal IMessageHandlerAdvanced MessageHandler { get; private set; }

        /// <summary>
        /// Makes this service the handler's display service.
        /// </summary>
        public void SetMessageHandler(IMessageHandlerAdvanced messageHandler)
        {
            // A null handler throws before anything changes. The handler is stored before
            // SetDisplayService, so any call back into this service during registration already
            // sees it.
            MessageHandler = messageHandler ?? throw new ArgumentNullException(nameof(messageHandler));
            messageHandler.SetDisplayService(this);
        }

        void IMhManageMessageDialogService.SetMessageHandler(IComMessageHandlerAdvanced messageHandler)
        {
            // A COM handler is accepted only when it also implements IMessageHandlerAdvanced;
            // otherwise an ArgumentException is thrown.
            SetMessageHandler(messageHandler as IMessageHandlerAdvanced ?? throw new ArgumentException("No message handler of this process.", nameof(messageHandler)));
        }

        public ITraceWriter TraceWriter
        {
            get { return traceWriter; }
            set
            {
                traceWriter = value;
                // A new adapter is made on each set, null included, so Trace always wraps the
                // current writer.
                Trace = new TraceWriterAdapter(value);
            }
        }

        internal TraceWriterAdapter Trace { get; private set; }

        public bool ExpandDetails { get; set; }

        public bool IsHelpAvailable { get; set; }

        public MessageBrowserViewStyle ViewStyle { get; set; }

        internal MessageBrowserConfiguration BrowserConfiguration { get; } = new MessageBrowserConfiguration();

        internal LogFileViewConfiguration LogFileViewConfiguration { get; } = new LogFileViewConfiguration();

        internal MessageDialogSettings DefaultMessageDialogSettings { get; set; }

        internal ModalMessageBrowserDialogSettings DefaultModalMessageBrowserDialogSettings { get; set; }

        internal NonmodalMessageBrowserDialogSettings DefaultNonmodalMessageBrowserDialogSettings { get; set; }

        internal string DefaultCaption
        {
            get
            {
                // No handler, or an empty product name, gives the default caption from the
                // resources.
                string productName = MessageHandler?.ProductInfo.ProductName;
                return string.IsNullOrEmpty(productName) ? Resources.DefaultCaption : productName;
            }
        }

        /// <summary>
        /// Without a handler every message may be displayed.
        /// </summary>
        internal DisplayMode DisplayMode => MessageHandler?.ProductInfo.DisplayMode ?? DisplayMode.All;

        /// <summary>
        /// A message is shown in a message box when the display mode allows it and its format has
        /// buttons; the other formats (log file, log view, none, non-blocking) are logged only.
        /// </summary>
        internal bool MustShowMessageDialog(DialogFormat format)
        {
            // Only None is checked here; any other display mode goes by the dialog format alone.
            if (DisplayMode == DisplayMode.None)
            {
                return false;
            }
            // The nine formats with buttons show a box. Every other format returns false, and
            // DisplayMessages then returns None without a dialog.
            switch (format)
            {
                case DialogFormat.OK:
                case DialogFormat.Info:
                case DialogFormat.Error:
                case DialogFormat.Error2:
                case DialogFormat.OkCancel:
                case DialogFormat.RetryCancel:
                case DialogFormat.RetryIgnoreAbort:
                case DialogFormat.YesNo:
                case DialogFormat.YesNoCancel:
                    return true;
                default:
                    return false;
            }
        }

        #region Help

        public void SetHelpProvider(IMhHelpProvider provider)
        {
            helpProvider = provider;
        }

        /// <summary>
        /// Null when nobody opens help.
        /// </summary>
        internal OpenHelpHandler HelpHandler => OpenHelpEvent != null || helpProvider != null ? OpenHelp : (OpenHelpHandler)null;

        private void OpenHelp(string context)
        {
            // Both targets get the same context, event subscribers first.
            OpenHelpEvent?.Invoke(context);
            helpProvider?.OpenHelp(context);
        }

        internal bool CanExecuteHelpCommand(IMessage message)
        {
            // All four must hold: help switched on, someone to open it, a message, and a help file
            // on that message.
            return IsHelpAvailable && HelpHandler != null && message != null && !string.IsNullOrEmpty(message.GetHelpFile());
        }

        internal void DoExecuteHelpCommand(IMessage message)
        {
            if (CanExecuteHelpCommand(message))
            {
                HelpHandler(message.GetHelpFile());
            }
        }

        /// <summary>
        /// A parameter link of a message opens the help for its link information.
        /// </summary>
        internal void OnLinkClicked(string linkInfo)
        {
            // Unlike the help command, this does not look at IsHelpAvailable; it only needs
            // someone to open help.
            HelpHandler?.Invoke(linkInfo);
        }

        #endregion

        #region Settings

        public void ReadSettings(IReadSettings reader)
        {
            // Each settings object is new and replaces the previous one after reading, so values
            // from an earlier read do not carry over.
            var dialogSettings = new MessageDialogSettings();
            dialogSettings.Read(reader, SettingsSection);
            DefaultMessageDialogSettings = dialogSettings;
            var modalSettings = new ModalMessageBrowserDialogSettings();
            modalSettings.Read(reader, SettingsSection);
            DefaultModalMessageBrowserDialogSettings = modalSettings;
            var nonmodalSettings = new NonmodalMessageBrowserDialogSettings();
            nonmodalSettings.Read(reader, SettingsSection);
            DefaultNonmodalMessageBrowserDialogSettings = nonmodalSettings;
            // A missing value keeps the current ExpandDetails; the view style likewise defaults to
            // its current value.
            ExpandDetails = UserSettings.ReadBool(reader, SettingsSection, ExpandDetailsName) ?? ExpandDetails;
            ViewStyle = (MessageBrowserViewStyle)reader.ReadInt32(SettingsSection, ViewStyleName, (int)ViewStyle);
        }

        public void WriteSettings(IWriteSettings writer)
        {
            // Settings not yet read are null and are skipped; the two flags are always written.
            DefaultMessageDialogSettings?.Save(writer, SettingsSection);
            DefaultModalMessageBrowserDialogSettings?.Save(writer, SettingsSection);
            DefaultNonmodalMessageBrowserDialogSettings?.Save(writer, SettingsSection);
            UserSettings.SaveBool(writer, SettingsSection, ExpandDetailsName, ExpandDetails);
            writer.WriteInt32(SettingsSection, ViewStyleName, (int)ViewStyle);
        }

        public void ReadConfiguration(IReadSettingsGlobal reader)
        {
            // Each configuration is read from its own subsection below MessageHandler.
            BrowserConfiguration.Read(reader, SettingsSection + @"\MessageBrowser");
            LogFileViewConfiguration.Read(reader, SettingsSection + @"\LogFileView");
        }

        #endregion

        #region Controls and dialogs

        public IMessageBrowser CreateMessageBrowserControl()
        {
            return new MessageBrowserControl(this);
        }

        public ILogFileView CreateLogFileViewControl()
        {
            return new LogFileViewControl(this);
        }

        /// <summary>
        /// Shows the message box on the thread of the application's dispatcher, if there is one.
        /// </summary>
        public DialogResultCode DisplayMessages(IntPtr ownerWindowHandle, IMessage mainMessage, IEnumerable<IMessage> detailsMessages, string caption)
        {
            if (mainMessage == null)
            {
                // Only the main message is required; null details become an empty list and null
                // entries are dropped.
                throw new ArgumentNullException(nameof(mainMessage));
            }
            // Formats without buttons, or display mode None, return None at once without building
            // a dialog.
            if (!MustShowMessageDialog(mainMessage.DialogInfo))
            {
                return DialogResultCode.None;
            }
            return OnUiThread(() =>
            {
                IMessageDialog dialog = new MessageDialog.MessageDialog(this, mainMessage);
                dialog.Caption = string.IsNullOrEmpty(caption) ? DefaultCaption : caption;
                dialog.ExpandDetails = ExpandDetails;
                dialog.SetDetailsMessages((detailsMessages ?? Enumerable.Empty<IMessage>()).Where(m => m != null).ToList());
                // The dialog's result goes back to the handler through OnUiThread.
                return dialog.ShowModal(ownerWindowHandle);
            });
        }

        public void DisplayMessageBrowserDialog(IntPtr ownerWindowHandle, IEnumerable<IMessage> messages, string caption)
        {
            // Only display mode None suppresses the browser dialog; its result is always None.
            if (DisplayMode == DisplayMode.None)
            {
                return;
            }
            OnUiThread(() =>
            {
                IMessageBrowserDialog dialog = new MessageBrowserDialog(this);
                dialog.Caption = string.IsNullOrEmpty(caption) ? DefaultCaption : caption;
                dialog.MessageBrowser.AddMessages((messages ?? Enumerable.Empty<IMessage>()).ToList());
                dialog.ShowModal(ownerWindowHandle);
                return DialogResultCode.None;
            });
        }

        private static DialogResultCode OnUiThread(Func<DialogResultCode> show)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // Off the dispatcher's thread the call runs synchronously through Dispatcher.Invoke,
            // so the caller waits for the result. On that thread, or with no WPF application, the
            // dialog is shown directly.
            return dispatcher != null && !dispatcher.CheckAccess() ? dispatcher.Invoke(show) : show();
        }

        #endregion
    }
}
