/*
 * Wraps an IMessage so it can be shown as a Yes/No question. Every member is forwarded to the
 * wrapped message except three. DialogInfo is always YesNo, DefaultButton is always No, and
 * Children is always empty. The setters of DefaultButton and Parent discard their value.
 * InternalId and LinkPositions cast the wrapped message to IMessageUiInformation, so those two
 * getters throw for a message that does not implement it.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal class DialogMessageProxy : IMessage, IMessageUiInformation
    {
        private readonly IMessage message;

        internal DialogMessageProxy(IMessage message)
        {
            this.message = message;
        }

        /// <summary>
        /// Each read returns a new empty array, so the wrapped message's children are never shown.
        /// </summary>
        public IReadOnlyList<IMessage> Children => new DialogMessageProxy[0];

        public IComMessage ComMessage => message.ComMessage;

        public DialogResultCode DefaultButton { get => DialogResultCode.No; set { } }

        public DialogFormat DialogInfo => DialogFormat.YesNo;

        public DllSelection DllSelection => message.DllSelection;

        public int MainModuleNumber => message.MainModuleNumber;

        public int MessageCode => message.MessageCode;

        public string ModuleName => message.ModuleName;

        public IMessage Parent { get => message.Parent; set { } }

        public int ProcessId => message.ProcessId;

        public string ProductName => message.ProductName;

        public Severity Severity => message.Severity;

        public int SubModuleNumber => message.SubModuleNumber;

        public IMessageDataTag Tag => message.Tag;

        public int ThreadId => message.ThreadId;

        public DateTime TimeStamp => message.TimeStamp;

        public string GetHelpFile() => message.GetHelpFile();

        public string GetMessageText() => message.GetMessageText();

        public string GetTitle() => message.GetTitle();

        public string GetCategory() => message.GetCategory();

        public int InternalId => ((IMessageUiInformation)message).InternalId;

        public LinkTextPosition[] LinkPositions => ((IMessageUiInformation)message).LinkPositions;
    }
}
