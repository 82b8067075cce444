using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Enumerable
{
    /// <summary>A typeless enumerable seen as one of R (each element cast).</summary>
    public static class WrapTypelessEnumerable<R>
    {
        public static IEnumerable<R> Create(IEnumerable e)
        {
            return e == null ? null : e.Cast<R>();
        }
    }

    /// <summary>The elements of an enumerable mapped by a functor.</summary>
    public class FunctorApplyEnumerable<A, B> : IEnumerable<B>
    {
        readonly Functor<A, B> m_Functor;
        readonly IEnumerable<A> m_Base;

        public FunctorApplyEnumerable(Functor<A, B> functor, IEnumerable<A> e)
        {
            m_Functor = functor;
            m_Base = e;
        }

        public IEnumerator<B> GetEnumerator()
        {
            foreach (A a in m_Base)
            {
                yield return m_Functor(a);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class EnumerableHelper
    {
        /// <summary>
        /// Follows a path (top node first) down a forest: each element is matched against the
        /// children of the node found for the one before (the top nodes first); false when an
        /// element has no match.
        /// </summary>
        public static bool TryFindPathInForest<T, R>(IEnumerable<T> path, IForest<R> forest, Functor<T, R, bool> matches, out R endNode)
        {
            endNode = default(R);
            IEnumerable<R> candidates = forest.TopNodes;
            bool any = false;
            foreach (T t in path)
            {
                bool found = false;
                foreach (R r in candidates)
                {
                    if (matches(t, r))
                    {
                        endNode = r;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    endNode = default(R);
                    return false;
                }
                any = true;
                candidates = forest.Children(endNode);
            }
            return any;
        }
    }
}
