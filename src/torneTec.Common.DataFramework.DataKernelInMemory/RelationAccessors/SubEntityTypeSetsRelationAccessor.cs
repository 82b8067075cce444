/*
 * Relates an entity type set to its sub entity type sets, under the fixed name SubEntityTypeSets.
 * Children reads an EntityTypeSet's SubEntityTypeSets. Add places entity types and entity type
 * sets under a parent set once the CanAdd checks pass. The relation has no top nodes and an entity
 * that can be set once, and it does not support inverses or changed events.
 */
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors
{
    internal class SubEntityTypeSetsRelationAccessor : RelationAccessorBase, IKernelRelation
    {
        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        private IObjectBase entity;

        internal SubEntityTypeSetsRelationAccessor(DataKernelTemplate<DataKernelInMemory> kernel)
        {
            this.kernel = kernel;
        }

        public DataKernel Kernel => this.kernel;

        public string Name => "SubEntityTypeSets";

        public IObjectBase Entity
        {
            get
            {
                return this.entity;
            }
            set
            {
                if (this.entity != null)
                {
                    // A second assignment throws; assigning null first leaves it open.
                    throw new InvalidOperationException();
                }

                this.entity = value;
            }
        }

        public IEnumerable<IObjectBase> SourceEntities => Enumerable.Empty<IObjectBase>();

        public void SetInverseRelation(IKernelRelation relation)
        {
            throw new NotSupportedException();
        }

        public void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction)
        {
            throw new NotSupportedException();
        }

        public override IEnumerable<IObjectBase> TopNodes
        {
            get
            {
                // Reads require read permission, and there are no top nodes to return.
                this.kernel.TransactionManager.EnsureReadPermission();
                return Enumerable.Empty<IObjectBase>();
            }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            this.kernel.TransactionManager.EnsureReadPermission();
            // Any node that is not an EntityTypeSet has no children.
            if (t is EntityTypeSet ett)
            {
                return ett.SubEntityTypeSets.Cast<IObjectBase>();
            }

            return Enumerable.Empty<IObjectBase>();
        }

        public override IResult CanAdd(IEnumerable<IObjectBase> eN)
        {
            // Succeeds when every item implements IEntityTypeSet, so an empty sequence also
            // succeeds.
            if (!eN.Any(obj => !(obj is IEntityTypeSet)))
            {
                return Result.Success;
            }

            return Result.Error;
        }

        public override IResult CanAdd(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            // The parent must also be an IEntityTypeSet. The follower is not used, so position
            // among siblings plays no part.
            var r = CanAdd(eN);
            if (r.Succeeded)
            {
                r = Result.Get(parent is IEntityTypeSet);
            }

            return r;
        }

        /// <summary>
        /// Does nothing unless CanAdd succeeds, and returns that result either way. eN is
        /// enumerated by the check and again by the loop, so it must yield the same items both
        /// times.
        /// </summary>
        public override IResult Add(IEnumerable<IObjectBase> eN, IObjectBase parent, IObjectBase follower)
        {
            var r = CanAdd(eN, parent, follower);

            if (r.Succeeded)
            {
                // The parent is cast to the concrete EntityTypeSet, as are items that are not
                // EntityType.
                var ett = (EntityTypeSet)parent;

                foreach (var obj in eN)
                {
                    // EntityType items go to AddEntityType, and all other items go to
                    // AddSubEntityTypeSet.
                    if (obj is EntityType et)
                    {
                        ett.AddEntityType(et);
                    }
                    else
                    {
                        ett.AddSubEntityTypeSet((EntityTypeSet)obj);
                    }
                }
            }

            return r;
        }
    }
}
