/*
 * Represents one submitted message and captures at construction its module numbers, severity,
 * time, product, thread and process, along with the parameters minus any null entries. The text is
 * built lazily on first demand, either from the catalog entry for the module numbers and code or
 * from a fallback that lists the parameters, and the offsets of link parameters in that text are
 * recorded at the same time. Parent and child links are kept on both sides under the core's
 * SyncRoot, and the core is told of every real parent change. The explicit IComMessage members map
 * the same data onto COM-facing types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using torneTec.Common.MessageHandler.ComAdapter;
using torneTec.Common.MessageHandler.Utilities;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// A submitted message. Its text, title, category and help file come from the message catalog of
    /// its module; the parameters fill the placeholders %1, %2, ... of the text.
    /// </summary>
    internal sealed class Message : IMessage, IComMessage, IMessageUiInformation
    {
        /// <summary>
        /// Shared by all instances; Interlocked.Increment gives each message a distinct id that
        /// increases in order of construction, even across threads, and CompareTimeStamps uses it
        /// to order messages with equal time stamps.
        /// </summary>
        private static int lastId;

        private readonly MessageHandlerCore core;
        private readonly List<IParameterListItem> parameters;
        private readonly List<IMessage> children = new List<IMessage>();
        private IMessage parent;
        /// <summary>
        /// messageText and linkPositions are filled together by GetMessageText and stay null until
        /// its first call.
        /// </summary>
        private string messageText;
        private LinkTextPosition[] linkPositions;

        internal Message(MessageHandlerCore core, int mainModuleNumber, int subModuleNumber, string moduleName, int messageCode,
            Severity severity, DialogFormat dialogFormat, IEnumerable<IParameterListItem> parameters, IMessageDataTag tag)
        {
            this.core = core;
            InternalId = Interlocked.Increment(ref lastId);
            MainModuleNumber = mainModuleNumber;
            SubModuleNumber = subModuleNumber;
            ModuleName = moduleName ?? string.Empty;
            MessageCode = messageCode;
            Severity = severity;
            DialogInfo = dialogFormat;
            // Module number 0 selects CommonDll; any other number selects ModuleDll.
            DllSelection = mainModuleNumber == 0 ? DllSelection.CommonDll : DllSelection.ModuleDll;
            TimeStamp = DateTime.Now;
            ProductName = core.ProductInfo.ProductName;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
            ProcessId = Process.GetCurrentProcess().Id;
            // Null entries are dropped here, so %n placeholders count only the parameters that are
            // not null.
            this.parameters = parameters == null ? new List<IParameterListItem>() : parameters.Where(p => p != null).ToList();
            Tag = tag;
        }

        public int InternalId { get; }

        public int MainModuleNumber { get; }

        public int SubModuleNumber { get; }

        public int MessageCode { get; }

        public string ModuleName { get; }

        public Severity Severity { get; }

        public DialogFormat DialogInfo { get; }

        public DllSelection DllSelection { get; }

        public DateTime TimeStamp { get; }

        public string ProductName { get; }

        public int ThreadId { get; }

        public int ProcessId { get; }

        public IMessageDataTag Tag { get; }

        public DialogResultCode DefaultButton { get; set; }

        internal IReadOnlyList<IParameterListItem> Parameters => parameters;

        public IMessage Parent
        {
            get { return parent; }
            set
            {
                IMessage oldParent;
                // The lock covers both children lists and the field; the core is notified only
                // after the lock is released, and not at all when the parent is unchanged.
                lock (core.SyncRoot)
                {
                    oldParent = parent;
                    if (oldParent == value)
                    {
                        return;
                    }
                    (oldParent as Message)?.children.Remove(this);
                    parent = value;
                    (value as Message)?.children.Add(this);
                }
                core.OnParentMessageChanged(this, oldParent);
            }
        }

        public IReadOnlyList<IMessage> Children
        {
            get
            {
                lock (core.SyncRoot)
                {
                    // Returns a copy, so callers can enumerate it while other threads change the
                    // parent links.
                    return children.ToArray();
                }
            }
        }

        public IComMessage ComMessage => this;

        public LinkTextPosition[] LinkPositions
        {
            get
            {
                // Called only for its side effect, which fills linkPositions on first use.
                GetMessageText();
                return linkPositions;
            }
        }

        /// <summary>
        /// Looked up again on every use; the title, category and help file are read from it each
        /// time, while the text is cached.
        /// </summary>
        private MessageCatalogEntry Entry => core.Catalog.Find(MainModuleNumber, SubModuleNumber, MessageCode);

        public string GetMessageText()
        {
            if (messageText == null)
            {
                var positions = new List<LinkTextPosition>();
                var entry = Entry;
                messageText = entry != null ? Format(entry.Text, positions) : FormatMissing(positions);
                linkPositions = positions.ToArray();
            }
            return messageText;
        }

        public string GetTitle() => Entry?.Title ?? string.Empty;

        public string GetCategory() => Entry?.Category ?? string.Empty;

        public string GetHelpFile() => Entry?.HelpFile ?? string.Empty;

        private static string ToText(IParameterListItem parameter)
        {
            return Convert.ToString(parameter.Value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private void Append(StringBuilder text, IParameterListItem parameter, List<LinkTextPosition> positions)
        {
            string value = ToText(parameter);
            if (parameter.ParameterType == ParameterType.Link)
            {
                // The link records its offset in the text built so far, so it matches the final
                // text; for example, "Open %1" with link parameter "a.txt" gives start 5 and
                // length 5.
                positions.Add(new LinkTextPosition(text.Length, value.Length, parameter.LinkInfo));
            }
            text.Append(value);
        }

        /// <summary>
        /// Replaces %1 ... %n by the parameters; a placeholder without a parameter stays as it is.
        /// </summary>
        private string Format(string template, List<LinkTextPosition> positions)
        {
            var text = new StringBuilder();
            for (int i = 0; i < template.Length; i++)
            {
                if (template[i] == '%' && i + 1 < template.Length && char.IsDigit(template[i + 1]))
                {
                    // Takes every consecutive digit, so %12 means parameter 12 rather than
                    // parameter 1 followed by "2"; with three parameters, "%12" and "%0" stay in
                    // the text unchanged.
                    int end = i + 1;
                    while (end < template.Length && char.IsDigit(template[end]))
                    {
                        end++;
                    }
                    int index = int.Parse(template.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture) - 1;
                    if (index >= 0 && index < parameters.Count)
                    {
                        Append(text, parameters[index], positions);
                        // Moves i to the last digit, so the loop's increment lands on the first
                        // character after the placeholder.
                        i = end - 1;
                        continue;
                    }
                }
                text.Append(template[i]);
            }
            return text.ToString();
        }

        /// <summary>
        /// Used when the catalog has no entry; link parameters still get positions, now within this
        /// fallback text.
        /// </summary>
        private string FormatMissing(List<LinkTextPosition> positions)
        {
            var text = new StringBuilder(string.Format(CultureInfo.InvariantCulture,
                "No message text found for module {0} ({1}/{2}), message code {3}.", ModuleName, MainModuleNumber, SubModuleNumber, MessageCode));
            for (int i = 0; i < parameters.Count; i++)
            {
                text.Append(i == 0 ? " Parameters: " : ", ");
                Append(text, parameters[i], positions);
            }
            return text.ToString();
        }

        #region IComMessage

        IComMessage IComMessage.Parent
        {
            // Converts through ComMessage and RawMessage, so the setter goes through Parent with
            // its locking and notification.
            get { return parent?.ComMessage; }
            set { Parent = value?.RawMessage; }
        }

        /// <summary>
        /// Built from a Children snapshot, so each call returns a new array.
        /// </summary>
        IEnumerable IComMessage.Children => Children.Select(c => c.ComMessage).ToArray();

        int IComMessage.ChildMessageCount => Children.Count;

        IMessage IComMessage.RawMessage => this;

        #endregion
    }
}
