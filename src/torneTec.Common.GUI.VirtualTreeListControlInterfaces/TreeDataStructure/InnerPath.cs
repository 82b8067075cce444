/*
 * Holds an array of node accessors that trace one route through the tree, and turns that route
 * into a zero-based row index. The index is the sum of the visible rows that come before each
 * step.
 */
using System.Diagnostics;
using System.Linq;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    //===========================
    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DebuggerDisplay("Path = {First}")]
    internal struct InnerPath<T>
    {
        public readonly NodeAccessor<T>[] NodeAccessors;

        public InnerPath(NodeAccessor<T>[] nodeAccessors)
        {
            this.NodeAccessors = nodeAccessors;
        }

        public NodeAccessor<T> First => NodeAccessors.First();

        /// <summary>
        /// For each accessor, sums VisibleNodesCount of the siblings before its Index and adds one
        /// if its node counts. Example: Index 2, earlier siblings 3 and 1, node counted gives
        /// 3+1+1-1 = 4. A zero sum wraps to uint.MaxValue.
        /// </summary>
        internal uint GetNodeIndex()
        {
            uint index = 0;
            foreach (var singleNode in this.NodeAccessors)
            {
                for (int i = 0; i < singleNode.Index; i++)
                {
                    index += singleNode.ParentNode.Children[i].VisibleNodesCount;
                }
                if (singleNode.Node.CountWithoutChildNodes > 0)
                    index += 1;
            }
            return index -= 1;
        }
    }
}
