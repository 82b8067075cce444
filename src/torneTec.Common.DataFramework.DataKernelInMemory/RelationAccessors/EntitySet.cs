/*
 * Holds every instance of one entity type in memory, keyed by entity Id in a sorted dictionary,
 * and exposes them as a flat forest in which the entities are the top nodes and no node has
 * children. Every forest mutation method refuses. The kernel changes membership only through the
 * internal Add and Remove, and each call records a creation or a deletion. The first change in a
 * write phase creates a change record and subscribes to the transaction manager's
 * leave-writing-state notification. That handler raises the changed event, keeps the first phase's
 * record as the transaction record, and hands it to the transaction's DataChangeRecord at
 * transaction end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Function;

namespace torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors
{
    internal class EntitySet : RelationAccessorBase, IEntitySet
    {
        private const string NameSuffix = "Entities";
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;
        private readonly Entities.EntityType entityType;
        private readonly IsDeletedAccessor isDeletedDataAccessor;
        /// <summary>
        /// Sorted by Id, so TopNodes and Entities enumerate in ascending Id order.
        /// </summary>
        private readonly SortedDictionary<long, IObjectBase> instances;
        /// <summary>
        /// Record for the current write phase. It is null between write phases, which is how
        /// RecordCreateOperation and RecordDeleteOperation detect the first change of a phase.
        /// </summary>
        private IEntitySetChangeRecord writePhaseChangeRecord;
        /// <summary>
        /// Record spanning the whole transaction. It takes the first write phase's record when that
        /// phase ends and is cleared at transaction end.
        /// </summary>
        private IEntitySetChangeRecord transactionChangeRecord;

        internal EntitySet(DataKernelTemplate<DataKernelInMemory> kernel, Entities.EntityType entityType)
        {
            this.kernel = kernel;
            this.entityType = entityType;

            this.isDeletedDataAccessor = new IsDeletedAccessor(kernel, entityType);

            this.instances = new SortedDictionary<long, IObjectBase>(Comparer<long>.Default);
        }

        /// <inheritdoc></inheritdoc>
        public override IEnumerable<IObjectBase> TopNodes
        {
            get
            {
                // Throws through the transaction manager when reading is not allowed. The check
                // runs when the property is read, not when the sequence is later enumerated.
                this.kernel.TransactionManager.EnsureReadPermission();

                return this.instances.Values.Cast<IObjectBase>();
            }
        }

        /// <inheritdoc></inheritdoc>
        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            return Enumerable.Empty<IObjectBase>();
        }

        /// <inheritdoc></inheritdoc>
        public override bool IsLeaf(IObjectBase t)
        {
            return true;
        }

        /// <summary>
        /// True only for an EntityBase whose Id is a key here; null or any other IObjectBase gives
        /// false. Only the Id is compared, not the object reference.
        /// </summary>
        public override bool IsTopNode(IObjectBase node)
        {
            var e = node as EntityBase;

            return e != null && this.instances.ContainsKey(e.Id);
        }

        public override bool IsChild(IObjectBase parent, IObjectBase node)
        {
            return false;
        }

        /// <summary>
        /// Every forest mutation check reports an error, because membership changes only through
        /// the internal Add and Remove below.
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


        public DataKernel Kernel => this.kernel;

        public string Name => this.entityType.Name + NameSuffix;

        public IObjectBase Entity
        {
            get
            {
                // An entity set has no owning entity and cannot be given one.
                return null;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public IEnumerable<IObjectBase> SourceEntities => Enumerable.Empty<IObjectBase>();

        public void SetInverseRelation(IKernelRelation relation)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Raises a forest event saying that the top nodes changed, that no node's children changed
        /// and that no metadata changed. It then passes the same changed function on to the
        /// is-deleted accessor so its listeners are told too.
        /// </summary>
        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            SimpleForestChangedEventArgs<IObjectBase> e = new SimpleForestChangedEventArgs<IObjectBase>();
            e.SetTopNodesChanged(true);
            e.SetChildrenChanged(NoChildrenChangedFunction);
            e.SetMetaDataChanged(TorneTec.Hbc.Data.Helpers.Function.ChangedFunctions.NothingChanged);
            this.RaiseEvent(e);

            this.isDeletedDataAccessor.TriggerChangedEvent(changedFunction);
        }

        public IKernelDataAccessor IsDeletedDataAccessor => this.isDeletedDataAccessor;

        public IEnumerable<IObjectBase> Entities => instances.Values;

        public IObjectBase EntityType => this.entityType;

        /// <summary>
        /// The entity must be an EntityBase. If its Id is already present, SortedDictionary.Add
        /// throws before anything is recorded.
        /// </summary>
        internal void Add(IObjectBase entity, IObjectBase template)
        {
            instances.Add(((EntityBase)entity).Id, entity);

            RecordCreateOperation(entity, template);
        }

        public IObjectBase Get(long entityId)
        {
            // Yields null when no entity has that Id.
            instances.TryGetValue(entityId, out var entity);
            return entity;
        }

        /// <summary>
        /// Detaches the entity before removing it. First every relation of its type is cleared for
        /// it, then each incoming relation without an inverse removes it from every source.
        /// SourceEntities is copied into a list before the removals run, so the loop enumerates a
        /// fixed snapshot.
        /// </summary>
        internal void Remove(IObjectBase entity)
        {
            foreach (var relation in entityType.Relations)
            {
                relation.RelationAccessor.Clear(entity);
            }

            foreach (var relation in entityType.IncomingRelations.Where(r => r.Inverse == null))
            {
                foreach (var source in new List<IObjectBase>(relation.RelationAccessor.SourceEntities))
                {
                    relation.RelationAccessor.Remove(entity, source);
                }
            }

            // The Id is dropped and the deletion recorded only after the relation cleanup.
            instances.Remove(((EntityBase)entity).Id);

            RecordDeleteOperation(entity);
        }

        /// <summary>
        /// Inserts without recording a change or raising an event; a duplicate Id still throws.
        /// </summary>
        public void AddUnchecked(IObjectBase entity)
        {
            this.instances.Add(((EntityBase)entity).Id, entity);
        }

        /// <summary>
        /// Removes without recording and without touching relations; an unknown Id is ignored.
        /// </summary>
        public void RemoveUnchecked(IObjectBase entity)
        {
            this.instances.Remove(((EntityBase)entity).Id);
        }

        /// <summary>
        /// With no write-phase record yet, the change starts one. Otherwise the change goes to that
        /// record and, in a later write phase of the same transaction, also to the transaction
        /// record. In the first phase the transaction record is still null and later becomes this
        /// same record, so no change is lost.
        /// </summary>
        private void RecordCreateOperation(IObjectBase entity, IObjectBase template)
        {
            if (this.writePhaseChangeRecord == null)
            {
                CreateChangeRecord(cr => cr.EntityCreated(entity, template));
            }
            else
            {
                this.writePhaseChangeRecord.EntityCreated(entity, template);

                if (this.transactionChangeRecord != null)
                {
                    this.transactionChangeRecord.EntityCreated(entity, template);
                }
            }
        }

        /// <summary>
        /// Same routing as RecordCreateOperation, for deletions.
        /// </summary>
        private void RecordDeleteOperation(IObjectBase entity)
        {
            if (this.writePhaseChangeRecord == null)
            {
                CreateChangeRecord(cr => cr.EntityDeleted(entity));
            }
            else
            {
                this.writePhaseChangeRecord.EntityDeleted(entity);

                if (this.transactionChangeRecord != null)
                {
                    this.transactionChangeRecord.EntityDeleted(entity);
                }
            }
        }

        private void CreateChangeRecord(Action<IEntitySetChangeRecord> initialChangeCallback)
        {
            // The record is told whether undo/redo data is needed and which entity set owns it.
            var cr = EntitySetChangeRecord.Create(this.kernel.TransactionManager.IsUndoRedoRequired, this);
            initialChangeCallback(cr);
            // After an earlier write phase, the first change also goes to the transaction record.
            if (this.transactionChangeRecord != null)
            {
                initialChangeCallback(this.transactionChangeRecord);
            }

            this.writePhaseChangeRecord = cr;

            // This subscription happens once per write phase that has changes, so the handler
            // below runs at the end of that phase.
            this.kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += this.TransactionLeavesWritingStateEventHandler;
        }

        private void TransactionLeavesWritingStateEventHandler(IDataAspectChangeCollection changeCollection)
        {
            // The is-deleted accessor finishes its phase with the same record before any event
            // goes out.
            this.isDeletedDataAccessor.FinalizeTransactionWritingStatePhase(this.writePhaseChangeRecord);

            // A rolled-back phase raises no changed event, but the record handling below still
            // runs. The record itself is passed as the changed function.
            if (!changeCollection.IsForRollback)
            {
                TriggerChangedEvent(this.writePhaseChangeRecord);
            }

            // Only the first write phase with changes supplies the transaction record and
            // subscribes to transaction end. Later phases already copy their changes into it
            // through the routing above.
            if (this.transactionChangeRecord == null)
            {
                this.transactionChangeRecord = this.writePhaseChangeRecord;

                this.kernel.TransactionManager.OneShotTransactionEndNotification += TransactionEndEventHandler;
            }

            // Clearing it makes the next change start a new write-phase record.
            this.writePhaseChangeRecord = null;
        }

        private void TransactionEndEventHandler(IDataAspectChangeCollection changeCollection)
        {
            // The collection is cast to DataChangeRecord, so any other type throws here. The
            // record is filed under the same key that Name returns.
            DataChangeRecord cc = (DataChangeRecord)changeCollection;
            cc.AddChange(this.entityType.Name + NameSuffix, this, this.transactionChangeRecord);

            this.isDeletedDataAccessor.FinalizeTransaction(cc);

            // Clearing it lets the next transaction start afresh.
            this.transactionChangeRecord = null;
        }

        /// <inheritdoc></inheritdoc>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Name + " DataKernel-RelationAccessor(");
            this.AppendDebugInfo(sb, true);
            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        /// Shared constant function answering false for every node, used to report that no children
        /// changed.
        /// </summary>
        private static readonly ConstantFunction<IObjectBase, bool> NoChildrenChangedFunction = new Foundation.BasicDataStructures.Function.ConstantFunction<IObjectBase, bool>(false);
    }
}
