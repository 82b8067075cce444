using System.Diagnostics;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    /// <summary>
    /// A node of <see cref="Tree{T}"/>. It keeps its row count, so a row is found by its index
    /// without walking the rows before it.
    /// </summary>
    [DebuggerDisplay("Item = {Item}")]
    internal sealed class Node<T> : INodeEx<T>
    {
        internal Node(T item, Node<T> parent, int originalIndex, bool isInternal)
        {
            Item = item;
            Parent = parent;
            OriginalIndex = originalIndex;
            IsInternal = isInternal;
        }

        public T Item { get; }

        public Node<T> Parent { get; }

        /// <summary>
        /// The position among the siblings in the model's order, which an unsorted tree shows.
        /// </summary>
        public int OriginalIndex { get; }

        public Node<T>[] Children { get; set; }

        INodeEx<T>[] INodeEx<T>.Children => Children;

        public bool IsVisible { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsChecked { get; set; }

        public bool IsInternal { get; }

        public uint CountWithoutChildNodes => IsVisible ? 1u : 0u;

        public uint VisibleNodesCount { get; private set; }

        /// <summary>
        /// Computes the row count from the children's counts, which stay valid.
        /// </summary>
        internal void Recount()
        {
            uint count = 0;
            if (IsVisible || IsInternal)
            {
                count = CountWithoutChildNodes;
                if (IsExpanded && Children != null)
                {
                    foreach (var child in Children)
                    {
                        count += child.VisibleNodesCount;
                    }
                }
            }
            VisibleNodesCount = count;
        }

        /// <summary>
        /// Recounts the loaded subtree bottom-up, after a change below this node.
        /// </summary>
        internal void RecountSubtree()
        {
            if (Children != null)
            {
                foreach (var child in Children)
                {
                    child.RecountSubtree();
                }
            }
            Recount();
        }

        /// <summary>
        /// Recounts this node and its parents, after a change of this node alone.
        /// </summary>
        internal void RecountUp()
        {
            for (var node = this; node != null; node = node.Parent)
            {
                node.Recount();
            }
        }
    }
}
