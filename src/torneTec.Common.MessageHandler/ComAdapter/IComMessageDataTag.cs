using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// The COM interface to store arbitrary data inside COM messages.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComMessageDataTag
    {
        /// <summary>
        /// Sets the tag data and identifier.
        /// </summary>
        /// <param name="data">The message data tag.</param>
        /// <param name="identifier">The identifier.</param>
        void SetTag(object data, Guid identifier);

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
