using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.Extensions;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// The state all message handlers of a process share: the submitted messages, the catalog, the
    /// product settings and log, the display service and the events.
    /// </summary>
    internal sealed class MessageHandlerCore
    {
        /// <summary>
        /// The oldest top-level messages are dropped beyond this count.
        /// </summary>
        internal const int MaximalKeptMessageCount = 10000;

        private readonly List<IMessage> messages = new List<IMessage>();

        internal MessageHandlerCore(string productName)
        {
            ProductInfo = new ProductInformation(productName);
        }

        internal object SyncRoot { get; } = new object();

        internal MessageCatalog Catalog { get; } = new MessageCatalog();

        internal ProductInformation ProductInfo { get; }

        internal IMessageDisplayService DisplayService { get; set; }

        internal event Action<IReadOnlyList<IMessage>> MessagesSubmitted;

        internal event ParentMessageChangedHandler ParentMessageChanged;

        /// <summary>
        /// The submitted top-level messages, oldest first.
        /// </summary>
        internal IReadOnlyList<IMessage> Messages
        {
            get
            {
                lock (SyncRoot)
                {
                    return messages.ToArray();
                }
            }
        }

        internal void OnParentMessageChanged(IMessage message, IMessage oldParent)
        {
            ParentMessageChanged?.Invoke(message, oldParent);
        }

        /// <summary>
        /// Keeps the message (a child under its parent, else as a top-level message), logs it and the
        /// children it came with and raises MessagesSubmitted with all of them.
        /// </summary>
        internal void Submit(Message message, IMessage parent)
        {
            lock (SyncRoot)
            {
                if (parent == null)
                {
                    messages.Add(message);
                    if (messages.Count > MaximalKeptMessageCount)
                    {
                        messages.RemoveRange(0, messages.Count - MaximalKeptMessageCount);
                    }
                }
            }
            if (parent != null)
            {
                message.Parent = parent;
            }
            var submitted = new List<IMessage>();
            Collect(message, submitted);
            foreach (var item in submitted)
            {
                ProductInfo.WriteMessage(item);
            }
            MessagesSubmitted?.Invoke(submitted);
        }

        /// <summary>
        /// The message and the children it was submitted with, parents first.
        /// </summary>
        private static void Collect(IMessage message, List<IMessage> messages)
        {
            messages.Add(message);
            foreach (var child in message.Children)
            {
                Collect(child, messages);
            }
        }

        internal void Clear()
        {
            lock (SyncRoot)
            {
                messages.Clear();
            }
            DisplayService = null;
        }
    }
}
