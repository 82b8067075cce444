/*
 * Holds at most one value behind a lock, and reports each change through a Changed event that a
 * transaction can defer. Each method that changes the value does so inside the lock, then calls
 * RaiseChanged outside it. RaiseChanged asks the shared ChangeDeferral whether to raise the event
 * now, and EndTransaction asks it whether to raise it at the close. The second class puts a hash
 * set together with read and write transaction calls, all handed to one SimpleTransaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// A set of at most one value (a single selection): adding a value replaces the one held.
    /// Changed is raised on change, or once at the end of a transaction.
    /// </summary>
    public class OneValueSet<T> : IChangeSet<T>
    {
        IEnumerable<T> IReadSet<T>.Set => this;

        /// <summary>
        /// Decides when two values count as the same for IsIn, Add and Remove; a null comparer
        /// given to the constructor becomes the default comparer of T.
        /// </summary>
        private readonly IEqualityComparer<T> m_Comparer;
        private readonly object m_Lock = new object();
        /// <summary>
        /// Tells an empty set apart from one holding default(T), which m_Value alone can't: holding
        /// 0 of int and being empty both leave m_Value at 0.
        /// </summary>
        private bool m_HasValue;
        private T m_Value;
        private readonly ChangeDeferral m_Deferral = new ChangeDeferral();
        private Misc.EventWrapper<IReadSet<T>, ReadSetChangedEventArgs<T>> m_Changed;

        public OneValueSet()
            : this(null)
        {
        }

        public OneValueSet(IEqualityComparer<T> comparer)
        {
            m_Comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public event VoidFunctor<IReadSet<T>, ReadSetChangedEventArgs<T>> Changed
        {
            add { m_Changed.Event += value; }
            remove { m_Changed.Event -= value; }
        }

        public int Count => m_HasValue ? 1 : 0;

        public bool IsIn(T t)
        {
            return m_HasValue && m_Comparer.Equals(m_Value, t);
        }

        /// <summary>Makes t the one value; false when it was held already.</summary>
        public bool Add(T t)
        {
            lock (m_Lock)
            {
                // Replacing counts as one change: holding 3, Add(5) leaves 5 with Count still 1
                // and raises Changed once, while Add(3) returns false and raises nothing.
                if (IsIn(t))
                {
                    return false;
                }
                m_Value = t;
                m_HasValue = true;
            }
            // Raised after the lock is left, so handlers run without holding it.
            RaiseChanged();
            return true;
        }

        public bool Remove(T t)
        {
            lock (m_Lock)
            {
                // Only the held value can be removed; any other value, or an empty set, gives
                // false and no event.
                if (!IsIn(t))
                {
                    return false;
                }
                m_Value = default(T);
                m_HasValue = false;
            }
            RaiseChanged();
            return true;
        }

        public void Clear()
        {
            lock (m_Lock)
            {
                if (!m_HasValue)
                {
                    return;
                }
                m_Value = default(T);
                m_HasValue = false;
            }
            RaiseChanged();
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

        private void RaiseChanged()
        {
            if (m_Deferral.Changed())
            {
                m_Changed.RaiseEvent(this, null);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // This body runs at the first MoveNext, not when GetEnumerator is called: the flag and
            // the value are read together under the lock, and the value is yielded after the lock
            // is released.
            bool has;
            T v;
            lock (m_Lock)
            {
                has = m_HasValue;
                v = m_Value;
            }
            if (has)
            {
                yield return v;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A set that is also a transaction handler, so that readers and writers of the set can keep
    /// each other out (ReadTransactionScope, WriteTransactionScope).
    /// </summary>
    public class TransactionedSet<T> : Set<T>, ITransaction
    {
        private readonly SimpleTransaction m_Transaction = new SimpleTransaction();

        /// <summary>
        /// All four calls go to the one SimpleTransaction, so every scope on this set shares its
        /// state.
        /// </summary>
        public ITransactionInstance BeginReadTransaction() => m_Transaction.BeginReadTransaction();

        public void EndReadTransaction(ITransactionInstance transaction) => m_Transaction.EndReadTransaction(transaction);

        public ITransactionInstance BeginWriteTransaction() => m_Transaction.BeginWriteTransaction();

        public void EndWriteTransaction(ITransactionInstance transaction) => m_Transaction.EndWriteTransaction(transaction);
    }
}
