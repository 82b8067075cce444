/*
 * Maps transaction begin and end calls onto one recursive ReaderWriterLockSlim and hands out, for
 * each begin, an instance token that the matching end must return exactly once. The two scope
 * classes pair a begin in their constructor with the end in Dispose, for use in using blocks.
 */
using System;
using System.Threading;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Transaction
{
    /// <summary>
    /// A transaction handler over a reader/writer lock: read transactions run side by side, a
    /// write transaction waits for them and runs alone. A thread may nest transactions, and a
    /// thread in a write transaction may also read.
    /// </summary>
    public class SimpleTransaction : ITransaction
    {
        /// <summary>
        /// Lock ownership is per thread, so each end must run on the thread that began the
        /// transaction, and a thread holding only a read lock cannot begin a write transaction
        /// because the lock throws.
        /// </summary>
        private readonly ReaderWriterLockSlim m_Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public ITransactionInstance BeginReadTransaction()
        {
            m_Lock.EnterReadLock();
            return new Instance(this, false);
        }

        public void EndReadTransaction(ITransactionInstance transaction)
        {
            // The token is checked and marked ended before the lock is released, so a foreign,
            // mismatched or repeated token throws and leaves the lock count as it was.
            Close(transaction, false);
            m_Lock.ExitReadLock();
        }

        public ITransactionInstance BeginWriteTransaction()
        {
            m_Lock.EnterWriteLock();
            return new Instance(this, true);
        }

        public void EndWriteTransaction(ITransactionInstance transaction)
        {
            Close(transaction, true);
            m_Lock.ExitWriteLock();
        }

        private void Close(ITransactionInstance transaction, bool write)
        {
            var i = transaction as Instance;
            if (i == null || i.Owner != this || i.IsWriteTransaction != write)
            {
                throw new InvalidOperationException("The transaction was not begun here as a " + (write ? "write" : "read") + " transaction.");
            }
            // Exchange sets the flag and returns the previous value in one step, so when two ends
            // race on one token only one of them proceeds.
            if (Interlocked.Exchange(ref i.Ended, 1) != 0)
            {
                throw new InvalidOperationException("The transaction has already ended.");
            }
        }

        private sealed class Instance : ITransactionInstance
        {
            internal readonly SimpleTransaction Owner;
            internal int Ended;

            internal Instance(SimpleTransaction owner, bool write)
            {
                Owner = owner;
                IsWriteTransaction = write;
            }

            public bool IsWriteTransaction { get; }
        }
    }

    /// <summary>A read transaction from creation to Dispose.</summary>
    public sealed class ReadTransactionScope : IDisposable
    {
        private readonly ITransaction m_Transaction;
        private ITransactionInstance m_Instance;

        public ReadTransactionScope(ITransaction transaction)
        {
            m_Transaction = transaction;
            m_Instance = transaction.BeginReadTransaction();
        }

        public void Dispose()
        {
            // Clearing the field atomically makes any second Dispose do nothing instead of ending
            // the transaction again.
            var i = Interlocked.Exchange(ref m_Instance, null);
            if (i != null)
            {
                m_Transaction.EndReadTransaction(i);
            }
        }
    }

    /// <summary>A write transaction from creation to Dispose.</summary>
    public sealed class WriteTransactionScope : IDisposable
    {
        private readonly ITransaction m_Transaction;
        private ITransactionInstance m_Instance;

        public WriteTransactionScope(ITransaction transaction)
        {
            m_Transaction = transaction;
            m_Instance = transaction.BeginWriteTransaction();
        }

        public void Dispose()
        {
            var i = Interlocked.Exchange(ref m_Instance, null);
            if (i != null)
            {
                m_Transaction.EndWriteTransaction(i);
            }
        }
    }
}
