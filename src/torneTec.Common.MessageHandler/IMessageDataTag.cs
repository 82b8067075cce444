using System;
using System.Runtime.InteropServices;
using torneTec.Common.MessageHandler.ComAdapter;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// The generic interface to store arbitrary data inside messages.
    /// </summary>
    /// <seealso cref="torneTec.Common.MessageHandler.MessageDataTag{TData}"/>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageDataTag
    {
        /// <summary>
        /// Gets the tag data.
        /// </summary>
        object Data { get; }

        /// <summary>
        /// Gets the tag identifier.
        /// </summary>
        Guid Identifier { get; }
    }
}
