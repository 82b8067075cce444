using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Common.MessageHandler.Implementation;

namespace torneTec.Common.MessageHandler.ComAdapter
{
    /// <summary>
    /// ComMessageParameterList class is used in COM for passing parameter.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IComParameterList))]
    public class ComParameterList : IComParameterList
    {
        /// <summary>
        /// The list where the ParameterList items will be added to.
        /// </summary>
        private readonly List<ParameterListItem> items = new List<ParameterListItem>();

        /// <summary>
        /// Gets the internal representation of Parameter List - only the message handler needs to know this internal structure.
        /// </summary>
        [ComVisible(false)]
        public IReadOnlyList<IParameterListItem> ParameterList
        {
            // Exposes the backing list itself, not a copy; it is hidden from COM so native clients
            // can only append through the Add methods.
            get { return items; }
        }

        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        public void AddParameter(object value)
        {
            // Nulls are accepted and kept in order; the list is never deduplicated.
            items.Add(new ParameterListItem(value));
        }

        /// <summary>
        /// Adds the link parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="linkInfo">The link information.</param>
        public void AddLinkParameter(object value, string linkInfo)
        {
            // An empty or null linkInfo makes this item a plain parameter despite the method name.
            items.Add(new ParameterListItem(value, linkInfo));
        }
    }
}
