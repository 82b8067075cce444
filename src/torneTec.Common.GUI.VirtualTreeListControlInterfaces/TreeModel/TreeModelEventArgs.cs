using System.Collections.Generic;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeModel
{
    /// <summary>
    /// Used for the event raised by the model when the tree nodes change
    /// </summary>
    public class TreeModelEventArgs<T>
    {
        private readonly IEnumerable<T> parentPath;
        private readonly T node;

        /// <summary>
        /// Constructor
        /// </summary>
        public TreeModelEventArgs(IEnumerable<T> parentPath, T node)
        {
            // Both values are stored as given; neither is checked for null.
            this.parentPath = parentPath;
            this.node = node;
        }

        /// <summary>
        /// The node added
        /// </summary>
        public T Node
        {
            get { return node; }
        }

        /// <summary>
        /// The parent path of the node added
        /// </summary>
        public IEnumerable<T> ParentPath
        {
            get { return parentPath; }
        }
    }
}
