/*
 * Wraps the change arguments of a signal chain so they can serve as levelled signal chain change
 * arguments. Each property is passed through to the wrapped arguments; with no wrapped arguments,
 * the wrapper reports a changed column count and null functions, the widest possible change.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.SignalChain;

namespace torneTec.Common.Foundation.BasicDataStructures.LevelledSignalChain
{
    /// <summary>What changed in a levelled signal chain; a null function means that all may have changed.</summary>
    public abstract class LevelledSignalChainChangedEventArgs<T> : SignalChainChangedEventArgs<T>
    {
    }

    /// <summary>The levelled view of the change arguments of a signal chain.</summary>
    public class SignalChainLevelledSignalChainChangedEventArgs<T> : LevelledSignalChainChangedEventArgs<T>
    {
        private readonly SignalChainChangedEventArgs<T> m_EventArgs;

        public SignalChainLevelledSignalChainChangedEventArgs(SignalChainChangedEventArgs<T> eventArgs)
        {
            m_EventArgs = eventArgs;
        }

        /// <summary>
        /// With eventArgs null, this returns true, so a listener has to treat the column count as
        /// changed.
        /// </summary>
        public override bool NumberOfColumnsChanged => m_EventArgs == null || m_EventArgs.NumberOfColumnsChanged;

        /// <summary>
        /// Null eventArgs gives a null function here and in the properties below, not an exception.
        /// </summary>
        public override IFunction<int, bool> BlocksOfColumnChanged => m_EventArgs?.BlocksOfColumnChanged;

        public override IFunction<T, bool> PinsOfBlocksChanged => m_EventArgs?.PinsOfBlocksChanged;

        public override IFunction<T, bool> ChildrenOfPinsChanged => m_EventArgs?.ChildrenOfPinsChanged;

        public override IFunction<T, bool> ConnectionsOfPinsChanged => m_EventArgs?.ConnectionsOfPinsChanged;

        public override IFunction<T, bool> PinsOfConnectionChanged => m_EventArgs?.PinsOfConnectionChanged;
    }
}
