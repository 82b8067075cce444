/*
 * Base for collection-valued entity properties that turns each write phase's change record into a
 * change event and one change record per transaction. A record is set through
 * WritePhaseChangeRecord. FinalizeTransactionsWritingStatePhase raises a change event with it. For
 * the first phase of a transaction, it also keeps the record and subscribes FinalizeTransaction to
 * the transaction manager's one-shot end notification. FinalizeTransaction passes the kept record
 * to the change collection and clears it, so the next transaction starts with none.
 */
using System;
using System.Linq;
using System.Text;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using TorneTec.Hbc.Data;
using Properties = torneTec.Common.Foundation.BasicDataStructures.Property;

namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors
{
    public abstract class CollectionDataAccessorBase<T> : PropertyDataAccessorBase<T>, IKernelDataAccessor
    {
        private IActionBasedChangeRecord<T> writePhaseChangeRecord;
        private IActionBasedChangeRecord<T> transactionChangeRecord;

        protected CollectionDataAccessorBase(DataKernelTemplate<DataKernelORM> kernel, EntityType entityType, string name)
            : base(kernel, entityType, name)
        {
        }
        #region IDataAccessor Members

        public override void FinalizeTransactionsWritingStatePhase(TorneTec.Hbc.Data.IDataAspectChangeCollection changeCollection)
        {
            // The record itself is passed as the function that tells listeners which objects
            // changed.
            TriggerChangedEvent(writePhaseChangeRecord);
            // Only the first write phase of a transaction is kept and subscribed. If a record is
            // already held, later phases are raised as events but not added to it, and the end
            // handler is not subscribed twice.
            if (transactionChangeRecord == null)
            {
                transactionChangeRecord = writePhaseChangeRecord;
                Kernel.TransactionManager.OneShotTransactionEndNotification += FinalizeTransaction;
            }

            // Cleared so that the next write phase starts without a record.
            writePhaseChangeRecord = null;
        }

        /// <summary>
        /// The change collection must be a DataChangeRecord, or the cast throws
        /// InvalidCastException. The kept record is stored under this accessor's Name and value
        /// type, then cleared.
        /// </summary>
        public override void FinalizeTransaction(TorneTec.Hbc.Data.IDataAspectChangeCollection changeCollection)
        {
            ((DataChangeRecord)changeCollection).AddChange(Name, this, Type, transactionChangeRecord);
            transactionChangeRecord = null;

        }

        public override void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            // Metadata is always reported as unchanged; only values are signalled as changed.
            Properties::SimplePropertyChangedEventArgs<IObjectBase, T> e = new Properties::SimplePropertyChangedEventArgs<IObjectBase, T>();
            e.SetChanged(changedFunction);
            e.SetMetaDataChanged(ChangedFunctions.NothingChanged);
            RaiseEvent(e);
        }

        #endregion

        #region IKernelDataAccessor<T> members

        public IActionBasedChangeRecord<T> WritePhaseChangeRecord
        {
            get { return writePhaseChangeRecord; }
            set { writePhaseChangeRecord = value; }
        }

        public IActionBasedChangeRecord<T> TransactionChangeRecord
        {
            get { return transactionChangeRecord; }
        }

        #endregion


        /// <summary>
        /// For T = Int32, Name "Items" and entity type "Order", this yields
        /// DataKernel.CollectionDataAccessor&lt;Int32&gt;(Items, Order).
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder().Append("DataKernel.CollectionDataAccessor");
            sb.Append("<");
            sb.Append(typeof(T).Name);
            sb.Append(">");
            sb.Append("(");
            sb.Append(Name);
            sb.Append(", ");
            sb.Append(EntityTypeName);
            sb.Append(")");
            return sb.ToString();
        }
    }
}
