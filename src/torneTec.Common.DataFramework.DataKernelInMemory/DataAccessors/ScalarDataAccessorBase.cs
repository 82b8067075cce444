/*
 * Turns the write-phase change records of a scalar property into changed events and one undo/redo
 * entry per transaction. Write code places a record in WritePhaseChangeRecord. At the end of each
 * write phase that record drives the changed event unless the transaction rolls back. The first
 * record of the transaction is kept, FinalizeTransaction is subscribed to the transaction-end
 * notification, and the write-phase slot is cleared. At transaction end the kept record is added
 * to the kernel's change record under the property name and then cleared.
 */
using System;
using System.Text;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;

namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors
{
    /// <summary>
    /// A in data kernel base implemented core subclass for scalar properties.
    /// </summary>
    /// <typeparam name="T"> internal type, e.g. int, string, ...</typeparam>
    public abstract class ScalarDataAccessorBase<T> : PropertyDataAccessorBase<T>, IKernelDataAccessor
    {
        /// <summary>
        /// Record filled during the current write phase; FinalizeTransactionsWritingStatePhase
        /// reads it and resets it to null.
        /// </summary>
        private IDataAccessorChangeRecord<T> writePhaseChangeRecord;
        private IDataAccessorChangeRecord<T> transactionChangeRecord;

        /// <param name="kernel">kernel member</param>
        /// <param name="entityType">entityType member</param>
        /// <param name="name">name member</param>
        protected ScalarDataAccessorBase(DataKernel kernel,EntityBase entityType, string name)
            : base(kernel, entityType, name)
        {
        }

        public override void FinalizeTransactionsWritingStatePhase(IDataAspectChangeCollection changeCollection)
        {
            if (!changeCollection.IsForRollback)
                TriggerChangedEvent(writePhaseChangeRecord);

            // While a record is held, later write phases neither replace it nor subscribe
            // FinalizeTransaction again.
            if (transactionChangeRecord == null)
            {
                transactionChangeRecord = writePhaseChangeRecord;
                Kernel.TransactionManager.OneShotTransactionEndNotification += FinalizeTransaction;
            }

            writePhaseChangeRecord = null;
        }

        /// <summary>
        /// Both casts must succeed: the collection must be a DataChangeRecord, and a non-null
        /// record must implement ISerializableUndoRedoAction, otherwise InvalidCastException is
        /// thrown.
        /// </summary>
        public override void FinalizeTransaction(IDataAspectChangeCollection changeCollection)
        {
            ((DataChangeRecord)changeCollection).AddChange(Name,this, Type,(ISerializableUndoRedoAction)transactionChangeRecord);
            // Reset so that the first write phase of the next transaction subscribes again.
            transactionChangeRecord = null;
        }

        /// <summary>
        /// Raises a property-changed event in which the given function decides which objects
        /// changed and the metadata is marked unchanged.
        /// </summary>
        public override void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            var change = new SimplePropertyChangedEventArgs<IObjectBase, T>();
            change.SetChanged(changedFunction);
            change.SetMetaDataChanged(ChangedFunctions.NothingChanged);
            RaiseEvent(change);
        }

        public IDataAccessorChangeRecord<T> WritePhaseChangeRecord
        {
            get => writePhaseChangeRecord;
            set => writePhaseChangeRecord = value;
        }

        public IDataAccessorChangeRecord<T> TransactionChangeRecord => transactionChangeRecord;

        /// <summary>
        /// Example: with T = string, Name "Title" and entity type "Doc", the result is
        /// "DataKernel.DataAccessor&lt;String&gt;(Title, Doc)".
        /// </summary>
        public override string ToString()
        {
            var msg = new StringBuilder("DataKernel.DataAccessor");
            msg.Append("<");
            msg.Append(typeof(T).Name);
            msg.Append(">");
            msg.Append("(");
            msg.Append(Name);

            msg.Append(", ");
            msg.Append(EntityTypeName);
            msg.Append(")");

            return msg.ToString();
        }
    }
}
