/*
 * Walks a forest depth first from given start nodes, or from its top nodes when none are given,
 * and uses an equality comparer to skip nodes already yielded; it also offers a forest as a
 * levelled forest by decorating it.
 */
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>The nodes reachable from start nodes (the start nodes too), depth first, each once.</summary>
    public class ForestDepthFirstEnumerable<T> : IEnumerable<T>
    {
        readonly IForest<T> m_Forest;
        readonly IEnumerable<T> m_Start;
        readonly IEqualityComparer<T> m_Comparer;

        public ForestDepthFirstEnumerable(IForest<T> forest, IEnumerable<T> start, IEqualityComparer<T> comparer)
        {
            m_Forest = forest;
            m_Start = start;
            // With no comparer, the type's default equality is used, so the seen set below matches
            // nodes by Equals and GetHashCode of T.
            m_Comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public IEnumerator<T> GetEnumerator()
        {
            var seen = new HashSet<T>(m_Comparer);
            var stack = new Stack<IEnumerator<T>>();
            // A stack of enumerators replaces recursion, so deep forests don't grow the call
            // stack; the top enumerator holds the current node's remaining siblings.
            stack.Push((m_Start ?? m_Forest.TopNodes).GetEnumerator());
            while (stack.Count > 0)
            {
                var e = stack.Peek();
                if (!e.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                T t = e.Current;
                // A node seen before is skipped with its children. Example: A has children B and
                // C, and B has child C; the order is A, B, C, and C's second appearance is
                // dropped.
                if (!seen.Add(t))
                {
                    continue;
                }
                yield return t;
                // Children are pushed after the yield, so a node comes before its descendants. The
                // set and stack are built anew on each GetEnumerator, so each enumeration starts
                // fresh.
                stack.Push(m_Forest.Children(t).GetEnumerator());
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A forest seen as a levelled forest (a node's level is its depth).</summary>
    public class ForestLevelledForest<T> : DecoratorForest<T>, ILevelledForest<T>
    {
        public ForestLevelledForest(IForest<T> forest) : base(forest)
        {
        }
    }
}
