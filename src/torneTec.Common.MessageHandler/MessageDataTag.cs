using System;
using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// Implements the dotnet interface member of <see cref="IMessageDataTag"/>. If you need to access value members, use <see cref="MessageDataTag{TData}"/> instead.
    /// </summary>
    /// <seealso cref="torneTec.Common.MessageHandler.IMessageDataTag"/>
    /// <seealso cref="torneTec.Common.MessageHandler.MessageDataTag{TData}"/>
    public sealed class MessageDataTag<TData> : IMessageDataTag
    {
        /// <summary>
        /// TData is stored as given; for a value type Data boxes it on each read, so use TagData to
        /// avoid the box.
        /// </summary>
        private readonly TData data;
        private readonly Guid identifier;

        /// <summary>
        /// Creates a message data tag object and empty identifier.
        /// </summary>
        /// <param name="data">Sets the data for the message data tag.</param>
        public MessageDataTag(TData data)
            : this(data, Guid.Empty) { }

        /// <summary>
        /// Creates a message data tag object.
        /// </summary>
        /// <param name="data">Sets the data for the message data tag.</param>
        /// <param name="identifier">Sets the identifier for the message data tag.</param>
        public MessageDataTag(TData data, Guid identifier)
        {
            this.data = data;
            // Guid.Empty is the value the one-argument constructor passes, so an empty identifier
            // means no identifier was supplied.
            this.identifier = identifier;
        }

        /// <summary>
        /// Gets the tag data.
        /// </summary>
        public object Data
        {
            get { return data; }
        }

        /// <summary>
        /// Gets the tag identifier.
        /// </summary>
        public Guid Identifier
        {
            get { return identifier; }
        }

        /// <summary>
        /// Gets the tag data.
        /// </summary>
        public TData TagData
        {
            // Same stored value as Data, typed as TData so callers need no cast.
            get { return data; }
        }
    }
}
