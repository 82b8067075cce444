using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Enumerable
{
    public class EmptyEnumerable<T> : IEnumerable<T>
    {
        public static EmptyEnumerable<T> Create()
        {
            return new EmptyEnumerable<T>();
        }

        public IEnumerator<T> GetEnumerator()
        {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class OneValueEnumerable<T> : IEnumerable<T>
    {
        private readonly T m_Value;

        public OneValueEnumerable(T value)
        {
            m_Value = value;
        }

        public IEnumerator<T> GetEnumerator()
        {
            yield return m_Value;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class CompareEnumerables
    {
        /// <summary>True when both have the same length and equal items in order; unknown when one is null.</summary>
        public static Bool3 AreEqual<T>(IEnumerable<T> e1, IEnumerable<T> e2, Functor<T, T, bool> equals)
        {
            if (e1 == null || e2 == null) return Bool3.Unknown;
            using (var i1 = e1.GetEnumerator())
            using (var i2 = e2.GetEnumerator())
            {
                while (true)
                {
                    bool m1 = i1.MoveNext();
                    bool m2 = i2.MoveNext();
                    if (m1 != m2) return Bool3.False;
                    if (!m1) return Bool3.True;
                    if (!equals(i1.Current, i2.Current)) return Bool3.False;
                }
            }
        }

        /// <summary>The item at the index, or the default when the sequence is shorter.</summary>
        public static T AccessIndex<T>(this IEnumerable<T> eN, int index, T defaultValue)
        {
            if (eN == null || index < 0) return defaultValue;
            foreach (var t in eN)
            {
                if (index-- == 0) return t;
            }
            return defaultValue;
        }

        public static T AccessIndex<T>(this IEnumerable<T> eN, int index)
        {
            return AccessIndex(eN, index, default(T));
        }

        /// <summary>The items, each mapped by the functor to the object whose text is shown, joined by the separator.</summary>
        public static string ToString(IEnumerable eN, Functor<object, object> mapper, string separator)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var o in eN)
            {
                if (sb.Length > 0) sb.Append(separator);
                sb.Append(mapper == null ? o : mapper(o));
            }
            return sb.ToString();
        }

        /// <summary>The function applied to each item, read lazily.</summary>
        public static IEnumerable<R> Map<T, R>(IEnumerable<T> eN, Functor<T, R> f)
        {
            foreach (var t in eN)
            {
                yield return f(t);
            }
        }

        /// <summary>True when the sequence has count items or more; reads no more than count items.</summary>
        public static bool HasAtLeastCountValues<T>(this IEnumerable<T> eN, int count)
        {
            if (count <= 0) return true;
            foreach (var t in eN)
            {
                if (--count == 0) return true;
            }
            return false;
        }

        /// <summary>True when the sequence has count items or fewer; reads no more than count + 1 items.</summary>
        public static bool HasAtMostCountValues<T>(this IEnumerable<T> eN, int count)
        {
            return !HasAtLeastCountValues(eN, count + 1);
        }

        /// <summary>The items for which the filter is true, read lazily.</summary>
        public static IEnumerable<T> Filter<T>(this IEnumerable<T> eN, Functor<T, bool> filter)
        {
            foreach (var t in eN)
            {
                if (filter(t)) yield return t;
            }
        }
    }

    /// <summary>The items of a sequence for which the filter is true, read lazily.</summary>
    public class FilterEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<T> m_Enumerable;
        private readonly Functor<T, bool> m_Filter;

        public FilterEnumerable(IEnumerable<T> enumerable, Functor<T, bool> filter)
        {
            m_Enumerable = enumerable;
            m_Filter = filter;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_Enumerable.Filter(m_Filter).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The nodes of a forest from the start nodes on, level by level, read lazily.</summary>
    public static class ForestBreadthFirstEnumerable
    {
        public static IEnumerable<T> Create<T>(IForest<T> forest, IEnumerable<T> startNodes)
        {
            var queue = new Queue<T>(startNodes);
            while (queue.Count > 0)
            {
                T node = queue.Dequeue();
                yield return node;
                foreach (var child in forest.Children(node) ?? new T[0])
                {
                    queue.Enqueue(child);
                }
            }
        }
    }

    /// <summary>The enumerables one after the other.</summary>
    public class JoinEnumerables<T> : IEnumerable<T>
    {
        private readonly IEnumerable<IEnumerable<T>> m_Enumerables;

        public JoinEnumerables(IEnumerable<IEnumerable<T>> enumerables)
        {
            m_Enumerables = enumerables;
        }

        public static JoinEnumerables<T> Create(IEnumerable<IEnumerable<T>> enumerables)
        {
            return new JoinEnumerables<T>(enumerables);
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var eN in m_Enumerables)
            {
                foreach (var t in eN)
                {
                    yield return t;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
