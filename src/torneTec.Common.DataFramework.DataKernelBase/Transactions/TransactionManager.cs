using System;
using System.Collections.Generic;
using System.Threading;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data.Helpers.Misc;
using ExceptionText = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

namespace torneTec.Common.DataFramework.DataKernelBase.Transactions
{
    /// <summary>
    /// The transactions of a kernel. One thread at a time holds the write transaction (nested
    /// starts count); writing needs it in its writing state. The accessors record their changes
    /// per write phase and hand them on at the end through the one-shot notifications; a
    /// committed transaction's changes go onto the undo stack, a rolled-back one's are undone.
    /// </summary>
    public class TransactionManager : TransactionAspect
    {
        private readonly object writeLock = new object();
        private readonly Stack<DataChangeRecord> undoStack = new Stack<DataChangeRecord>();
        private readonly Stack<DataChangeRecord> redoStack = new Stack<DataChangeRecord>();
        private Thread writer;
        private int depth;
        private bool inWritingState;
        private bool undoDisabled;
        private bool undoForceDisabled;
        private bool changed;
        private bool resetPending;
        private DataChangeRecord current;

        /// <summary>Raised once, then emptied, when the write transaction leaves its writing state.</summary>
        public event Action<IDataAspectChangeCollection> OneShotTransactionLeavesWritingStateNotification;

        /// <summary>Raised once, then emptied, when the write transaction ends.</summary>
        public event Action<IDataAspectChangeCollection> OneShotTransactionEndNotification;

        /// <summary>True while the changes of the running transaction are to be kept for undo.</summary>
        public bool IsUndoRedoRequired => !undoDisabled && !undoForceDisabled;

        public bool IsInWriteTransaction => writer != null;

        /// <summary>The running transaction can't be undone, and neither can anything before it.</summary>
        public void ForceDisableUndoRedo()
        {
            undoForceDisabled = true;
        }

        public void EnsureReadPermission()
        {
            Thread w = writer;
            if (w != null && w != Thread.CurrentThread)
            {
                throw new AccessException(ExceptionText.NoReadPermission);
            }
        }

        public void EnsureWritePermission()
        {
            if (writer != Thread.CurrentThread || !inWritingState)
            {
                throw new AccessException(ExceptionText.NoWritePermission);
            }
        }

        public override bool TryStartWriteTransaction(TimeSpan maxWait, bool isWriteState, bool disableUndo, out IAccessTransaction transaction)
        {
            bool entered = maxWait >= TimeSpan.FromMilliseconds(int.MaxValue)
                ? Monitor.TryEnter(writeLock, Timeout.Infinite)
                : Monitor.TryEnter(writeLock, maxWait);
            if (!entered)
            {
                transaction = null;
                return false;
            }
            if (depth++ == 0)
            {
                writer = Thread.CurrentThread;
                current = new DataChangeRecord(false);
                undoDisabled = disableUndo;
                undoForceDisabled = false;
                resetPending = false;
                inWritingState = isWriteState;
            }
            transaction = new Transaction(depth);
            return true;
        }

        public override void SwitchToReadingState(IAccessTransaction tA)
        {
            EnsureOwner();
            if (inWritingState)
            {
                RaiseOneShot(ref OneShotTransactionLeavesWritingStateNotification, current);
                inWritingState = false;
            }
        }

        public override void SwitchToWritingState(IAccessTransaction tA)
        {
            EnsureOwner();
            inWritingState = true;
        }

        public override void EndWriteTransaction(IAccessTransaction tA)
        {
            EnsureOwner();
            if (depth > 1)
            {
                depth--;
                Monitor.Exit(writeLock);
                return;
            }
            try
            {
                DataChangeRecord record = Finish(current);
                if (!record.IsEmpty)
                {
                    changed = !resetPending;
                    redoStack.Clear();
                    if (IsUndoRedoRequired)
                    {
                        undoStack.Push(record);
                    }
                }
                if (undoForceDisabled)
                {
                    undoStack.Clear();
                }
            }
            finally
            {
                Release();
            }
        }

