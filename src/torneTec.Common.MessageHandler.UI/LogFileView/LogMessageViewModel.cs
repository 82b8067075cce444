/*
 * Wraps one read log message for the log file view: most properties forward to the message or its
 * session, and the number given at creation marks its place among the messages read. The IMessage
 * members are implemented explicitly with fixed values (no parent, no children, an OK dialog,
 * empty title, category and help file), so the message dialog can show it. The collection decides
 * whether the message's session is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Logging;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.LogFileView
{
    /// <summary>
    /// A message of the log file view. It can be shown in a message dialog, so it is an
    /// <see cref="IMessage"/> too.
    /// </summary>
    internal class LogMessageViewModel : ViewModel, IMessage, IMessageUiInformation
    {
        /// <summary>
        /// messageNumber is the message's position among those read, kept as MessageNumber and
        /// FilePos.
        /// </summary>
        internal LogMessageViewModel(LogMessageViewModelCollection collection, ILogMessage message, int messageNumber)
        {
            Collection = collection;
            LogMessage = message;
            MessageNumber = messageNumber;
        }

        /// <summary>
        /// May be null; IsSessionShown then reads true and its setter changes nothing.
        /// </summary>
        internal LogMessageViewModelCollection Collection { get; set; }

        internal ILogMessage LogMessage { get; }

        public int MessageNumber { get; }

        /// <summary>
        /// The position of the message in what was read; it stays when the filter changes.
        /// </summary>
        internal uint FilePos => (uint)MessageNumber;

        public string ProductName => LogMessage.Session.ProductName;

        public int ProcessId => LogMessage.Session.ProcessId;

        public Severity Severity => LogMessage.Severity;

        public string ModuleName => LogMessage.ModuleName;

        public DateTime Date => LogMessage.TimeStamp.Date;

        public DateTime TimeStamp => LogMessage.TimeStamp;

        public string MessageText => LogMessage.MessageText;

        public int MainModuleNumber => LogMessage.MainModuleNumber;

        public int SubmoduleNumber => LogMessage.SubmoduleNumber;

        public int MessageCode => LogMessage.MessageCode;

        public int ThreadId => LogMessage.ThreadId;

        public bool IsStartMessage => LogMessage.IsStartMessage;

        /// <summary>
        /// Whether the messages of the session are shown (the session check box of a start message).
        /// </summary>
        public bool IsSessionShown
        {
            // Without a collection every session counts as shown.
            get { return Collection == null || Collection.IsSessionShown(LogMessage.Session); }
            set
            {
                Collection?.SetSessionShown(LogMessage.Session, value);
                // The change is raised even where no collection took the new value.
                OnPropertyChanged(nameof(IsSessionShown));
            }
        }

        internal void GetClipboardText(StringBuilder text)
        {
            // One tab-separated line per message: number, product, module, time stamp ("G" format,
            // current culture), severity, the numbers as main/sub/code and the text, e.g. "12 Prod
            // Mod … Error 3/1/40 text".
            text.AppendFormat(CultureInfo.CurrentCulture, "{0}\t{1}\t{2}\t{3:G}\t{4}\t{5}/{6}/{7}\t{8}", MessageNumber, ProductName, ModuleName,
                TimeStamp, Severity, MainModuleNumber, SubmoduleNumber, MessageCode, MessageText);
            text.AppendLine();
        }

        #region IMessage

        int IMessage.SubModuleNumber => SubmoduleNumber;

        DialogFormat IMessage.DialogInfo => DialogFormat.OK;

        /// <summary>
        /// Main module number 0 selects the common DLL, any other the module's own.
        /// </summary>
        DllSelection IMessage.DllSelection => MainModuleNumber == 0 ? DllSelection.CommonDll : DllSelection.ModuleDll;

        /// <summary>
        /// The setter drops the value, so the message never gets a parent.
        /// </summary>
        IMessage IMessage.Parent { get { return null; } set { } }

        /// <summary>
        /// A new empty array on each call.
        /// </summary>
        IReadOnlyList<IMessage> IMessage.Children => new IMessage[0];

        IMessageDataTag IMessage.Tag => null;

        /// <summary>
        /// Stored here only; the dialog may set and read it.
        /// </summary>
        DialogResultCode IMessage.DefaultButton { get; set; }

        IComMessage IMessage.ComMessage => null;

        string IMessage.GetHelpFile() => string.Empty;

        string IMessage.GetMessageText() => MessageText;

        string IMessage.GetTitle() => string.Empty;

        string IMessage.GetCategory() => string.Empty;

        /// <summary>
        /// The UI identifies the message by its message number.
        /// </summary>
        int IMessageUiInformation.InternalId => MessageNumber;

        /// <summary>
        /// No link positions: the text is shown without links.
        /// </summary>
        LinkTextPosition[] IMessageUiInformation.LinkPositions => new LinkTextPosition[0];

        #endregion
    }
}
