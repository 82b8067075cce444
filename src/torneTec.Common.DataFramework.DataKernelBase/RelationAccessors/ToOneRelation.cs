/*
 * Keeps a 0..1 relation as a dictionary from each source to its single target and presents it as a
 * forest with no top nodes, where a source has at most one child. Public edits check read or write
 * permission and roles, then go through SetBiDir and ClearBiDir, which change this side with
 * AddRelation and RemoveRelation and mirror each step on the inverse. Every recorded change goes
 * into a write-phase change record. When the transaction leaves its writing state, that record
 * raises the changed event and passes to a transaction record, which is handed to the
 * transaction's change collection at the end. The Unchecked methods skip all of this so change
 * records can replay undo and redo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase.UndoRedo;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;

namespace torneTec.Common.DataFramework.DataKernelBase.RelationAccessors
{
    /// <summary>
    /// A relation that relates each entity to at most one other (multiplicity 0..1), for any
    /// kernel. Sources and targets must be of the types of the relation's source and target
    /// roles, as the kernel's "Source", "Target" and "EntityTypeSetEntityTypes" relations give them.
    /// Changes are recorded for undo and keep the inverse relation in step.
    /// </summary>
    public class ToOneRelation : RelationAccessorBase, IEntityRelation
    {
        /// <summary>
        /// Supplies the transaction manager, the entity type of an object and the role relations
        /// that IsOfRole reads.
        /// </summary>
        private readonly DataKernel kernel;
        private readonly string name;
        /// <summary>
        /// Maps a source to its one target. A source without a target has no key, so SourceEntities
        /// lists exactly the sources that have a child.
        /// </summary>
        private readonly Dictionary<IObjectBase, IObjectBase> targets = new Dictionary<IObjectBase, IObjectBase>();
        /// <summary>
        /// Stays null until the kernel sets it; while it is null, IsOfRole accepts any entity type
        /// for both roles.
        /// </summary>
        private IObjectBase entity;
        /// <summary>
        /// Stays null until SetInverseRelation runs; every step that mirrors a change is skipped
        /// while it is null.
        /// </summary>
        private IEntityRelation inverse;
        /// <summary>
        /// Created by the first recorded change of a write phase and reset to null when the
        /// transaction leaves its writing state.
        /// </summary>
        private IToManyRelationAccessorChangeRecord writePhaseChangeRecord;
        /// <summary>
        /// The first write phase's record, kept until the transaction ends. Record also writes into
        /// it, so changes from later write phases of the same transaction build up here as well.
        /// </summary>
        private IToManyRelationAccessorChangeRecord transactionChangeRecord;

        public ToOneRelation(DataKernel kernel, string name)
        {
            this.kernel = kernel;
            this.name = name;
        }

        public DataKernel Kernel => kernel;

        public string Name => name;

        public IObjectBase Entity
        {
            get { return entity; }
            set
            {
                // Any second assignment throws, even one with the same value.
                if (entity != null)
                {
                    throw new InvalidOperationException();
                }
                entity = value;
            }
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate it while the relation changes.
        /// </summary>
        public IEnumerable<IObjectBase> SourceEntities => targets.Keys.ToList();

        public override IRelationAccessor InverseRelation => inverse;

        public void SetInverseRelation(IKernelRelation relation)
        {
            // A second call throws, and the cast throws if the inverse is not an IEntityRelation.
            if (inverse != null)
            {
                throw new InvalidOperationException();
            }
            inverse = (IEntityRelation)relation;
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get
            {
                kernel.TransactionManager.EnsureReadPermission();
                // No node counts as a top node; a target can be reached only through Children of a
                // known source.
                return Enumerable.Empty<IObjectBase>();
            }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            kernel.TransactionManager.EnsureReadPermission();
            IObjectBase target;
            // A null t gives an empty result without a dictionary lookup, because Dictionary
            // throws on a null key.
            return t != null && targets.TryGetValue(t, out target) ? new[] { target } : Enumerable.Empty<IObjectBase>();
        }

        #region changes

        public override IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            kernel.TransactionManager.EnsureReadPermission();
            // Allows at most one distinct object, and every object must have the Target role. [a,
            // a] passes when a has the right type, [a, b] fails, and an empty sequence passes
            // because All is true on empty input.
            return Result.Get(eN.Distinct().Count() <= 1 && eN.All(o => IsOfRole(o, "Target")));
        }

        /// <summary>More than one child, or a parent that has another child already, breaks the multiplicity.</summary>
        public override IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            List<IObjectBase> children = eN.Distinct().ToList();
            // Checks the child count, the child types and the parent's Source role before looking
            // at the existing target.
            if (!CanAdd(children).Succeeded || !IsOfRole(parent, "Source"))
            {
                return Result.Error;
            }
            IObjectBase current;
            // Succeeds when nothing is added, when the parent has no target yet, or when the given
            // child already is its target. With parent→x, adding [x] succeeds and adding [y]
            // fails.
            return Result.Get(children.Count == 0 || !targets.TryGetValue(parent, out current) || current == children[0]);
        }

        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            kernel.TransactionManager.EnsureWritePermission();
            List<IObjectBase> children = eN.Distinct().ToList();
            IResult result = CanAdd(children, parent, follower);
            // Add never replaces a target. If the parent has one, CanAdd has already shown it is
            // the same child, so nothing changes. An empty sequence succeeds and changes nothing.
            if (result.Succeeded && children.Count == 1 && !targets.ContainsKey(parent))
            {
                SetBiDir(parent, children[0]);
            }
            return result;
        }

        public override IResult CanSet(IObjectBase parent, IEnumerable<IObjectBase> children)
        {
            kernel.TransactionManager.EnsureReadPermission();
            // Unlike CanAdd with a parent, this ignores any current target, because Set replaces
            // it.
            return Result.Get(IsOfRole(parent, "Source") && CanAdd(children).Succeeded);
        }

        /// <summary>Replaces the child of parent (none for an empty sequence).</summary>
        public override IResult Set(IObjectBase parent, IEnumerable<IObjectBase> children)
        {
            kernel.TransactionManager.EnsureWritePermission();
            List<IObjectBase> list = children.Distinct().ToList();
            IResult result = CanSet(parent, list);
            if (result.Succeeded)
            {
                if (list.Count == 0)
                {
                    ClearBiDir(parent);
                }
                else
                {
                    // SetBiDir returns at once when list[0] already is the target, so setting the
                    // same value records nothing.
                    SetBiDir(parent, list[0]);
                }
            }
            return result;
        }

        public override IResult CanRemove(IEnumerable<IObjectBase> eN)
        {
            // Removing is always allowed, because Remove ignores anything that is not the current
            // target.
            return Result.Success;
        }

        public override IResult CanRemove(IEnumerable<IObjectBase> eN, IObjectBase parent)
        {
            return Result.Success;
        }

        public override IResult Remove(IEnumerable<IObjectBase> eN, IObjectBase parent)
        {
            kernel.TransactionManager.EnsureWritePermission();
            IObjectBase current;
            // Clears only when the parent's current target is among eN. Other objects and a null
            // parent are ignored, and the call still succeeds.
            if (parent != null && targets.TryGetValue(parent, out current) && eN.Contains(current))
            {
                ClearBiDir(parent);
            }
            return Result.Success;
        }

        public override IResult CanClear(IObjectBase parent)
        {
            // Clearing a parent that has no target is allowed and changes nothing.
            return Result.Get(IsOfRole(parent, "Source"));
        }

        public override IResult Clear(IObjectBase parent)
        {
            kernel.TransactionManager.EnsureWritePermission();
            // A null parent is skipped, because the dictionary lookup would throw.
            if (parent != null)
            {
                ClearBiDir(parent);
            }
            return Result.Success;
        }

        /// <summary>Relates source to target only; an earlier target of source leaves the inverse.</summary>
        public void AddRelation(IObjectBase source, IObjectBase target)
        {
            IObjectBase current;
            if (targets.TryGetValue(source, out current))
            {
                if (current == target)
                {
                    // Relating a source to its current target records nothing.
                    return;
                }
                // The removal of the old pair is recorded before the new pair is added, so
                // replaying the record backwards removes the new target and then restores the old
                // one.
                RemoveRelation(source, current);
                if (inverse != null)
                {
                    inverse.RemoveRelation(current, source);
                }
            }
            targets[source] = target;
            // The dictionary is updated before the change is recorded; the inverse is not told
            // about the new target here.
            Record(true, source, target);
        }

        public void RemoveRelation(IObjectBase source, IObjectBase target)
        {
            IObjectBase current;
            // Acts only when target matches the stored one, so removing a pair that does not exist
            // records nothing.
            if (targets.TryGetValue(source, out current) && current == target)
            {
                targets.Remove(source);
                Record(false, source, target);
            }
        }

        public void AddUnchecked(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> related)
        {
            // Ignores index and takes the first of related; First throws on an empty collection.
            targets[source] = related.First();
        }

        public void RemoveUnchecked(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> related)
        {
            // Removes whatever target the source has, whatever related holds.
            targets.Remove(source);
        }

        private void SetBiDir(IObjectBase parent, IObjectBase child)
        {
            IObjectBase current;
            if (targets.TryGetValue(parent, out current) && current == child)
            {
                return;
            }
            // Order: drop the old pair on both sides, then add on this side, then on the inverse.
            // From a→x, setting a→y removes a→x, the inverse drops x→a, a→y is added and the
            // inverse adds y→a.
            ClearBiDir(parent);
            AddRelation(parent, child);
            if (inverse != null)
            {
                inverse.AddRelation(child, parent);
            }
        }

        private void ClearBiDir(IObjectBase parent)
        {
            IObjectBase current;
            if (targets.TryGetValue(parent, out current))
            {
                RemoveRelation(parent, current);
                if (inverse != null)
                {
                    inverse.RemoveRelation(current, parent);
                }
            }
        }

        #endregion

        /// <summary>True when obj is an entity whose type the role of the relation admits (any type when the role is open).</summary>
        private bool IsOfRole(IObjectBase obj, string role)
        {
            // An object that the kernel gives no entity type for never fits a role.
            IObjectBase type = kernel.GetAssociatedEntityType(obj);
            if (type == null)
            {
                return false;
            }
            // The relation entity's child in the role relation ("Source" or "Target") is the set
            // of allowed types; when there is no set, any type fits.
            IObjectBase typeSet = entity == null ? null : kernel.GetRelationAccessor(role).Children(entity).FirstOrDefault();
            return typeSet == null || kernel.GetRelationAccessor("EntityTypeSetEntityTypes").Children(typeSet).Contains(type);
        }

        private void Record(bool added, IObjectBase source, IObjectBase target)
        {
            if (writePhaseChangeRecord == null)
            {
                // The notification fires once, so each new write phase subscribes again when it
                // creates its record.
                writePhaseChangeRecord = ToManyRelationAccessorChangeRecord.Create(kernel.TransactionManager.IsUndoRedoRequired, name, this);
                kernel.TransactionManager.OneShotTransactionLeavesWritingStateNotification += TransactionLeavesWritingState;
            }
            var related = new[] { target };
            // Each change goes into both records, and index 0 is used because a to-one relation
            // has a single position per source.
            foreach (var record in new[] { writePhaseChangeRecord, transactionChangeRecord })
            {
                if (record == null)
                {
                    continue;
                }
                if (added)
                {
                    record.RelationAdded(source, 0, related);
                }
                else
                {
                    record.RelationRemoved(source, 0, related);
                }
            }
        }

        private void TransactionLeavesWritingState(IDataAspectChangeCollection changeCollection)
        {
            // Leaving the writing state for a rollback raises no event, but the record still moves
            // on as usual.
            if (!changeCollection.IsForRollback)
            {
                TriggerChangedEvent(writePhaseChangeRecord);
            }
            // Only the first write phase supplies the transaction record and subscribes to the end
            // notification; later phases already write into it through Record.
            if (transactionChangeRecord == null)
            {
                transactionChangeRecord = writePhaseChangeRecord;
                kernel.TransactionManager.OneShotTransactionEndNotification += TransactionEnd;
            }
            writePhaseChangeRecord = null;
        }

        private void TransactionEnd(IDataAspectChangeCollection changeCollection)
        {
            ((Transactions.DataChangeRecord)changeCollection).AddChange(name, this, transactionChangeRecord);
            // Reset so the next transaction starts a fresh record.
            transactionChangeRecord = null;
        }

        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            var e = new SimpleForestChangedEventArgs<IObjectBase>();
            // Top nodes never change because there are none; children changed where
            // changedFunction is true, and metadata never changes.
            e.SetTopNodesChanged(false);
            e.SetChildrenChanged(changedFunction);
            e.SetMetaDataChanged(ChangedFunctions.NothingChanged);
            RaiseEvent(e);
        }

        public override string ToString()
        {
            return name + " Relation Accessor (-> 0..1)";
        }
    }
}
