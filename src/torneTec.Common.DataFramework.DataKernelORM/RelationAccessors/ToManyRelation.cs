namespace torneTec.Common.DataFramework.DataKernelORM.RelationAccessors
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataKernelBase;
    using DataKernelBase.RelationAccessors;
    using DataKernelBase.Transactions;
    using DataKernelBase.UndoRedo;
    using torneTec.Common.DataFramework.DataKernelORM.Database;
    using torneTec.Common.DataFramework.DataKernelORM.Entities;
    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Function;
    using TorneTec.Hbc.Data.Helpers.Misc;
    using TorneTec.Hbc.Data.Helpers.RelationAccessor;
    using Foundation.BasicDataStructureInterfaces;
    using Foundation.BasicDataStructures.Forest;

    /// <summary>
    /// Representation of a to many relation between DataKernelORM entities.
    /// </summary>
    internal class ToManyRelation : RelationAccessorBase, IEntityRelationORM
    {
        /// <summary>
        /// The kernel.
        /// </summary>
        private readonly DataKernelTemplate<DataKernelORM> kernel;

        /// <summary>
        /// The name.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Signature of the relation.
        /// </summary>
        private Relation relationSignature;

        /// <summary>
        /// Inverse relation.
        /// </summary>
        private IEntityRelationORM inverse;

        /// <summary>
        /// Undo redo changes in transaction.
        /// </summary>
        private IToManyRelationAccessorChangeRecord transactionChangeRecord;

        /// <summary>
        /// Undo redo changes in write phase.
        /// </summary>
        private IToManyRelationAccessorChangeRecord writePhaseChangeRecord;

        /// <summary>
        /// Initializes a new instance of the ToManyRelation class.
        /// </summary>
        /// <param name="kernel">The DataKernelORM kernel.</param>
        /// <param name="name">The name.</param>
        internal ToManyRelation(DataKernelTemplate<DataKernelORM> kernel, string name)
        {
            this.kernel = kernel;
            this.name = name;
        }

        /// <summary>
        /// Gets the cache.
        /// </summary>
        /// <value>
        /// The cache.
        /// </value>
        private ICache Cache
        {
            get { return this.kernel.Complement.Cache; }
        }

        #region IEntityRelation Members

        /// <summary>
        /// Gets the kernel.
        /// </summary>
        /// <value>
        /// The Kernel.
        /// </value>
        public DataKernel Kernel
        {
            get { return this.kernel; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>
        /// The entity.
        /// </value>
        /// <exception cref="System.InvalidOperationException">If an entity is already assigned.</exception>
        public IObjectBase Entity
        {
            get { return this.relationSignature; }

            set
            {
                // The relation signature may be assigned once only; a second assignment throws.
                if (this.relationSignature != null)
                {
                    throw new InvalidOperationException();
                }

                this.relationSignature = (Relation)value;
            }
        }

        /// <summary>
        /// Gets the source objects/entities of the relation.
        /// </summary>
        /// <value>
        /// The source entities.
        /// </value>
        public IEnumerable<IObjectBase> SourceEntities
        {
            get { return this.Cache.GetSourceEntities(this.relationSignature); }
        }

        /// <summary>
        /// Triggers the changed event.
        /// </summary>
        /// <param name="changedFunction">Function that return true if only successor objects changed.</param>
        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            var eva = new SimpleForestChangedEventArgs<IObjectBase>();

            // Only children change in this relation; top nodes and metadata are reported as
            // unchanged.
            eva.SetTopNodesChanged(false);
            eva.SetChildrenChanged(changedFunction);
            eva.SetMetaDataChanged(ChangedFunctions.NothingChanged);

            this.RaiseEvent(eva);
        }

        #endregion

        #region IForest<object> Members

        /// <summary>
        /// Gets the top nodes of the relation accessor <see cref="IForest{IObjectBase}"/>.
        /// </summary>
        /// <remarks>
        /// While it is possible to choose any root node this will return nothing.
        /// </remarks>
        /// <value>
        /// The top nodes.
        /// </value>
        public override IEnumerable<IObjectBase> TopNodes
        {
            get
            {
                this.kernel.TransactionManager.EnsureReadPermission();

                // This relation has no root nodes; children are reached through Children of a
                // given node.
                return Enumerable.Empty<IObjectBase>();
            }
        }

        /// <summary>
        /// Get the children of a node.
        /// </summary>
        /// <param name="t">The node whose children to return.</param>
        /// <returns>All children of a node.</returns>
        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            EntityBase sourceEntity;

            if (this.Cache.TryGetEntity(t, out sourceEntity))
            {
                IEnumerable<EntityId> related = sourceEntity.GetRelatedEntities(this.relationSignature);

                if (related != null)
                {
                    return related;
                }
            }

            // An unknown node or a node with no related list yields an empty sequence rather than
            // null.
            return Enumerable.Empty<IObjectBase>();
        }

        #endregion

        /// <summary>
        /// Gets the inverse relation accessor <see cref="IRelationAccessor"/>.
        /// </summary>
        /// <value>
        /// The inverse relation.
        /// </value>
        public override IRelationAccessor InverseRelation
        {
            get { return this.inverse; }
        }

        #region IRelationAccessor Members

        /// <summary>
        /// Determines whether [can add specified objects].
        /// </summary>
        /// <param name="eN">The eN.</param>
        /// <returns>Result object to true if this is a bidirectional/derivable operation.</returns>
        public override IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            return this.AreValidTargets(eN);
        }

        /// <summary>
        /// Determines whether [can add specified objects e n] [the specified parent].
        /// </summary>
        /// <param name="eN">The e n.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="follower">The follower.</param>
        /// <returns>Result object to true if this is a bidirectional/derivable operation.</returns>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        public override IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            EntityBase sourceEntity;
            IResult result = this.IsValidSource(parent, out sourceEntity);
            if (!result.Succeeded)
            {
                return result;
            }

            result = this.IsValidFollower(sourceEntity, follower, eN);
            if (!result.Succeeded)
            {
                return result;
            }

            return this.AreValidTargets(eN);
        }

        /// <summary>
        /// Add objects. 
        /// For TreeRelations the parameter child should match the first grandchild otherwise it is added at the end of the nodes children. 
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <exception cref="System.ArgumentException">Invalid Source.</exception>
        /// <param name="eN">Enumerable of node to add.</param>
        /// <param name="parent">Source of the relation.</param>
        /// <param name="follower">The node in the relations that should follow. Can be null to add at the end of the children list.</param>
        /// <returns>Result object to true if this is a bidirectional/derivable operation.</returns>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            this.kernel.TransactionManager.EnsureWritePermission();

            EntityBase sourceEntity;
            IResult result = this.IsValidSource(parent, out sourceEntity);
            if (!result.Succeeded)
            {
                return result;
            }

            int insertIndex;
            result = this.IsValidFollower(sourceEntity, follower, eN, out insertIndex);
            if (!result.Succeeded)
            {
                return result;
            }

            IEnumerable<EntityBase> targetEntities;
            result = this.AreValidTargets(eN, out targetEntities);
            if (!result.Succeeded)
            {
                return result;
            }

            this.AddBiDir(sourceEntity, insertIndex, targetEntities);

            return Result.Success;
        }

        /// <summary>
        /// Determines whether can set relative to the specified parent nodes and children.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="parent">The parent node.</param>
        /// <param name="children">The children.</param>
        /// <returns>Result object.</returns>
        public override IResult CanSet(IObjectBase parent, IEnumerable<IObjectBase> children)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            IResult result = this.IsValidSource(parent);
            if (!result.Succeeded)
            {
                return result;
            }

            return this.AreValidTargets(children);
        }

        /// <summary>
        /// Clears the current children of the parent node and sets the given list.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="parent">The parent.</param>
        /// <param name="children">The children.</param>
        public override IResult Set(IObjectBase parent, IEnumerable<IObjectBase> children)
        {
            this.kernel.TransactionManager.EnsureWritePermission();

            EntityBase sourceEntity;
            IResult result = this.IsValidSource(parent, out sourceEntity);
            if (!result.Succeeded)
            {
                return result;
            }

            IEnumerable<EntityBase> targetEntities;
            result = this.AreValidTargets(children, out targetEntities);
            if (!result.Succeeded)
            {
                return result;
            }

            // The old links, including their inverse links, are removed before the new list is
            // added at index 0, so the source ends with exactly the given children in order.
            this.ClearBiDir(sourceEntity);

            this.AddBiDir(sourceEntity, 0, targetEntities);

            return Result.Success;
        }

        /// <summary>
        /// Determines whether can remove nodes e; false if the specified objects are not in relation.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="eN">The objects to remove.</param>
        /// <returns>Result object.</returns>
        public override IResult CanRemove(IEnumerable<IObjectBase> eN)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            // Removal is always allowed, and Remove treats unknown parents and unlinked objects as
            // no-ops.
            return Result.Success;
        }

        /// <summary>
        /// Determines whether can remove nodes e from the children of node source; false if there are no matching relation.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="eN">The objects to remove.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Result object.</returns>
        public override IResult CanRemove(IEnumerable<IObjectBase> eN, IObjectBase parent)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            return Result.Success;
        }

        /// <summary>
        /// Removes the specified objects from the children of parents.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="eN">The objects to remove.</param>
        /// <param name="parent">The parent.</param>
        public override IResult Remove(IEnumerable<IObjectBase> eN, IObjectBase parent)
        {
            this.kernel.TransactionManager.EnsureWritePermission();

            EntityBase sourceEntity;
            // An invalid or unknown parent is not an error here; the call simply does nothing.
            if (!this.IsValidSource(parent, out sourceEntity).Succeeded)
            {
                return Result.Success;
            }

            // Copied to a list so the input sequence is enumerated only once while the relation
            // changes.
            this.RemoveBiDir(sourceEntity, eN.ToList());

            return Result.Success;
        }

        /// <summary>
        /// Determines whether [can clear] [the specified parent] (parent == null clears the whole relation).
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="parent">The parent.</param>
        /// <returns>Result object.</returns>
        public override IResult CanClear(IObjectBase parent)
        {
            this.kernel.TransactionManager.EnsureReadPermission();

            return this.IsValidSource(parent);
        }

        /// <summary>
        /// Clears the given relation source (removes all children/descendants).
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="parent">The parent (if null the whole relations is cleared).</param>
        public override IResult Clear(IObjectBase parent)
        {
            this.kernel.TransactionManager.EnsureWritePermission();

            EntityBase sourceEntity;
            IResult result = this.IsValidSource(parent, out sourceEntity);
            if (!result.Succeeded)
            {
                return result;
            }

            IEnumerable<EntityId> relatedEntitites = sourceEntity.GetRelatedEntities(this.relationSignature);
            if (relatedEntitites != null)
            {
                List<IObjectBase> objectsToClear = relatedEntitites.Cast<IObjectBase>().ToList();

                // Inverse links are removed first, while the source still lists its targets; the
                // targets were copied to a list beforehand because the enumeration comes from the
                // source entity being cleared.
                if (this.inverse != null)
                {
                    foreach (IObjectBase obj in objectsToClear)
                    {
                        EntityBase relatedEntity;

                        if (this.Cache.TryGetEntity(obj, out relatedEntity))
                        {
                            this.inverse.RemoveRelation(relatedEntity, sourceEntity.EntityId);
                        }
                    }
                }

                // Record and cache updates happen only when the clear actually removed something.
                if (sourceEntity.ClearRelatedEntities(this.relationSignature))
                {
                    this.Cache.RemoveSourceEntity(this.relationSignature, sourceEntity.EntityId);

                    // The record is keyed by the parent object passed in, not by the entity id
                    // used elsewhere.
                    this.RecordRemoveOperation(parent, 0, objectsToClear);
                }
            }

            return Result.Success;
        }

        #endregion

        #region IRelationAccessor Helper

        /// <summary>
        /// Sets the inverse relation.
        /// </summary>
        /// <param name="relationAccessor">The relation accessor.</param>
        /// <exception cref="System.InvalidOperationException">Inverse is already set.</exception>
        public void SetInverseRelation(IKernelRelation relationAccessor)
        {
            // The inverse may be set once only; a second call throws.
            if (this.inverse != null)
            {
                throw new InvalidOperationException();
            }

            this.inverse = (IEntityRelationORM)relationAccessor;
        }

        #endregion

        #region IEntityRelation Members

        void IEntityRelation.AddRelation(IObjectBase source, IObjectBase target)
        {
            throw new NotSupportedException();
        }

        void IEntityRelation.RemoveRelation(IObjectBase source, IObjectBase target)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEntityRelationORM Members

        /// <summary>
        /// Adds one relation from the source to the target unchecked.
        /// </summary>
        /// <param name="sourceEntity">The source entitiy.</param>
        /// <param name="target">The target.</param>
        public void AddRelation(EntityBase sourceEntity, EntityId target)
        {
            // Unchecked: no inverse update and no validation; the caller is expected to keep the
            // inverse consistent.
            int insertIndex = sourceEntity.AddRelatedEntity(this.relationSignature, target);

            this.Cache.AddSourceEntity(this.relationSignature, sourceEntity.EntityId);

            this.RecordAddOperation(sourceEntity.EntityId, insertIndex, new IObjectBase[] { target });
        }

        /// <summary>
        /// Removes the one relation from the source to the target.
        /// </summary>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="target">The target.</param>
        public void RemoveRelation(EntityBase sourceEntity, EntityId target)
        {
            int oldIndex = sourceEntity.RemoveRelatedEntity(this.relationSignature, target);

            // Nothing is recorded when the target was not linked.
            if (oldIndex >= 0)
            {
                // The source is removed from the cache's source set once its last link is gone,
                // keeping SourceEntities limited to sources with links.
                if (sourceEntity.GetRelatedEntitiesCount(this.relationSignature) == 0)
                {
                    this.Cache.RemoveSourceEntity(this.relationSignature, sourceEntity.EntityId);
                }

                this.RecordRemoveOperation(sourceEntity.EntityId, oldIndex, new IObjectBase[] { target });
            }
        }

        /// <summary>
        /// Adds the unchecked.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="index">The index.</param>
        /// <param name="targets">The targets.</param>
        public void AddUnchecked(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets)
        {
            EntityBase entity;
            // The TryGetEntity result is not checked; the source is expected to be cached. These
            // unchecked methods make no record and no inverse update.
            this.Cache.TryGetEntity(source, out entity);

            entity.AddRelatedEntities(this.relationSignature, index, targets.Cast<EntityId>());

            this.Cache.AddSourceEntity(this.relationSignature, entity.EntityId);
        }

        /// <summary>
        /// Removes the unchecked.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="index">The index.</param>
        /// <param name="targets">The targets.</param>
        public void RemoveUnchecked(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets)
        {
            EntityBase entity;
            this.Cache.TryGetEntity(source, out entity);

            entity.RemoveRelatedEntities(this.relationSignature, index, targets.Cast<EntityId>());

            // Same rule as RemoveRelation: a source with no remaining links leaves the cache's
            // source set.
            if (entity.GetRelatedEntitiesCount(this.relationSignature) == 0)
            {
                this.Cache.RemoveSourceEntity(this.relationSignature, entity.EntityId);
            }
        }

        #endregion

        /// <summary>
        /// Adds the bi dir.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Duplicate relation between nodes is disallowed!</exception>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="insertIndex">The index.</param>
        /// <param name="targetEntities">The target entities.</param>
        private void AddBiDir(EntityBase sourceEntity, int insertIndex, IEnumerable<EntityBase> targetEntities)
        {
            if (this.relationSignature.Ordered)
            {
                this.AddBiDirOrdered(sourceEntity, insertIndex, targetEntities);
            }
            else
            {
                this.AddBiDirUnordered(sourceEntity, targetEntities);
            }
        }

        /// <summary>
        /// Adds the bi dir ordered.
        /// </summary>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="insertIndex">The index.</param>
        /// <param name="targetEntities">The target entities.</param>
        private void AddBiDirOrdered(EntityBase sourceEntity, int insertIndex, IEnumerable<EntityBase> targetEntities)
        {
            List<IObjectBase> recordedTargets = new List<IObjectBase>();
            List<EntityId> targetEntityIds = new List<EntityId>();

            /* sequence of steps for each target object
             *      BidirCheck 0..n do we have to remove the relation one by one because we need to add a new relation on some inverse relation(s) ?
             *      RemoveRelation - no bidir required
             *      Record undo
             *      TriggerChangedEvent move operation
             *      AddRelation inverse
             */
            foreach (EntityBase target in targetEntities)
            {
                recordedTargets.Add(target.EntityId);
                targetEntityIds.Add(target.EntityId);

                int oldIndex;

                // NOTE: bidirectional check, trying to remove from multi then there might be a target that we cannot add uniquely so we remove the links one by one
                if (this.relationSignature.Inverse != null &&
                    this.relationSignature.Inverse.TargetMultiplictity == Multiplicity.One &&
                    target.IsRelatedEntity(this.relationSignature.Inverse, sourceEntity.EntityId) < 0)
                {
                    // Special case, do not remove but prepare for adding on the inverse side because we may not remove it, but we have to modifiy inverse side...
                    oldIndex = -1;
                }
                else
                {
                    oldIndex = sourceEntity.RemoveRelatedEntity(this.relationSignature, target.EntityId);
                }

                if (oldIndex >= 0)
                {
                    this.RecordRemoveOperation(sourceEntity.EntityId, oldIndex, new IObjectBase[] { target.EntityId });

                    // Removing an entry at or before the insert position shifts later entries left
                    // by one, so the insert position must shift too. Example: list [a,b,c], moving
                    // a before c: follower index 2, a removed at 0, so insertIndex becomes 1 and a
                    // lands between b and c.
                    if (oldIndex <= insertIndex)
                    {
                        insertIndex--;
                    }
                }
                else if (this.inverse != null)
                {
                    this.inverse.AddRelation(target, sourceEntity.EntityId);
                }
            }

            // Add all at once
            if (recordedTargets.Count > 0)
            {
                sourceEntity.AddRelatedEntities(this.relationSignature, insertIndex, targetEntityIds);
                this.Cache.AddSourceEntity(this.relationSignature, sourceEntity.EntityId);

                this.RecordAddOperation(sourceEntity.EntityId, insertIndex, recordedTargets);
            }
        }

        /// <summary>
        /// Adds the bi dir unordered.
        /// </summary>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="targetEntities">The target entities.</param>
        private void AddBiDirUnordered(EntityBase sourceEntity, IEnumerable<EntityBase> targetEntities)
        {
            List<IObjectBase> recordedTargets = new List<IObjectBase>();

            /* sequence of steps for each target object
             *      AddRelation - no bidir required
             *      Record undo
             *      TriggerChangedEvent inserted
             *      AddRelation inverse
             */
            foreach (EntityBase target in targetEntities)
            {
                // A negative result means the target was already linked; such targets are skipped,
                // so neither the inverse link nor the change record gets a duplicate.
                if (sourceEntity.AddRelatedEntity(this.relationSignature, target.EntityId) >= 0)
                {
                    recordedTargets.Add(target.EntityId);

                    if (this.inverse != null)
                    {
                        this.inverse.AddRelation(target, sourceEntity.EntityId);
                    }
                }
            }

            // Add all at once
            if (recordedTargets.Count > 0)
            {
                this.Cache.AddSourceEntity(this.relationSignature, sourceEntity.EntityId);

                // Unordered relations have no position, so the add is recorded at index 0.
                this.RecordAddOperation(sourceEntity.EntityId, 0, recordedTargets);
            }
        }

        /// <summary>
        /// Removes the specified source entity.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="sourceEntity">The source entity.</param>
        /// <param name="objs">The objs.</param>
        private void RemoveBiDir(EntityBase sourceEntity, IEnumerable<IObjectBase> objs)
        {
            foreach (IObjectBase obj in objs)
            {
                EntityBase relatedEntity;
                if (this.Cache.TryGetEntity(obj, out relatedEntity))
                {
                    int oldIndex;

                    // NOTE: bidirectional check, trying to remove from multi then there might be a target that we cannot add uniquely so we remove the links one by one
                    if (this.relationSignature.Inverse != null &&
                        this.relationSignature.Inverse.TargetMultiplictity == Multiplicity.One &&
                        relatedEntity.IsRelatedEntity(this.relationSignature.Inverse, sourceEntity.EntityId) < 0)
                    {
                        oldIndex = -1;
                    }
                    else
                    {
                        oldIndex = sourceEntity.RemoveRelatedEntity(this.relationSignature, relatedEntity.EntityId);
                        if (sourceEntity.GetRelatedEntitiesCount(this.relationSignature) == 0)
                        {
                            this.Cache.RemoveSourceEntity(this.relationSignature, sourceEntity.EntityId);
                        }
                    }

                    if (oldIndex >= 0)
                    {
                        this.RecordRemoveOperation(sourceEntity.EntityId, oldIndex, new IObjectBase[] { relatedEntity.EntityId });

                        if (this.inverse != null)
                        {
                            this.inverse.RemoveRelation(relatedEntity, sourceEntity.EntityId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the bi dir.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Source.</exception>
        /// <param name="sourceEntity">The source entity.</param>
        private void ClearBiDir(EntityBase sourceEntity)
        {
            IEnumerable<EntityId> relatedEntities = sourceEntity.GetRelatedEntities(this.relationSignature);

            if (relatedEntities != null)
            {
                List<IObjectBase> targetEntities = new List<IObjectBase>();

                foreach (var relatedEntity in relatedEntities)
                {
                    // Each target is collected for the record while its inverse link is removed;
                    // targets not found in the cache are still recorded but get no inverse change.
                    targetEntities.Add(relatedEntity);

                    EntityBase target;
                    if (this.inverse != null && this.Cache.TryGetEntity(relatedEntity, out target))
                    {
                        this.inverse.RemoveRelation(target, sourceEntity.EntityId);
                    }
                }

                // An empty related list produces no clear, no cache change and no record.
                if (targetEntities.Any())
                {
                    sourceEntity.ClearRelatedEntities(this.relationSignature);
                    this.Cache.RemoveSourceEntity(this.relationSignature, sourceEntity.EntityId);

                    this.RecordRemoveOperation(sourceEntity.EntityId, 0, targetEntities);
                }
            }
        }

        /// <summary>
        /// Records the add operation.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="index">The index.</param>
        /// <param name="related">The related.</param>
        private void RecordAddOperation(IObjectBase obj, int index, IReadOnlyCollection<IObjectBase> related)
        {
            // The first change in a write phase creates the record and subscribes once to the end
            // of writing; later changes in the same phase only append. The change also goes into
            // the transaction-wide record when one already exists from an earlier write phase.
            if (this.writePhaseChangeRecord == null)
            {
                this.writePhaseChangeRecord = ToManyRelationAccessorChangeRecord.Create(this.kernel.TransactionManager.IsUndoRedoRequired, this.name, this);

                this.writePhaseChangeRecord.RelationAdded(obj, index, related);

                this.kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += this.TransactionLeavesWritingStateEventHandler;

                if (this.transactionChangeRecord != null)
                {
                    this.transactionChangeRecord.RelationAdded(obj, index, related);
                }
            }
            else
            {
                this.writePhaseChangeRecord.RelationAdded(obj, index, related);

                if (this.transactionChangeRecord != null)
                {
                    this.transactionChangeRecord.RelationAdded(obj, index, related);
                }
            }
        }

        /// <summary>
        /// Records the remove operation.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="index">The index.</param>
        /// <param name="related">The related.</param>
        private void RecordRemoveOperation(IObjectBase obj, int index, IReadOnlyCollection<IObjectBase> related)
        {
            // Mirrors RecordAddOperation: the first removal in a write phase creates the record
            // and subscribes once; later removals append. The transaction-wide record, if present,
            // receives the same change.
            if (this.writePhaseChangeRecord == null)
            {
                this.writePhaseChangeRecord = ToManyRelationAccessorChangeRecord.Create(this.kernel.TransactionManager.IsUndoRedoRequired, this.name, this);

                this.writePhaseChangeRecord.RelationRemoved(obj, index, related);

                this.kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += this.TransactionLeavesWritingStateEventHandler;

                if (this.transactionChangeRecord != null)
                {
                    this.transactionChangeRecord.RelationRemoved(obj, index, related);
                }
            }
            else
            {
                this.writePhaseChangeRecord.RelationRemoved(obj, index, related);

                if (this.transactionChangeRecord != null)
                {
                    this.transactionChangeRecord.RelationRemoved(obj, index, related);
                }
            }
        }

        /// <summary>
        /// Transactions leaves writing state event handler.
        /// </summary>
        /// <param name="changeCollection">The change collection.</param>
        private void TransactionLeavesWritingStateEventHandler(IDataAspectChangeCollection changeCollection)
        {
            // On rollback no changed event is raised, but the record is still handed on so the
            // transaction end handler can register it.
            if (!changeCollection.IsForRollback)
            {
                this.TriggerChangedEvent(this.writePhaseChangeRecord);
            }

            // The first write phase's record becomes the transaction record and the end handler is
            // subscribed only then. Later write phases already appended their changes to it
            // directly in the Record methods.
            if (this.transactionChangeRecord == null)
            {
                this.transactionChangeRecord = this.writePhaseChangeRecord;

                this.kernel.TransactionManager.OneShotTransactionEndNotification += this.TransactionEndEventHandler;
            }

            // Cleared so the next change in a new write phase creates a fresh record and
            // subscribes again.
            this.writePhaseChangeRecord = null;
        }

        /// <summary>
        /// Transaction end event handler.
        /// </summary>
        /// <param name="changeCollection">The change collection.</param>
        private void TransactionEndEventHandler(IDataAspectChangeCollection changeCollection)
        {
            ((DataChangeRecord)changeCollection).AddChange(this.name, this, (ISerializableUndoRedoAction)this.transactionChangeRecord);

            // Cleared so the next transaction starts with no shared record.
            this.transactionChangeRecord = null;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.name + " Relation Accessor (-> 0..n)";
        }

        /// <summary>
        /// Determines whether the specified parent is valid source.
        /// </summary>
        /// <param name="source">The parent.</param>
        /// <returns>Result object.</returns>
        private IResult IsValidSource(IObjectBase source)
        {
            EntityBase sourceEntity;
            return this.IsValidSource(source, out sourceEntity);
        }

        /// <summary>
        /// Determines whether the specified source is valid source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="sourceEntity">The source entity to return.</param>
        /// <returns>Result object with internal source entity.</returns>
        private IResult IsValidSource(IObjectBase source, out EntityBase sourceEntity)
        {
            // Valid only when the object is in the cache and its entity type is a source type of
            // this relation.
            return this.Cache.TryGetEntity(source, out sourceEntity) && this.relationSignature.IsSource(sourceEntity.EntityType)
                       ? Result.Success
                       : Result.Error;
        }

        /// <summary>
        /// Determines whether [are valid targets] [the specified objs].
        /// </summary>
        /// <param name="objs">The objs.</param>
        /// <returns>Result object.</returns>
        private IResult AreValidTargets(IEnumerable<IObjectBase> objs)
        {
            IEnumerable<EntityBase> targetEntites;
            return this.AreValidTargets(objs, out targetEntites);
        }

        /// <summary>
        /// Determines whether [are valid targets] [the specified objs].
        /// </summary>
        /// <param name="objs">The objs.</param>
        /// <param name="targetEntities">The target entities.</param>
        /// <returns>Result object with the internal target entities.</returns>
        private IResult AreValidTargets(IEnumerable<IObjectBase> objs, out IEnumerable<EntityBase> targetEntities)
        {
            List<EntityBase> entities = new List<EntityBase>();

            // Duplicate inputs are dropped, so each target is linked at most once per call. The
            // first unknown object or object of a non-target type makes the whole set fail and
            // nothing is returned.
            foreach (IObjectBase obj in objs.Distinct())
            {
                EntityBase target;
                if (!this.Cache.TryGetEntity(obj, out target) || !this.relationSignature.IsTarget(target.EntityType))
                {
                    targetEntities = null;
                    return Result.Error;
                }
                else
                {
                    entities.Add(target);
                }
            }

            targetEntities = entities;
            return Result.Success;
        }

        /// <summary>
        /// Determines whether the specified object is valid object.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="obj">The object.</param>
        /// <param name="newChildren">The new childen.</param>
        /// <param name="insertIndex">The resulting settle index.</param>
        /// <returns>Result object to true if the object is a valid target index.</returns>
        private IResult IsValidFollower(EntityBase source, IObjectBase obj, IEnumerable<IObjectBase> newChildren, out int insertIndex)
        {
            EntityId objEntityId;
            // A follower that cannot be resolved, including null, means append at the end, so
            // insertIndex is the current child count.
            if (this.Cache.TryGetEntityId(obj, out objEntityId))
            {
                insertIndex = source.IsRelatedEntity(this.relationSignature, objEntityId);
                // A known follower must already be a child of this source; its position becomes
                // the insert index.
                if (insertIndex == -1)
                {
                    return Result.Error;
                }

                // The follower may not be one of the objects being added, because it has to stay
                // in place as the anchor for the insert.
                if (newChildren.Any(child => child == obj))
                {
                    return Result.Error;
                }
            }
            else
            {
                insertIndex = source.GetRelatedEntitiesCount(this.relationSignature);
            }

            return Result.Success;
        }

        /// <summary>
        /// Determines whether the specified object is valid object.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="obj">The object.</param>
        /// <param name="newChildren">The new children.</param>
        /// <returns>Result object to true if the object is a valid target index.</returns>
        private IResult IsValidFollower(EntityBase source, IObjectBase obj, IEnumerable<IObjectBase> newChildren)
        {
            int insertIndex;
            return this.IsValidFollower(source, obj, newChildren, out insertIndex);
        }
    }
}
