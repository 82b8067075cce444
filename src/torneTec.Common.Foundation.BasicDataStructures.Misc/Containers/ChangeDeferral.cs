using System;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// Counts the nested transactions of a set and holds its Changed event back until the outermost
    /// transaction ends, so that the event is raised once for all the changes made in it.
    /// </summary>
    internal sealed class ChangeDeferral
    {
        private readonly object m_Lock = new object();
        private int m_TransactionDepth;
        private bool m_ChangedInTransaction;

        public void Begin()
        {
            lock (m_Lock)
            {
                m_TransactionDepth++;
            }
        }

        /// <summary>True when the outermost transaction ends after a change: Changed is to be raised now.</summary>
        public bool End()
        {
            lock (m_Lock)
            {
                if (m_TransactionDepth == 0)
                {
                    throw new InvalidOperationException("EndTransaction without BeginTransaction.");
                }
                if (--m_TransactionDepth > 0 || !m_ChangedInTransaction)
                {
                    return false;
                }
                m_ChangedInTransaction = false;
                return true;
            }
        }

        /// <summary>True when no transaction is open: Changed is to be raised now; else it waits for End.</summary>
        public bool Changed()
        {
            lock (m_Lock)
            {
                if (m_TransactionDepth > 0)
                {
                    m_ChangedInTransaction = true;
                    return false;
                }
                return true;
            }
        }
    }
}
