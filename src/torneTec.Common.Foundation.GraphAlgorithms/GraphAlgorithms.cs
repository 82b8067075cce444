using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.GraphAlgorithms
{
    /// <summary>Collects the nodes a search accepts, up to MaxElements.</summary>
    public class CollectAllVisitor<R>
    {
        readonly List<R> elements = new List<R>();

        public int MaxElements { get; set; } = int.MaxValue;

        public IEnumerable<R> Elements { get { return elements; } }

        /// <summary>Adds r; false when the visitor is full and the search may stop.</summary>
        public bool Visit(R r)
        {
            if (elements.Count < MaxElements)
            {
                elements.Add(r);
            }
            return elements.Count < MaxElements;
        }

        public bool IsFull { get { return elements.Count >= MaxElements; } }
    }

    /// <summary>Depth-first searches in forests.</summary>
    public static class FindNodes
    {
        /// <summary>
        /// Visits the start nodes (null: the top nodes) and their descendants depth first; nodes the
        /// accept functor accepts go to the visitor; only into nodes the restrict functor accepts
        /// (null: all) the search descends. Each node (by the comparer) is visited once, at most
        /// maxVisits nodes in all.
        /// </summary>
        public static void Find<R>(IForest<R> forest, IEnumerable<R> startNodes, CollectAllVisitor<R> visitor,
            Functor<R, bool> accept, Functor<R, bool> restrict, IEqualityComparer<R> comparer, long maxVisits)
        {
            var visited = new HashSet<R>(comparer ?? EqualityComparer<R>.Default);
            var stack = new Stack<IEnumerator<R>>();
            stack.Push((startNodes ?? forest.TopNodes).GetEnumerator());
            long visits = 0;
            while (stack.Count > 0 && visits < maxVisits && !visitor.IsFull)
            {
                IEnumerator<R> e = stack.Peek();
                if (!e.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                R r = e.Current;
                if (!visited.Add(r))
                {
                    continue;
                }
                visits++;
                if (accept == null || accept(r))
                {
                    visitor.Visit(r);
                }
                if (restrict == null || restrict(r))
                {
                    stack.Push(forest.Children(r).GetEnumerator());
                }
            }
        }

        /// <summary>The first node, depth first from the start nodes (null: the top nodes), that the predicate accepts.</summary>
        public static bool FindOne<R>(out R result, IForest<R> forest, IEnumerable<R> startNodes, Functor<R, bool> predicate)
        {
            var v = new CollectAllVisitor<R> { MaxElements = 1 };
            Find(forest, startNodes, v, predicate, null, null, long.MaxValue);
            foreach (R r in v.Elements)
            {
                result = r;
                return true;
            }
            result = default(R);
            return false;
        }
    }
}
