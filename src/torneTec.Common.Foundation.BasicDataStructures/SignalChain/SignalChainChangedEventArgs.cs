/*
 * Tells listeners which parts of a signal chain changed, through an abstract contract of one flag
 * and five predicates plus an implementation whose values are filled in by setters before it is
 * handed out.
 */
using System;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.SignalChain
{
    /// <summary>
    /// What changed in a signal chain (blocks in columns, pins of blocks, children of pins,
    /// connections): each function is true for the changed items, null when all may have changed.
    /// </summary>
    public abstract class SignalChainChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Unlike the other members this is a plain flag, so it has no null case.
        /// </summary>
        public abstract bool NumberOfColumnsChanged { get; }

        /// <summary>
        /// This predicate is over column indexes, not over items of type T.
        /// </summary>
        public abstract IFunction<int, bool> BlocksOfColumnChanged { get; }

        public abstract IFunction<T, bool> PinsOfBlocksChanged { get; }

        public abstract IFunction<T, bool> ChildrenOfPinsChanged { get; }

        public abstract IFunction<T, bool> ConnectionsOfPinsChanged { get; }

        public abstract IFunction<T, bool> PinsOfConnectionChanged { get; }
    }

    /// <summary>Signal chain change arguments filled by setters; created with allChanged, everything may have changed.</summary>
    public class SimpleSignalChainChangedEventArgs<T> : SignalChainChangedEventArgs<T>
    {
        private bool m_NumberOfColumnsChanged;
        private IFunction<int, bool> m_BlocksOfColumnChanged;
        private IFunction<T, bool> m_PinsOfBlocksChanged;
        private IFunction<T, bool> m_ChildrenOfPinsChanged;
        private IFunction<T, bool> m_ConnectionsOfPinsChanged;
        private IFunction<T, bool> m_PinsOfConnectionChanged;

        /// <summary>
        /// allChanged sets only the column flag and the five predicates stay null, so with false
        /// every per-item part still reads as all-may-have-changed until its setter gives a
        /// function.
        /// </summary>
        public SimpleSignalChainChangedEventArgs(bool allChanged)
        {
            m_NumberOfColumnsChanged = allChanged;
        }

        public override bool NumberOfColumnsChanged => m_NumberOfColumnsChanged;

        public override IFunction<int, bool> BlocksOfColumnChanged => m_BlocksOfColumnChanged;

        public override IFunction<T, bool> PinsOfBlocksChanged => m_PinsOfBlocksChanged;

        public override IFunction<T, bool> ChildrenOfPinsChanged => m_ChildrenOfPinsChanged;

        public override IFunction<T, bool> ConnectionsOfPinsChanged => m_ConnectionsOfPinsChanged;

        public override IFunction<T, bool> PinsOfConnectionChanged => m_PinsOfConnectionChanged;

        /// <summary>
        /// The setters may be called in any order and more than once; the last value wins, and
        /// passing null brings back the all-may-have-changed meaning.
        /// </summary>
        public void SetNumberOfColumnsChanged(bool changed) { m_NumberOfColumnsChanged = changed; }

        public void SetBlocksOfColumnChanged(IFunction<int, bool> f) { m_BlocksOfColumnChanged = f; }

        public void SetPinsOfBlocksChanged(IFunction<T, bool> f) { m_PinsOfBlocksChanged = f; }

        public void SetChildrenOfPinsChanged(IFunction<T, bool> f) { m_ChildrenOfPinsChanged = f; }

        public void SetConnectionsOfPinsChanged(IFunction<T, bool> f) { m_ConnectionsOfPinsChanged = f; }

        public void SetPinsOfConnectionChanged(IFunction<T, bool> f) { m_PinsOfConnectionChanged = f; }
    }
}
