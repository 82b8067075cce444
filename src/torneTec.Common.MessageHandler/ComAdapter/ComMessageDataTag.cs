using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// The COM class to store arbitrary data inside COM messages.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IComMessageDataTag))]
    public sealed class ComMessageDataTag : IComMessageDataTag, IMessageDataTag
    {
        /// <summary>
        /// Null until SetTag is called; the getters then report null data and Guid.Empty rather
        /// than throwing.
        /// </summary>
        private IMessageDataTag tag;

        /// <summary>
        /// Sets the dataTag with accepted data and identifier.
        /// </summary>
        /// <param name="data">Data of the messgae tag.</param>
        /// <param name="identifier">Identifier of the message tag.</param>
        public void SetTag(object data, Guid identifier)
        {
            // Each call replaces the whole tag, so data and identifier always change together.
            tag = new MessageDataTag<object>(data, identifier);
        }

        /// <summary>
        /// Gets the tag data.
        /// </summary>
        public object Data
        {
            get
            {
                if (tag == null)
                {
                    return null;
                }

                // Forwarding to the wrapped tag lets this object serve both as the COM interface
                // and as a managed IMessageDataTag.
                return tag.Data;
            }
        }

        /// <summary>
        /// Gets the tag identifier.
        /// </summary>
        public Guid Identifier
        {
            get
            {
                if (tag == null)
                {
                    return Guid.Empty;
                }

                return tag.Identifier;
            }
        }
    }
}
