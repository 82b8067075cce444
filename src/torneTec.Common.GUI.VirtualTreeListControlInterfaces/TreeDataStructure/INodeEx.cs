namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    /// <summary>
    /// A node of the tree engine, as <see cref="TreeInfo.NodeInfo{T}"/> reads it.
    /// </summary>
    internal interface INodeEx<T>
    {
        T Item { get; }

        /// <summary>
        /// The loaded children in their shown order; null while a lazy node is not loaded.
        /// </summary>
        INodeEx<T>[] Children { get; }

        /// <summary>
        /// False for a node that the model hides or that fails the filter with all its children.
        /// </summary>
        bool IsVisible { get; }

        bool IsExpanded { get; }

        bool IsChecked { get; }

        /// <summary>
        /// True for the tree's root only, which stays expanded and has a row only when the meta
        /// model shows it.
        /// </summary>
        bool IsInternal { get; }

        /// <summary>
        /// The rows of the node itself: 1 when it shows a row, else 0.
        /// </summary>
        uint CountWithoutChildNodes { get; }

        /// <summary>
        /// The rows of the node and of its expanded, visible descendants.
        /// </summary>
        uint VisibleNodesCount { get; }
    }
}
