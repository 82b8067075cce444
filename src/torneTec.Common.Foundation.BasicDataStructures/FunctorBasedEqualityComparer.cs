/*
 * Lets an equality functor and a hash functor act as an IEqualityComparer, so hash sets and
 * dictionaries can match objects by them.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures
{
    /// <summary>An equality comparer made of an equality functor and a hash functor.</summary>
    public class FunctorBasedEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Functor<T, T, bool> m_Equals;
        private readonly Functor<T, int> m_HashCode;

        /// <summary>
        /// The functors must agree: objects the equality functor calls equal need equal hashes, or
        /// hash sets will not find them.
        /// </summary>
        public FunctorBasedEqualityComparer(Functor<T, T, bool> equals, Functor<T, int> hashCode)
        {
            m_Equals = equals;
            m_HashCode = hashCode;
        }

        public bool Equals(T x, T y)
        {
            return m_Equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return m_HashCode(obj);
        }
    }
}
