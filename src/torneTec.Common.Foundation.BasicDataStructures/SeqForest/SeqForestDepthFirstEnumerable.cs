/*
 * Enumerates every path of a path forest lazily and depth first, turning each path into an entry
 * through createEntry as soon as it is reached. A stack holds, for each level, the path so far and
 * the enumerator of that path's children. The forest is asked for a path's children only when the
 * consumer advances past that path.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using LinkedList = torneTec.Common.Foundation.BasicDataStructures.Containers;

namespace torneTec.Common.Foundation.BasicDataStructures.SeqForest
{
    /// <summary>All paths of a path forest, depth first; each path as a linked list, its last node first.</summary>
    public static class SeqForestDepthFirstEnumerable
    {
        public static IEnumerable<E> Create<T, E>(ISeqForest<T> forest, Functor<LinkedList.LinkedList<T>, E> createEntry)
        {
            var stack = new Stack<KeyValuePair<LinkedList.LinkedList<T>, IEnumerator<T>>>();
            stack.Push(new KeyValuePair<LinkedList.LinkedList<T>, IEnumerator<T>>(null, forest.Children(new T[0]).GetEnumerator()));
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                if (!top.Value.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var path = LinkedListHelper.Prepend(top.Key, top.Value.Current);
                yield return createEntry(path);
                // With the root level counted, the stack holds at most 1000 entries, so paths of
                // up to 1000 nodes are yielded but the children of a 1000-node path are never
                // asked for.
                if (stack.Count < 1000)
                {
                    stack.Push(new KeyValuePair<LinkedList.LinkedList<T>, IEnumerator<T>>(path, forest.Children(LinkedListHelper.GetEnumerable(path)).GetEnumerator()));
                }
            }
        }
    }
}
