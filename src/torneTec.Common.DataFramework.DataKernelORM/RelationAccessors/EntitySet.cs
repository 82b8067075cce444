/*
 * Exposes every entity of one entity type held in the kernel cache as a flat forest made only of
 * top nodes. Forest-style edits are refused, so entities enter and leave through the internal Add
 * and Remove, which update the cache and record each create or delete. The first recorded change
 * in a write phase creates a change record and subscribes a handler for when the transaction
 * leaves the writing state. That handler raises the changed event and promotes the first phase's
 * record to the transaction record, which is handed to the DataChangeRecord when the transaction
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.DataAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.Common.Foundation.BasicDataStructures.Function;

namespace torneTec.Common.DataFramework.DataKernelORM.RelationAccessors
{
  class EntitySet : RelationAccessorBase, IEntitySet
  {
    /// <summary>
    /// Appended to the entity type's name to form Name and the key used at transaction end; for a
    /// type named "Order" this gives "OrderEntities".
    /// </summary>
    internal const string NameSuffix = "Entities";
    /// <summary>
    /// Constant false function sent as the children-changed part of every changed event, since
    /// entities in this set never have children.
    /// </summary>
    private static readonly ConstantFunction<IObjectBase, bool> NoChildrenChangedFunction =
      new ConstantFunction<IObjectBase, bool>(false);

    private readonly DataKernelTemplate<DataKernelORM> kernel;
    private readonly EntityType entityType;
    private readonly IsDeletedAccessor isDeletedDataAccessor;
    /// <summary>
    /// Record of the current write phase; null until the first create or delete in that phase, and
    /// set back to null when the phase leaves the writing state.
    /// </summary>
    private IEntitySetChangeRecord writePhaseChangeRecord;
    /// <summary>
    /// Record for the whole transaction, taken over from the first write phase's record and cleared
    /// at transaction end; while it is set, each later create or delete is written into it as well.
    /// </summary>
    private IEntitySetChangeRecord transactionChangeRecord;

    internal EntitySet(DataKernelTemplate<DataKernelORM> kernel, EntityType entityType)
    {
      this.kernel = kernel;
      this.entityType = entityType;
      this.isDeletedDataAccessor = new IsDeletedAccessor(kernel, entityType);
    }

    private ICache Cache
    {
      get { return this.kernel.Complement.Cache; }
    }

    public override IEnumerable<IObjectBase> TopNodes
    {
      get
      {
        this.Kernel.TransactionManager.EnsureReadPermission();
        return this.Cache.GetTopNodes(this.entityType);
      }
    }

    /// <summary>
    /// Entities are only top nodes, so Children is always empty, IsLeaf always true and IsChild
    /// always false.
    /// </summary>
    public override IEnumerable<IObjectBase> Children(IObjectBase t)
    {
      this.Kernel.TransactionManager.EnsureReadPermission();
      return Enumerable.Empty<IObjectBase>();
    }

    public override bool IsLeaf(IObjectBase t)
    {
      return true;
    }

    public override bool IsTopNode(IObjectBase node)
    {
      return this.Cache.IsTopNode(this.entityType, node);
    }

    public override bool IsChild(IObjectBase parent, IObjectBase node)
    {
      return false;
    }

    /// <summary>
    /// All forest-style add, remove, clear and set requests fail; changes go through the internal
    /// Add and Remove so that they are recorded.
    /// </summary>
    public override IResult CanAdd(IEnumerable<IObjectBase> eN)
    {
      return Result.Error;
    }

    public override IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
    {
      return Result.Error;
    }

    public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
    {
      return Result.Error;
    }

    public override IResult CanRemove(IEnumerable<IObjectBase> eN)
    {
      return Result.Error;
    }

    public override IResult CanRemove(IEnumerable<IObjectBase> eN, IObjectBase parent)
    {
      return Result.Error;
    }

    public override IResult CanClear(IObjectBase parent)
    {
      return Result.Error;
    }

    public override IResult CanSet(IObjectBase parent, IEnumerable<IObjectBase> children)
    {
      return Result.Error;
    }

    #region IKernelRelation Members

    public DataKernel Kernel
    {
      get { return this.kernel; }
    }

    public string Name
    {
      get { return this.entityType.Name + NameSuffix; }
    }

    /// <summary>
    /// The getter always returns null and the setter always throws NotSupportedException.
    /// </summary>
    public IObjectBase Entity
    {
      get { return null; }
      set { throw new NotSupportedException(); }
    }

    public IEnumerable<IObjectBase> SourceEntities
    {
      get { return Enumerable.Empty<IObjectBase>(); }
    }

    public void SetInverseRelation(IKernelRelation relation)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Reports only that the top nodes changed, then passes the same changedFunction to the
    /// IsDeleted accessor so that its listeners are told about the same entities.
    /// </summary>
    public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
    {
      var changedEventArgs = new SimpleForestChangedEventArgs<IObjectBase>();
      changedEventArgs.SetTopNodesChanged(true);
      changedEventArgs.SetChildrenChanged(NoChildrenChangedFunction);
      changedEventArgs.SetMetaDataChanged(ChangedFunctions.NothingChanged);
      this.RaiseEvent(changedEventArgs);
      this.isDeletedDataAccessor.TriggerChangedEvent(changedFunction);
    }

    #endregion

    #region IEntitySet Members

    public IKernelDataAccessor IsDeletedDataAccessor
    {
      get { return this.isDeletedDataAccessor; }
    }

    public IEnumerable<IObjectBase> Entities
    {
      // Same cache lookup as TopNodes, but without the EnsureReadPermission check.
      get { return this.Cache.GetTopNodes(this.entityType); }
    }

    public IObjectBase EntityType
    {
      get { return this.entityType; }
    }

    #endregion

    /// <summary>
    /// Meta entities are not cast to EntityBase or stored in the entity cache; they are only
    /// registered as top nodes. The template is passed on to the change record together with the
    /// new entity.
    /// </summary>
    internal void Add(IObjectBase entity, IObjectBase template)
    {
      if (!this.entityType.IsMetaEntity)
      {
        var entityAsEntityBase = (EntityBase) entity;
        this.Cache.AddEntity(entityAsEntityBase);
      }

      this.Cache.AddTopNode(this.entityType, entity);
      this.RecordCreateOperation(entity, template);
    }

    public IObjectBase Get(long entityId)
    {
      // Wraps the raw long in an EntityId and asks the cache for this type's top node with that
      // id.
      var id = new EntityId { Id = entityId };
      return this.Cache.GetTopNode(this.entityType, id);
    }

    /// <summary>
    /// Detaches the entity before dropping it: each outgoing relation is cleared, then the entity
    /// is removed through every incoming relation that has no inverse, and only after that is it
    /// taken out of the cache and recorded as deleted.
    /// </summary>
    internal void Remove(IObjectBase entity)
    {
      foreach (var relation in this.entityType.Relations)
      {
        relation.RelationAccessor.Clear(entity);
      }

      foreach (var relation in this.entityType.IncomingRelations.Where(r => r.Inverse == null))
      {
        // The source entities are copied into a list first, so the Remove calls cannot alter the
        // sequence being enumerated.
        var list = new List<IObjectBase>(relation.RelationAccessor.SourceEntities);

        foreach (var sourceEntity in list)
        {
          relation.RelationAccessor.Remove(entity, sourceEntity);
        }
      }

      if (!this.entityType.IsMetaEntity)
      {
        var entityAsEntityBase = (EntityBase) entity;
        this.Cache.RemoveEntity(entityAsEntityBase);
      }

      this.Cache.RemoveTopNode(this.entityType, entity);
      this.RecordDeleteOperation(entity);
    }

    /// <summary>
    /// Makes the same cache updates as Add but records nothing, so no change record is started and
    /// no changed event follows.
    /// </summary>
    public void AddUnchecked(IObjectBase entity)
    {
      if (!this.entityType.IsMetaEntity)
      {
        var entityAsEntityBase = (EntityBase) entity;
        this.Cache.AddEntity(entityAsEntityBase);
      }

      this.Cache.AddTopNode(this.entityType, entity);
    }

    public void RemoveUnchecked(IObjectBase entity)
    {
      if (!this.entityType.IsMetaEntity)
      {
        EntityBase entityAsEntityBase;
        // TryGetEntity lets this tolerate an entity the cache does not hold, whereas Remove casts
        // and removes directly.
        if (this.Cache.TryGetEntity(entity, out entityAsEntityBase))
        {
          this.Cache.RemoveEntity(entityAsEntityBase);
        }
      }

      this.Cache.RemoveTopNode(this.entityType, entity);
    }

    /// <summary>
    /// Inside a running write phase the change goes into the phase record and, if one exists, the
    /// transaction record; otherwise CreateChangeRecord starts the phase.
    /// </summary>
    private void RecordCreateOperation(IObjectBase entity, IObjectBase template)
    {
      if (this.writePhaseChangeRecord != null)
      {
        this.writePhaseChangeRecord.EntityCreated(entity, template);
        if (this.transactionChangeRecord != null)
        {
          this.transactionChangeRecord.EntityCreated(entity, template);
        }
      }
      else
      {
        this.CreateChangeRecord(cr => cr.EntityCreated(entity, template));
      }
    }

    private void RecordDeleteOperation(IObjectBase entity)
    {
      if (this.writePhaseChangeRecord != null)
      {
        this.writePhaseChangeRecord.EntityDeleted(entity);

        if (this.transactionChangeRecord != null)
        {
          this.transactionChangeRecord.EntityDeleted(entity);
        }
      }
      else
      {
        this.CreateChangeRecord(cr => cr.EntityDeleted(entity));
      }
    }

    /// <summary>
    /// Builds the phase record, applies the first change to it and to any transaction record,
    /// stores it, and subscribes the writing-state handler. Because this runs only while
    /// writePhaseChangeRecord is null, and the handler sets it back to null, the subscription
    /// happens once per phase.
    /// </summary>
    private void CreateChangeRecord(Action<IEntitySetChangeRecord> initialChangeCallback)
    {
      ICache cache = this.kernel.Complement.Cache;
      // Maps an entity to its cached EntityId; when the lookup fails it returns whatever
      // TryGetEntityId left in the out variable.
      Func<IObjectBase, IObjectBase> entityIdAccessor = entityInChangeRecord =>
      {
        EntityId entityId;
        cache.TryGetEntityId(entityInChangeRecord, out entityId);
        return entityId;
      };
      var changeRecord = EntitySetChangeRecord.Create(this.Kernel.TransactionManager.IsUndoRedoRequired,
                                                      this, entityIdAccessor);

      initialChangeCallback(changeRecord);
      if (this.transactionChangeRecord != null)
      {
        initialChangeCallback(this.transactionChangeRecord);
      }

      this.writePhaseChangeRecord = changeRecord;
      this.Kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification +=
        this.TransactionLeavesWritingStateEventHandler;
    }

    /// <summary>
    /// Finalizes the IsDeleted accessor for this phase and skips the changed event when the
    /// collection is for a rollback. Only the first phase's record becomes the transaction record,
    /// and only then is the end handler subscribed; later phases already wrote their changes into
    /// it directly.
    /// </summary>
    private void TransactionLeavesWritingStateEventHandler(IDataAspectChangeCollection changeCollection)
    {
      this.isDeletedDataAccessor.FinalizeTransactionWritingStatePhase(this.writePhaseChangeRecord);
      if (!changeCollection.IsForRollback)
      {
        this.TriggerChangedEvent(this.writePhaseChangeRecord);
      }

      if (this.transactionChangeRecord == null)
      {
        this.transactionChangeRecord = this.writePhaseChangeRecord;
        this.Kernel.TransactionManager.OneShotTransactionEndNotification += this.TransactionEndEventHandler;
      }

      this.writePhaseChangeRecord = null;
    }

    private void TransactionEndEventHandler(IDataAspectChangeCollection changeCollection)
    {
      // The cast expects the collection at transaction end to be a DataChangeRecord.
      var dataChangeRecord = (DataChangeRecord) changeCollection;
      dataChangeRecord.AddChange(this.entityType.Name + NameSuffix, this, this.transactionChangeRecord);
      this.isDeletedDataAccessor.FinalizeTransaction(dataChangeRecord);

      // Cleared so that the next transaction starts by creating a fresh record.
      this.transactionChangeRecord = null;
    }
  }
}