        /// <summary>Undoes every change of the whole write transaction and ends it; nothing is raised.</summary>
        public override IResult RollbackWriteTranaction(IAccessTransaction tA)
        {
            EnsureOwner();
            try
            {
                Finish(new DataChangeRecord(true)).Undo(false);
            }
            finally
            {
                while (depth > 1)
                {
                    depth--;
                    Monitor.Exit(writeLock);
                }
                Release();
            }
            return Result.Success;
        }

        public override bool IsChanged => changed;

        public override void ResetChanged()
        {
            changed = false;
            resetPending = writer != null;
        }

        public override bool CanUndo => undoStack.Count > 0;

        public override bool CanRedo => redoStack.Count > 0;

        /// <summary>Takes back the last committed transaction; its change events are raised.</summary>
        public override IResult Undo()
        {
            return Replay(undoStack, redoStack, r => r.Undo(true));
        }

        public override IResult Redo()
        {
            return Replay(redoStack, undoStack, r => r.Redo());
        }

        private IResult Replay(Stack<DataChangeRecord> from, Stack<DataChangeRecord> to, Action<DataChangeRecord> action)
        {
            IAccessTransaction transaction = StartWriteTransaction(true, true);
            try
            {
                if (depth > 1 || from.Count == 0)
                {
                    return Result.Error;
                }
                DataChangeRecord record = from.Pop();
                action(record);
                to.Push(record);
                changed = true;
                return Result.Success;
            }
            finally
            {
                EndWriteTransaction(transaction);
            }
        }

        /// <summary>Ends the writing state and the transaction for the accessors; they add their records to record.</summary>
        private DataChangeRecord Finish(DataChangeRecord record)
        {
            if (inWritingState)
            {
                RaiseOneShot(ref OneShotTransactionLeavesWritingStateNotification, record);
                inWritingState = false;
            }
            RaiseOneShot(ref OneShotTransactionEndNotification, record);
            return record;
        }

        private void Release()
        {
            depth = 0;
            writer = null;
            current = null;
            inWritingState = false;
            Monitor.Exit(writeLock);
        }

        private void EnsureOwner()
        {
            if (writer != Thread.CurrentThread)
            {
                throw new AccessException("The current thread holds no write transaction.");
            }
        }

        /// <summary>Handlers may subscribe again while they run; they are raised in the next round.</summary>
        private static void RaiseOneShot(ref Action<IDataAspectChangeCollection> handlers, IDataAspectChangeCollection args)
        {
            while (handlers != null)
            {
                Action<IDataAspectChangeCollection> h = handlers;
                handlers = null;
                h(args);
            }
        }

        private class Transaction : IAccessTransaction
        {
            private readonly int level;

            internal Transaction(int level)
            {
                this.level = level;
            }

            public bool IsWriteTransaction => true;

            public override string ToString()
            {
                return "Write transaction (level " + level + ")";
            }
        }
    }

    /// <summary>
    /// The changes of one transaction, one record per accessor, in the order in which the
    /// accessors first changed.
    /// </summary>
    public class DataChangeRecord : IDataAspectChangeCollection
    {
        private readonly List<Tuple<string, ISerializableUndoRedoAction>> changes = new List<Tuple<string, ISerializableUndoRedoAction>>();
        private readonly bool isForRollback;

        public DataChangeRecord(bool isForRollback)
        {
            this.isForRollback = isForRollback;
        }

        public bool IsForRollback => isForRollback;

        public bool IsEmpty => changes.Count == 0;

        /// <summary>A null record (nothing to undo) is left out.</summary>
        public void AddChange(string name, IKernelDataAccessor accessor, Type type, ISerializableUndoRedoAction record)
        {
            if (record != null)
            {
                changes.Add(Tuple.Create(name, record));
            }
        }

        public void AddChange(string name, IKernelRelation relation, ISerializableUndoRedoAction record)
        {
            if (record != null)
            {
                changes.Add(Tuple.Create(name, record));
            }
        }

        /// <summary>Takes the changes back, last first; notify raises the accessors' change events.</summary>
        internal void Undo(bool notify)
        {
            for (int i = changes.Count - 1; i >= 0; i--)
            {
                changes[i].Item2.Undo();
            }
            if (notify)
            {
                changes.ForEach(change => change.Item2.TriggerChangedEvent());
            }
        }

        internal void Redo()
        {
            changes.ForEach(change => change.Item2.Redo());
            changes.ForEach(change => change.Item2.TriggerChangedEvent());
        }
    }
}
