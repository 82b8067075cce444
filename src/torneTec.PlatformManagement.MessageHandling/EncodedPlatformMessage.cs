/*
 * Holds one decoded platform message as settable properties, plus the messages nested under it;
 * ParameterList starts as an empty list, and children reach Children only through AddChild.
 */
using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// A platform message as an adaptor decodes it from its platform, with its nested messages.
    /// </summary>
    public class EncodedPlatformMessage : IPlatformMessage
    {
        private readonly List<IPlatformMessage> children = new List<IPlatformMessage>();

        public IMessagePlatformInfo PlatformInfo { get; set; }

        public MessageErrorClass ErrorClass { get; set; }

        public MessageDisplayMode DisplayMode { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int MessageId { get; set; }

        public string MessageText { get; set; }

        public IList<object> ParameterList { get; set; } = new List<object>();

        public Guid Tag { get; set; }

        /// <summary>
        /// Returns the backing list itself, typed as an enumerable, so children added later appear
        /// in it, in the order of the AddChild calls.
        /// </summary>
        public IEnumerable<IPlatformMessage> Children => children;

        public void AddChild(IPlatformMessage child)
        {
            // Null and repeated children are kept as given.
            children.Add(child);
        }
    }
}
