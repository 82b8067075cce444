using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// IComParameterList interface.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IComParameterList
    {
        /// <summary>
        /// Gets the internal representation of Parameter List - only the message handler needs to know this internal structure.
        /// </summary>
        [ComVisible(false)]
        IReadOnlyList<IParameterListItem> ParameterList { get; }

        /// <summary>
        /// Adds a parameter.
        /// </summary>
        /// <param name="value">Value to be added.</param>
        void AddParameter(object value);

        /// <summary>
        /// Adds a link parameter.
        /// </summary>
        /// <param name="value">Value to the added item.</param>
        /// <param name="linkInfo">Link info of the added item.</param>
        void AddLinkParameter(object value, string linkInfo);
    }
}
