/*
 * Base for single-valued entity properties that turns each write phase's change record into a
 * change event. It keeps the first record of a transaction as an undo/redo action. A record placed
 * in WritePhaseChangeRecord is raised by FinalizeTransactionsWritingStatePhase, which also
 * subscribes FinalizeTransaction to the one-shot transaction end notification. FinalizeTransaction
 * then adds the kept record to the change collection and resets it.
 */
using System;
using System.Linq;
using System.Text;
using torneTec.Common.DataFramework.DataKernelBase;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using Properties = torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelORM.Entities;

namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors
{
    public abstract class ScalarDataAccessorBase<T> : PropertyDataAccessorBase<T>, IKernelDataAccessor
    {
        private IDataAccessorChangeRecord<T> writePhaseChangeRecord;
        private IDataAccessorChangeRecord<T> transactionChangeRecord;

        protected ScalarDataAccessorBase(DataKernelTemplate<DataKernelORM> kernel, EntityType entityType, string name)
        : base(kernel, entityType, name)
        {
        }
        #region IDataAccessor Members

        public override void FinalizeTransactionsWritingStatePhase(TorneTec.Hbc.Data.IDataAspectChangeCollection changeCollection)
        {
            // The record doubles as the changed-objects function passed to listeners.
            TriggerChangedEvent(writePhaseChangeRecord);
            // When a record is already kept for this transaction, the new one is raised but not
            // kept, and no second handler is subscribed.
            if (transactionChangeRecord == null)
            {
                transactionChangeRecord = writePhaseChangeRecord;
                Kernel.TransactionManager.OneShotTransactionEndNotification += FinalizeTransaction;
            }

            writePhaseChangeRecord = null;
        }
        
        /// <summary>
        /// Both casts must succeed: the collection must be a DataChangeRecord and the kept record
        /// an ISerializableUndoRedoAction, or InvalidCastException is thrown. A null record passes
        /// the cast as null.
        /// </summary>
        public override void FinalizeTransaction(TorneTec.Hbc.Data.IDataAspectChangeCollection changeCollection)
        {
            ((DataChangeRecord)changeCollection).AddChange(Name, this, Type, (ISerializableUndoRedoAction)transactionChangeRecord);
            transactionChangeRecord = null;

        }

        public override void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            // Only value changes are signalled; metadata is always reported unchanged.
            Properties::SimplePropertyChangedEventArgs<IObjectBase, T> e = new Properties::SimplePropertyChangedEventArgs<IObjectBase, T>();
            e.SetChanged(changedFunction);
            e.SetMetaDataChanged(ChangedFunctions.NothingChanged);
            RaiseEvent(e);
        }

        #endregion

        #region IKernelDataAccessor<T> members

        public IDataAccessorChangeRecord<T> WritePhaseChangeRecord
        {
            get { return writePhaseChangeRecord; }
            set { writePhaseChangeRecord = value; }
        }

        public IDataAccessorChangeRecord<T> TransactionChangeRecord
        {
            get { return transactionChangeRecord; }
        }

        #endregion

        /// <summary>
        /// For T = String, Name "Title" and entity type "Book", this yields
        /// DataKernel.DataAccessor&lt;String&gt;(Title, Book).
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder().Append("DataKernel.DataAccessor");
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
