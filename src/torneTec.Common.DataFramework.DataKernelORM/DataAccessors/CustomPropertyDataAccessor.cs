/*
 * Keeps the values of a custom property, whose type is only known at run time, in memory and
 * serves them through the data accessor interface. The static Create method builds the generic
 * accessor for the property's type by reflection. Reads and writes first check transaction
 * permissions and then find the entity through the kernel's cache. Each write adds the old and new
 * value to a write-phase change record. When the writing state ends, that record raises a changed
 * event and is moved up to a per-transaction record, which goes into the transaction's change
 * collection when the transaction ends. Default values are never stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;
using Properties = torneTec.Common.DataFramework.DataKernelBase.Properties;
using torneTec.Common.DataFramework.DataKernelBase;

namespace torneTec.Common.DataFramework.DataKernelORM.DataAccessors
{
  internal static class CustomPropertyDataAccessor
  {
    internal static ICustomPropertyDataAccessor Create(DataKernelTemplate<DataKernelORM> kernel,
                                                       CustomProperty customProperty)
    {
      // The constructor is found by matching the arguments (kernel, customProperty), and
      // customProperty.Type becomes T.
      return (ICustomPropertyDataAccessor)
        Activator.CreateInstance(typeof(CustomPropertyDataAccessor<>).MakeGenericType(customProperty.Type),
                                 kernel,
                                 customProperty);
    }
  }

  internal class CustomPropertyDataAccessor<T>
    : DataAccessorBase<T>, ICustomPropertyDataAccessor
  {
    private readonly DataKernelTemplate<DataKernelORM> kernel;
    private readonly CustomProperty customProperty;
    /// <summary>
    /// Holds only entries whose value is not the default, because InternalSetValue removes
    /// defaults, so a missing key means default(T).
    /// </summary>
    private readonly Dictionary<EntityId, T> values;

    public CustomPropertyDataAccessor(DataKernelTemplate<DataKernelORM> kernel, CustomProperty customProperty)
    {
      this.kernel = kernel;
      this.customProperty = customProperty;
      values = new Dictionary<EntityId, T>();
      // Built here rather than in the field initializer because it needs a reference to this.
      getterFunction = new GetterFcn(this);
    }

    private Database.ICache Cache
    {
      get { return kernel.Complement.Cache; }
    }

    public override T GetValue(IObjectBase t)
    {
      kernel.TransactionManager.EnsureReadPermission();

      EntityId entityId;
      // An object that is not in the cache is rejected with AccessException; a null object is
      // shown as "null" in the message.
      if (!Cache.TryGetEntityId(t, out entityId))
        throw new AccessException(
          string.Format(Properties::Exception.InvalidEntity, t == null ? "null" : t.ToString()));

      T result;
      // If the entity has no entry, result stays default(T), so an entity that was never set reads
      // as 0 for int or null for a reference type.
      values.TryGetValue(entityId, out result);
      return result;
    }

    public override IResult SetValue(IObjectBase t, T v)
    {
      kernel.TransactionManager.EnsureWritePermission();

      EntityBase entity;
      if (!Cache.TryGetEntity(t, out entity))
        throw new AccessException(string.Format(Properties::Exception.InvalidEntity, t.ToString()));
      // Entities from another kernel instance are rejected even when the cache resolves them,
      // because the kernels are compared by reference.
      if (!ReferenceEquals(entity.EntityType.Kernel, kernel))
        throw new AccessException(string.Format(Properties::Exception.WrongKernelInstance,
                                                t.ToString()));

      // This must run before InternalSetValue because it reads the old value from the dictionary;
      // if the order were reversed, the new value would be recorded as the old one.
      RecordChangeOperation(entity.EntityId, v);

      InternalSetValue(entity.EntityId, v);

      entity.EntityType.AddCustomProperty(customProperty);
      customProperty.AddRelevantEntityType(entity.EntityType);

      return Result.Success;
    }

    public override IFunction<IObjectBase, Bool3> SettableFunction
    {
      // Every object reports the property as writable; SetValue only rejects entities that are
      // unknown or belong to another kernel.
      get { return SettableFunctions.Writable; }
    }

    public override IFunction<IObjectBase, IType> ValueTypeFunction
    {
      get { return ValueTypeFunctions<T>.Instance; }
    }

    public DataKernel Kernel
    {
      get { return kernel; }
    }

    public string Name
    {
      get { return customProperty.Name; }
    }

    public Type Type
    {
      get { return typeof(T); }
    }

    public int DispatchId => -1;

    /// <summary>
    /// Verwaltete den WritePhaseChangeRecord-Mechanismus, der mehrere ChangeRecords einer einzigen Transaktion in einem einzigen ChangeRecord zusammenfasst.
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="newValue"></param>
    private void RecordChangeOperation(EntityId entity, T newValue)
    {
      // If the entity has no entry, oldValue is default(T), which matches what GetValue would have
      // returned.
      T oldValue;
      values.TryGetValue(entity, out oldValue);

      // The first write of a writing phase creates the record and subscribes to the phase-end
      // notification; later writes in the same phase only add to it. Example: phase 1 writes A,
      // and at phase end that record becomes transactionChangeRecord. Phase 2 writes B into a new
      // record and also into transactionChangeRecord, so at transaction end the single record
      // holds both A and B.
      if (writePhaseChangeRecord == null)
      {
        writePhaseChangeRecord = DataAccessorChangeRecord.Create<object>(kernel.TransactionManager.IsUndoRedoRequired, Name, this);
        writePhaseChangeRecord.ValueChanged(entity, oldValue, newValue);

        kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += 
          FinalizeTransactionsWritingStatePhase;

        if (transactionChangeRecord != null)
          transactionChangeRecord.ValueChanged(entity, oldValue, newValue);
      }
      else
      {
        writePhaseChangeRecord.ValueChanged(entity, oldValue, newValue);

        if (transactionChangeRecord != null)
          transactionChangeRecord.ValueChanged(entity, oldValue, newValue);
      }
    }

    private void FinalizeTransactionsWritingStatePhase(IDataAspectChangeCollection changeCollection)
    {
      // The write-phase record acts as the changed function, so listeners see only what changed in
      // this phase.
      TriggerChangedEvent(writePhaseChangeRecord);

      // Only the first phase of a transaction promotes its record and subscribes to the
      // transaction end; later phases already added their changes to it in RecordChangeOperation.
      if (transactionChangeRecord == null)
      {
        transactionChangeRecord = writePhaseChangeRecord;
        kernel.TransactionManager.OneShotTransactionEndNotification += 
          FinalizeTransaction;
      }
      
      // Cleared so that the next write starts a new phase record.
      writePhaseChangeRecord = null;
    }

    /// <summary>
    /// Expects the collection to be a DataChangeRecord and the record to be an
    /// ISerializableUndoRedoAction; otherwise the casts throw InvalidCastException.
    /// </summary>
    private void FinalizeTransaction(IDataAspectChangeCollection changeCollection)
    {
      ((DataChangeRecord)changeCollection).AddChange(customProperty.Name,
                                                     this,
                                                     Type,
                                                     (ISerializableUndoRedoAction)transactionChangeRecord);
      // Reset so that the next transaction promotes a new record.
      transactionChangeRecord = null;
    }

    public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
    {
      SimplePropertyChangedEventArgs<IObjectBase, T> eventArgs =
        new SimplePropertyChangedEventArgs<IObjectBase
                                         , T>();
      eventArgs.SetChanged(changedFunction);
      // Only values changed; property metadata is reported as unchanged.
      eventArgs.SetMetaDataChanged(ChangedFunctions.NothingChanged);
      RaiseEvent(eventArgs);
    }

    /// <summary>
    /// Writes straight to the dictionary, with no permission check, no change record and no event;
    /// the cast to T throws if value is of another type.
    /// </summary>
    public void SetUnchecked(IObjectBase entity, object value)
    {
      EntityId entityId;
      Cache.TryGetEntityId(entity, out entityId);
      InternalSetValue(entityId, (T) value);
    }

    /// <summary>
    /// Reads without a read-permission check and returns the value boxed as object.
    /// </summary>
    public object GetUnchecked(IObjectBase entity)
    {
      EntityId entityId;
      Cache.TryGetEntityId(entity, out entityId);
      T value;
      values.TryGetValue(entityId, out value);
      return value;
    }

    #region Accessor

    public override IFunction<IObjectBase, T> GetterFunction
    {
      get { return getterFunction; }
      // Assignments are ignored; the getter always returns the GetterFcn built in the constructor.
      set { }
    }

    #endregion

    #region Chunks

    private readonly IFunction<IObjectBase, T> getterFunction;
    private IDataAccessorChangeRecord<object> writePhaseChangeRecord;
    private IDataAccessorChangeRecord<object> transactionChangeRecord;

    private class GetterFcn : FunctionBase<IObjectBase, T>
    {
      private CustomPropertyDataAccessor<T> accessor;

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
        // The domain holds just the entities that have a non-default value stored.
        get { return accessor.values.Keys.Cast<IObjectBase>(); }
      }
    }

    #endregion

    /// <summary>
    /// Removes every value without recording changes or raising events.
    /// </summary>
    public void Clear()
    {
      values.Clear();
    }

    public void RemoveValue(IObjectBase entity)
    {
      // Goes through SetValue, so the removal is permission-checked, recorded for undo/redo and
      // announced before InternalSetValue drops the entry.
      SetValue(entity, default(T));
    }

    private void InternalSetValue(EntityId entity, T v)
    {
      // The null test comes first so that Equals is never called on null. For value types, values
      // such as 0 or false equal default(T) and remove the entry.
      if ((v == null) || (v.Equals(default(T))))
        values.Remove(entity);
      else
        values[entity] = v;
    }
  }
}
