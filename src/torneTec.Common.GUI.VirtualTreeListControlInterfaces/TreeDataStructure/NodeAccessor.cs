using System.Diagnostics;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    /// <summary>
    /// One step of a path: the node, its parent and its index among the parent's children.
    /// </summary>
    [DebuggerDisplay("Node = {Node.Item}, Index = {Index}")]
    internal struct NodeAccessor<T>
    {
        public readonly Node<T> Node;
        public readonly Node<T> ParentNode;
        public readonly int Index;

        public NodeAccessor(Node<T> node, Node<T> parentNode, int index)
        {
            Node = node;
            ParentNode = parentNode;
            Index = index;
        }
    }
}
