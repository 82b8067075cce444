/*
 * Carries node accessors like InnerPath and converts to one only by an explicit cast.
 */
using System.Linq;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    internal struct LeftOuterPath<T>
    {
        public readonly NodeAccessor<T>[] NodeAccessors;

        public LeftOuterPath(NodeAccessor<T>[] nodeAccessors)
        {
            this.NodeAccessors = nodeAccessors;
        }

        public NodeAccessor<T> First => NodeAccessors.First();

        public static explicit operator InnerPath<T>(LeftOuterPath<T> path)
        {
            // Copies the accessors into a new array, so the two paths do not share array slots.
            return new InnerPath<T>((from n in path.NodeAccessors
                                     select n).ToArray());
        }
    }
}
