/*
 * Holds one custom property's value for each entity in a dictionary, with the value type T picked
 * at runtime by the static factory from the property's declared type. Reads check read permission
 * and return default(T) for entities that have no entry. A write first logs the old and new value
 * into the current writing phase's change record. When the phase ends, that record raises the
 * changed event (unless the phase is a rollback) and becomes the transaction's record if none
 * exists yet. At transaction end, that transaction record is handed to the change collection.
 */
using System;
using System.Collections.Generic;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using Misc = TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors
{
    internal static class CustomPropertyDataAccessor
    {
        /// <summary>
        /// MakeGenericType closes the generic class over customProperty.Type, and Activator then
        /// calls its two-argument constructor, so the cast result's T always equals the property's
        /// type.
        /// </summary>
        internal static ICustomPropertyDataAccessor Create(DataKernelTemplate<DataKernelInMemory> kernel, CustomProperty customProperty)
        {
            return (ICustomPropertyDataAccessor)Activator.CreateInstance(
              typeof(CustomPropertyDataAccessor<>).MakeGenericType(customProperty.Type),
              kernel,
              customProperty);
        }
    }

    internal class CustomPropertyDataAccessor<T> : DataAccessorBase<T>, ICustomPropertyDataAccessor
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;
        private readonly CustomProperty customProperty;
        /// <summary>
        /// Only non-default values are stored, because InternalSetValue removes an entry when it is
        /// set to default; a missing key therefore means default(T).
        /// </summary>
        private readonly Dictionary<EntityBase, T> values;
        private readonly IFunction<IObjectBase, T> getterFunction;
        /// <summary>
        /// Non-null only from the first write of a writing phase until the one-shot leave-writing
        /// notification; transactionChangeRecord then holds the first phase's record until the
        /// transaction ends.
        /// </summary>
        private IDataAccessorChangeRecord<object> writePhaseChangeRecord;
        private IDataAccessorChangeRecord<object> transactionChangeRecord;

        public CustomPropertyDataAccessor(DataKernelTemplate<DataKernelInMemory> kernel, CustomProperty customProperty)
        {
            this.kernel = kernel;
            this.customProperty = customProperty;
            values = new Dictionary<EntityBase, T>();
            getterFunction = new GetterFcn(this);
        }

        #region DataAccessor Implementation
        public override T GetValue(IObjectBase t)
        {
            kernel.TransactionManager.EnsureReadPermission();
            // The pattern match also rejects null, which is why the message formats "null" instead
            // of calling ToString on it.
            if (!(t is EntityBase entity)) throw new AccessException(string.Format(torneTec.Common.DataFramework.DataKernelBase.Properties.Exception.InvalidEntity, t == null ? "null" : t.ToString()));
            values.TryGetValue(entity, out T retVal);
            return retVal;
        }

        public override IResult SetValue(IObjectBase t, T v)
        {
            // preconditions for set
            kernel.TransactionManager.EnsureWritePermission();

            EntityBase entity = t as EntityBase;
            if (entity == null) throw new AccessException(string.Format(torneTec.Common.DataFramework.DataKernelBase.Properties.Exception.InvalidEntity, t == null ? "null" : t.ToString()));
            // An entity from another kernel instance is rejected, so values never mix entities of
            // different kernels.
            if (entity.EntityType.Kernel != kernel)
                throw new AccessException(string.Format(torneTec.Common.DataFramework.DataKernelBase.Properties.Exception.WrongKernelInstance, t.ToString()));

            // Recording must come before InternalSetValue, because RecordChangeOperation reads the
            // old value from the same dictionary.
            RecordChangeOperation(entity, v);

            // set the value
            InternalSetValue(entity, v);
            // Both registrations run on every successful set, including a set to default that
            // removes the entry.
            entity.EntityType.AddCustomProperty(customProperty);
            customProperty.AddRelevantEntityType(entity.EntityType);
            return Misc.Result.Success;
        }

        public override IFunction<IObjectBase, Bool3> SettableFunction
            => SettableFunctions.Writable;

        public override IFunction<IObjectBase, IType> ValueTypeFunction => ValueTypeFunctions<T>.Instance;

        #endregion

        #region ICustomPropertyDataAccessor
        public DataKernel Kernel => kernel;

        public string Name => customProperty.Name;

        public Type Type => typeof(T);

        public int DispatchId => -1;

        private void RecordChangeOperation(EntityBase entity, T newValue)
        {
            // the value can be null for entities that have not been changed within this transaction -> default(T)
            values.TryGetValue(entity, out T oldValue);
            // The first write in a phase creates the record and subscribes to the phase end once.
            // Example: phase 1 writes create R1, and R1 becomes the transaction record when the
            // phase ends. Phase 2 writes create R2 and also log into R1. R2 then raises its event
            // and is dropped, and R1 is added at transaction end.
            if (writePhaseChangeRecord == null)
            {
                // the change record for this transaction does not exist. We have to create
                writePhaseChangeRecord = DataAccessorChangeRecord.Create<object>(kernel.TransactionManager.IsUndoRedoRequired, Name, this);
                writePhaseChangeRecord.ValueChanged(entity, oldValue, newValue);
                kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification +=
                  FinalizeTransactionsWritingStatePhase;
                if (transactionChangeRecord != null)
                {
                    transactionChangeRecord.ValueChanged(entity, oldValue, newValue);
                }
            }
            else
            {
                writePhaseChangeRecord.ValueChanged(entity, oldValue, newValue);
                if (transactionChangeRecord != null)
                {
                    transactionChangeRecord.ValueChanged(entity, oldValue, newValue);
                }
            }
        }

        private void FinalizeTransactionsWritingStatePhase(IDataAspectChangeCollection changeCollection)
        {
            // On rollback no changed event is raised, but the record is still promoted to
            // transactionChangeRecord if none exists yet.
            if (!changeCollection.IsForRollback)
            {
                TriggerChangedEvent(writePhaseChangeRecord);
            }
            if (transactionChangeRecord == null)
            {
                transactionChangeRecord = writePhaseChangeRecord;
                // Subscribed only when the first writing phase of a transaction ends, so
                // FinalizeTransaction runs once per transaction.
                kernel.TransactionManager.OneShotTransactionEndNotification += FinalizeTransaction;
            }
            writePhaseChangeRecord = null;
        }

        private void FinalizeTransaction(IDataAspectChangeCollection changeCollection)
        {
            ((DataChangeRecord)(changeCollection)).AddChange(customProperty.Name, this, Type, transactionChangeRecord);
            transactionChangeRecord = null;
        }

        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            SimplePropertyChangedEventArgs<IObjectBase, T> args = new SimplePropertyChangedEventArgs<IObjectBase, T>();
            // The change record is passed as the function that tells listeners which entities
            // changed; metadata is always reported as unchanged.
            args.SetChanged(changedFunction);
            args.SetMetaDataChanged(ChangedFunctions.NothingChanged);
            RaiseEvent(args);
        }

        public void SetUnchecked(IObjectBase entity, object value)
        {
            // Skips the permission check, the kernel check, change recording and events; the casts
            // throw if the entity or value has the wrong type.
            InternalSetValue((EntityBase)entity, (T)value);
        }

        public object GetUnchecked(IObjectBase entity)
        {
            values.TryGetValue((EntityBase)entity, out T value);
            return value;
        }
        #endregion

        public override IFunction<IObjectBase, T> GetterFunction
        {
            get { return getterFunction; }
            // Assignments are ignored, so the getter always reads through this accessor.
            set { }
        }

        public void Clear()
        {
            // Drops all values without recording a change or raising an event.
            values.Clear();
        }

        public void RemoveValue(IObjectBase entity)
        {
            // Goes through SetValue, so the removal is recorded like any write, and
            // InternalSetValue deletes the entry.
            SetValue(entity, default);
        }

        #region internal impl
        private void InternalSetValue(EntityBase entity, T v)
        {
            // The null test covers reference and nullable types, and Equals covers value types.
            // Example: for int, setting 5 stores it, and setting 0 later removes the key so
            // GetValue returns 0.
            if (v == null || v.Equals(default(T)))
            {
                values.Remove(entity);
            }
            else
            {
                values[entity] = v;
            }
        }
        #endregion

        private class GetterFcn : FunctionBase<IObjectBase, T>
        {
            CustomPropertyDataAccessor<T> accessor;

            internal GetterFcn(CustomPropertyDataAccessor<T> accessor)
            {
                this.accessor = accessor;
            }

            public override T Apply(IObjectBase t)
            {
                return accessor.GetValue(t);
            }

            public override IEnumerable<IObjectBase> PreSet
            {
                get
                {
                    // Returns the dictionary's live key collection: exactly the entities that
                    // currently hold a non-default value.
                    return accessor.values.Keys;
                }
            }
        }
    }
}
