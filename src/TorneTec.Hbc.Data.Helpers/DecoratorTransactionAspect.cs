/*
 * Forwards every transaction, change-flag and undo/redo member of TransactionAspect to a wrapped
 * aspect, so a subclass overrides only the calls it extends and inherits the rest.
 */
using System;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace TorneTec.Hbc.Data.Helpers.Aspect
{
    /// <summary>A transaction aspect that hands every call on to another; subclasses add to single calls.</summary>
    public class DecoratorTransactionAspect : TransactionAspect
    {
        private readonly TransactionAspect decorated;

        /// <summary>
        /// The wrapped aspect keeps its own Access; attaching this decorator to an Access sets only
        /// the decorator's.
        /// </summary>
        public DecoratorTransactionAspect(TransactionAspect decorated)
        {
            this.decorated = decorated;
        }

        public TransactionAspect Decorated => decorated;

        /// <summary>
        /// The inherited StartWriteTransaction calls this method with TimeSpan.MaxValue, so an
        /// override here also applies to those starts.
        /// </summary>
        public override bool TryStartWriteTransaction(TimeSpan maxWait, bool isWriteState, bool disableUndo, out IAccessTransaction transaction)
        {
            return decorated.TryStartWriteTransaction(maxWait, isWriteState, disableUndo, out transaction);
        }

        public override void EndWriteTransaction(IAccessTransaction tA) => decorated.EndWriteTransaction(tA);

        public override IResult RollbackWriteTranaction(IAccessTransaction tA) => decorated.RollbackWriteTranaction(tA);

        public override void SwitchToReadingState(IAccessTransaction tA) => decorated.SwitchToReadingState(tA);

        public override void SwitchToWritingState(IAccessTransaction tA) => decorated.SwitchToWritingState(tA);

        public override bool IsChanged => decorated.IsChanged;

        public override void ResetChanged() => decorated.ResetChanged();

        public override bool CanUndo => decorated.CanUndo;

        public override bool CanRedo => decorated.CanRedo;

        public override IResult Undo() => decorated.Undo();

        public override IResult Redo() => decorated.Redo();
    }
}
