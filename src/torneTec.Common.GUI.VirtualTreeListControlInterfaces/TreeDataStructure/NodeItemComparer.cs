using System.Collections.Generic;
namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    //----------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="C"></typeparam>
    internal struct NodeItemComparer<T, C> : IComparer<Node<T>> where C : IComparer<T>
    {
        /// <summary>
        /// Stored as the generic type C, so a struct comparer is called directly, without boxing.
        /// </summary>
        private readonly C itemComparer;

        //-----------------------------------------
        // constructor of class NodeItemComparer

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeItemComparer{T, C}"/> struct.
        /// </summary>
        /// <param name="itemComparer">The item comparer.</param>
        public NodeItemComparer(C itemComparer)
        {
            this.itemComparer = itemComparer;
        }

        //-------------------------------
        // method Compare of NodeItemComparer

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="nodeX">The first object to compare.</param>
        /// <param name="nodeY">The second object to compare.</param>
        /// <returns>
        /// Less than zero if <paramref name="nodeX"/> is less than <paramref name="nodeY"/>.
        /// Zero if <paramref name="nodeX"/> equals <paramref name="nodeY"/>.
        /// Greater than zero if <paramref name="nodeX"/> is greater than <paramref name="nodeY"/>.
        /// </returns>
        public int Compare(Node<T> nodeX, Node<T> nodeY)
        {
            // Compares only the items; a null node throws a NullReferenceException.
            return itemComparer.Compare(nodeX.Item, nodeY.Item);
        }
    }
}
