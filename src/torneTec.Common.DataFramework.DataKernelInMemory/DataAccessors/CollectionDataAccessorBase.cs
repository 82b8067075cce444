/*
 * Turns the write-phase change records of a collection property into changed events and one entry
 * per transaction in the kernel's change record. Write code stores a record in
 * WritePhaseChangeRecord. At the end of each write phase, FinalizeTransactionsWritingStatePhase
 * raises a changed event from that record unless the transaction rolls back. It also keeps the
 * first record of the transaction, subscribes FinalizeTransaction to the transaction-end
 * notification, and clears the write-phase slot. FinalizeTransaction later adds the kept record to
 * the change collection under the accessor's name and clears it.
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
    public abstract class CollectionDataAccessorBase<T> : PropertyDataAccessorBase<T>, IKernelDataAccessor
    {
        /// <summary>
        /// Record of the current write phase; FinalizeTransactionsWritingStatePhase consumes it and
        /// resets it to null.
        /// </summary>
        private IActionBasedChangeRecord<T> writePhaseChangeRecord;
        private IActionBasedChangeRecord<T> transactionChangeRecord;

        /// <param name="kernel">kernel member</param>
        /// <param name="entityType">entityType member</param>
        /// <param name="name">name member</param>
        protected CollectionDataAccessorBase(DataKernel kernel, EntityBase entityType, string name)
            : base(kernel, entityType, name)
        {
        }

        public override void FinalizeTransactionsWritingStatePhase(IDataAspectChangeCollection changeCollection)
        {
            // Rollbacks raise no changed event; otherwise the write-phase record itself serves as
            // the function that tells which objects changed.
            if (!changeCollection.IsForRollback)
                TriggerChangedEvent(writePhaseChangeRecord);

            // While a record is held, later write phases neither replace it nor subscribe again,
            // so FinalizeTransaction is not registered twice for the transaction.
            if (transactionChangeRecord == null)
            {
                transactionChangeRecord = writePhaseChangeRecord;
                Kernel.TransactionManager.OneShotTransactionEndNotification += FinalizeTransaction;
            }

            writePhaseChangeRecord = null;
        }

        /// <summary>
        /// The change collection must be a DataChangeRecord, otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void FinalizeTransaction(IDataAspectChangeCollection changeCollection)
        {
            ((DataChangeRecord)changeCollection).AddChange(Name,this, Type,transactionChangeRecord);
            // Clearing lets the first write phase of the next transaction subscribe again.
            transactionChangeRecord = null;
        }

        /// <summary>
        /// Raises an event in which the given function decides which objects changed and the
        /// metadata is marked unchanged.
        /// </summary>
        public override void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            var change = new SimplePropertyChangedEventArgs<IObjectBase, T>();
            change.SetChanged(changedFunction);
            change.SetMetaDataChanged(ChangedFunctions.NothingChanged);
            RaiseEvent(change);
        }

        public IActionBasedChangeRecord<T> WritePhaseChangeRecord
        {
            get => writePhaseChangeRecord;
            set => writePhaseChangeRecord = value;
        }

        public IActionBasedChangeRecord<T> TransactionChangeRecord => transactionChangeRecord;

        /// <summary>
        /// Example: with T = int, Name "Items" and entity type "Order", the result is
        /// "DataKernel.CollectionDataAccessor&lt;Int32&gt;(Items, Order)".
        /// </summary>
        public override string ToString()
        {
            var msg = new StringBuilder("DataKernel.CollectionDataAccessor");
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
