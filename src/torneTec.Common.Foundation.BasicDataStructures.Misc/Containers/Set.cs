/*
 * Keeps the members in a HashSet and raises a Changed event after each call that alters them;
 * while a transaction is open, the event is deferred through a ChangeDeferral. The same members
 * also answer as a function to bool (Apply) and as a relation between T and bool. On the forward
 * side that relation gives one bool per value, and on the backward side it lists the members only
 * for true. Calls that leave the members as they were raise nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// A hash set that is also its own characteristic function (Apply(t) is true for its members)
    /// and relation (GetRelatedBackward(true) gives the members), and raises Changed on change.
    /// </summary>
    public class Set<T> : IChangeSet<T>, ICollection<T>, IFunction<T, bool>, IDisposable
    {
        IEnumerable<T> IReadSet<T>.Set => this;

        private HashSet<T> m_Items;
        private EventWrapper<IReadSet<T>, ReadSetChangedEventArgs<T>> m_Changed;
        private readonly ChangeDeferral m_Deferral = new ChangeDeferral();

        public Set()
            : this((IEqualityComparer<T>)null)
        {
        }

        public Set(IEqualityComparer<T> comparer)
        {
            // A null comparer becomes the default one of T; the Set(IEnumerable) constructor
            // always uses that default.
            m_Items = new HashSet<T>(comparer ?? EqualityComparer<T>.Default);
        }

        public Set(IEnumerable<T> items)
            : this((IEqualityComparer<T>)null)
        {
            Add(items);
        }

        public event VoidFunctor<IReadSet<T>, ReadSetChangedEventArgs<T>> Changed
        {
            add { m_Changed.Event += value; }
            remove { m_Changed.Event -= value; }
        }

        public int Count => m_Items.Count;

        public bool IsReadOnly => false;

        public bool IsIn(T t)
        {
            return m_Items.Contains(t);
        }

        public bool Contains(T t)
        {
            return m_Items.Contains(t);
        }

        public bool Add(T t)
        {
            if (!m_Items.Add(t))
            {
                return false;
            }
            RaiseChanged();
            return true;
        }

        /// <summary>Adds all items; true when one of them was new.</summary>
        public bool Add(IEnumerable<T> items)
        {
            bool added = false;
            foreach (var t in items)
            {
                // The |= operator doesn't short-circuit, so every item is added even after a new
                // one was found, and the batch raises Changed at most once: holding {1}, Add([1,
                // 2, 2]) adds 2, returns true and raises one event.
                added |= m_Items.Add(t);
            }
            if (added)
            {
                RaiseChanged();
            }
            return added;
        }

        void ICollection<T>.Add(T t)
        {
            // ICollection<T>.Add returns void, so the bool from Add is dropped here.
            Add(t);
        }

        public bool Remove(T t)
        {
            if (!m_Items.Remove(t))
            {
                return false;
            }
            RaiseChanged();
            return true;
        }

        public void Clear()
        {
            // Clearing an empty set raises no event.
            if (m_Items.Count == 0)
            {
                return;
            }
            m_Items.Clear();
            RaiseChanged();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_Items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The HashSet enumerator is handed out as it is, so changing the set during
            // enumeration makes the next MoveNext throw InvalidOperationException.
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Apply(T t)
        {
            return m_Items.Contains(t);
        }

        public IEnumerable<T> PreSet => this;

        public IEnumerable<bool> PostSet => new[] { false, true };

        public Bool3 IsIn(T t, bool b)
        {
            // True when membership matches b: with t a member, IsIn(t, true) is true and IsIn(t,
            // false) is false.
            return new Bool3(IsIn(t) == b);
        }

        public IEnumerable<bool> GetRelatedForward(T t)
        {
            // One bool per value: the set's answer for t.
            return new[] { IsIn(t) };
        }

        public IEnumerable<T> GetRelatedBackward(bool b)
        {
            // Only the members are known; the complement can't be enumerated.
            return b ? new List<T>(m_Items) : null;
        }

        public void BeginTransaction(bool readOnly = false)
        {
            m_Deferral.Begin();
        }

        public void EndTransaction()
        {
            if (m_Deferral.End())
            {
                m_Changed.RaiseEvent(this, null);
            }
        }

        /// <summary>Raises Changed now, or at the end of the transaction that is open.</summary>
        protected void RaiseChanged()
        {
            if (m_Deferral.Changed())
            {
                m_Changed.RaiseEvent(this, null);
            }
        }

        public void Dispose()
        {
            m_Changed.Dispose();
        }
    }
}
