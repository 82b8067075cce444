using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;


namespace torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors
{
  /// <summary>
  /// Exposes the Deleted flag of entities of one entity type. Deletion is one-way: a deleted entity
  /// can never be set back to not deleted.
  /// </summary>
  internal
  class IsDeletedAccessor :
    DataAccessorBase<Bool3>,
    IKernelDataAccessor
  {
    private
    readonly DataKernelTemplate<DataKernelInMemory> kernel;

    private
    readonly EntityType entityType;

    private
    readonly IFunction<IObjectBase, Bool3> getterFunction;

    private
    readonly IFunction<Pair<IObjectBase, Bool3>, IResult> setterFunction;

    /// <summary>
    /// Entities whose flag was set to false within the current writing phase. Created lazily on the
    /// first change and reset to null when the phase is finalized.
    /// </summary>
    private
    HashSet<EntityBase>? markedForDeletion;

    internal
    IsDeletedAccessor(
      DataKernelTemplate<DataKernelInMemory> kernel,
      EntityType entityType)
    {
      this.kernel = kernel;

      this.entityType = entityType;

      this.getterFunction = new GetterFcn(this);

      this.setterFunction =
        new SimpleFunction<Pair<IObjectBase, Bool3>, IResult>(
          delegate
          (
            Pair<IObjectBase, Bool3> p
          )
          {
            return
              this.SetValue(
                p.First,
                p.Second);
          });
    }

    public override
    Bool3 GetValue(
      IObjectBase obj)
    {
      // Reading requires read permission from the transaction manager before the entity is
      // looked at.
      this.kernel.TransactionManager
        .EnsureReadPermission();

      // An object that is no entity counts as deleted, so the getter answers True instead
      // of throwing.
      if (!EntityBase.TryGet(
            obj,
            out EntityBase e))
      {
        // All live entities are not deleted, thus return false, if obj is no entity,
        // we can simply treat it as "true", else the interface of the data framework has
        // been misused
        return Bool3.True;
      }

      // The accessor is bound to a single entity type; an entity of any other type is rejected
      // with an exception rather than answered.
      if (e.EntityType != this.entityType)
      {
        // This exception is thrown when IsDeleted is a dependent accessor for a function
        // that corresponds to a predefined relationship and t is not root entity.
        throw new AccessException(DataKernelBase.Properties.Exception.InvalidEntity, obj);
      }

      return e.Deleted;
    }

    public override
    IResult SetValue(
      IObjectBase obj,
      Bool3 value)
    {
      // Writing requires write permission, checked before any lookup or change.
      this.kernel.TransactionManager
        .EnsureWritePermission();

      if (!EntityBase.TryGet(
            obj,
            out EntityBase e))
      {
        // Not existent entities are deleted, thus return Error
        return Result.Error;
      }

      if (e.EntityType != this.entityType)
      {
        // This exception is thrown when IsDeleted is a dependent accessor for a function
        // that corresponds to a predefined relationship and t is not root entity.
        throw new AccessException(DataKernelBase.Properties.Exception.InvalidEntity, obj);
      }

      // The steps below run only when the value differs, so setting an equal value succeeds
      // without touching the set or the entity type.
      var oldValue = e.Deleted;

      // check whether the value actually changes
      if (value != oldValue)
      {
        // Once Deleted is true, any attempt to change it fails, which keeps deletion irreversible.
        if (oldValue.IsTrue)
        {
          // No undeleting is supported so far.
          return Result.Error;
        }

        this.markedForDeletion ??= [];

        // assign new value
        e.Deleted = value;

        if (value.IsTrue)
        {
          // The entity is removed from the pending set before the entity type deletes it, so an
          // earlier false mark does not outlive the real deletion.
          this.markedForDeletion.Remove(e);

          // delete entity from EntitySet
          this.entityType.DeleteEntity(e);
        }
        else
        {
          // This operation is not supported until there is a certain consistency for the database
          this.markedForDeletion.Add(e);
        }
      }

      return Result.Success;
    }

    private static
    readonly IFunction<IObjectBase, IType> ValueTypeFcn =
      ValueTypeFunctions.Get(
        typeof(
          Bool3));

    /// <summary>
    /// An entity is settable only while its Deleted flag is not true. The cast assumes the object
    /// is an EntityBase.
    /// </summary>
    private static
    readonly IFunction<IObjectBase, Bool3> SettableFcn =
      SettableFunctions.Create(
        (IObjectBase obj) =>
          !((EntityBase)obj).Deleted.IsTrue
          ? Bool3.True
          : Bool3.False);

    public override
    IFunction<IObjectBase, Bool3> GetterFunction
    {
      get
      {
        return this.getterFunction;
      }
    }

    public override
    IFunction<Pair<IObjectBase, Bool3>, IResult> SetterFunction
    {
      get
      {
        return this.setterFunction;
      }
    }

    public override
    IFunction<IObjectBase, Bool3> SettableFunction
      => SettableFcn;

    public override
    IFunction<IObjectBase, IType> ValueTypeFunction
      => ValueTypeFcn;

    public
    string Name
      => "IsDeleted";

    Type IKernelDataAccessor.Type
      => typeof(Bool3);

    public
    DataKernel Kernel
      => this.kernel;

    /// <summary>
    /// Dispatch is keyed by the entity type id, so each entity type gets its own IsDeleted
    /// accessor.
    /// </summary>
    int IKernelDataAccessor.DispatchId
      => this.entityType.TypeId;

    public
    void TriggerChangedEvent(
      IFunction<IObjectBase, bool> changedFunction)
    {
      var e = new SimplePropertyChangedEventArgs<IObjectBase, Bool3>();

      e.SetChanged(changedFunction);

      e.SetMetaDataChanged(ChangedFunctions.NothingChanged);

      this.RaiseEvent(e);
    }

    /// <summary>
    /// Skips permission checks and the one-way rule. The result of the entity lookup is not checked
    /// before the entity is written.
    /// </summary>
    public
    void SetUnchecked(
      IObjectBase entity,
      object value)
    {
      EntityBase.TryGet(
        entity,
        out EntityBase e);

      e.Deleted = (Bool3)value;
    }

    public
    object GetUnchecked(
      IObjectBase entity)
    {
      // Like GetValue but without permission or type checks; objects that are no entities read as
      // deleted.
      if (!EntityBase.TryGet(
            entity,
            out EntityBase e))
      {
        return Bool3.True;
      }

      return e.Deleted;
    }

    /// <summary>
    /// Throws if any entity was marked but not deleted during this writing phase. Otherwise it
    /// clears the pending set for the next phase.
    /// </summary>
    internal
    void FinalizeTransactionWritingStatePhase(
      IEntitySetChangeRecord changeRecord)
    {
      if (this.markedForDeletion != null
          && this.markedForDeletion.Any())
      {
        throw new AccessException(
          "At least one entity has been marked for deletion and has not been deleted until the end of the transaction's current writing state phase. While this was supported in the past, this feature has been disabled due to required internal changes.");
      }

      this.markedForDeletion = null;
    }

    internal
    void FinalizeTransaction(
      DataChangeRecord changeCollection)
    {
      // Records one change for this accessor as a whole, with no per-entity detail.
      changeCollection.AddChange(
        this.Name,
        this,
        typeof(Bool3),
        null);
    }

    #region private classes

    private
    class GetterFcn :
      FunctionBase<IObjectBase, Bool3>
    {
      private
      readonly IsDeletedAccessor accessor;

      internal
      GetterFcn(
        IsDeletedAccessor accessor)
      {
        this.accessor = accessor;
      }

      public override
      Bool3 Apply(
        IObjectBase t)
      {
        return
          this.accessor.GetValue(
            t);
      }

      /// <summary>
      /// True only for an entity that is not deleted and whose value equals t2; a deleted or
      /// non-entity always gives False, even when t2 is True.
      /// </summary>
      public override
      Bool3 IsIn(
        IObjectBase t1,
        Bool3 t2)
      {
        if (EntityBase.TryGet(
              t1,
              out EntityBase e))
        {
          if (e.Deleted.IsFalse)
          {
            return
              new Bool3(
                this.accessor.GetValue(
                  t1)
                .Equals(
                  t2));
          }
        }

        return Bool3.False;
      }

      public override
      IEnumerable<IObjectBase>? PreSet
      {
        get
        {
          // internal variable of entity type, only access by entity type and not by the user,
          // helper collection is not necessary
          return null;
        }
      }

      public override
      IEnumerable<Bool3> PostSet
      {
        get
        {
          // Lists every value the function can produce, Unknown included.
          return [Bool3.Unknown, Bool3.False, Bool3.True];
        }
      }

      public override
      IEnumerable<Bool3> GetRelatedForward(
        IObjectBase t)
      {
        return [this.accessor.GetValue(t)];
      }

      public override
      IEnumerable<IObjectBase>? GetRelatedBackward(
        Bool3 t)
      {
        // Deleted entities are no longer in the entity set, so a backward lookup for True has
        // nothing to enumerate and returns null.
        if (t.IsTrue)
        {
          return null;
        }

        // Lazy query: the filter runs over the live entity set each time the result is enumerated.
        return
          this.accessor.entityType.EntitySet.Entities.Where(
            delegate
            (IObjectBase obj)
            {
              return
                ((EntityBase)obj).Deleted == t;
            });
      }
    }

    #endregion
  }
}
