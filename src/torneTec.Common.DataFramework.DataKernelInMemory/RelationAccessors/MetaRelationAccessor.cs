/*
 * Exposes a read-only relation, under a caller-chosen name, whose children for any node come from
 * the delegate given at construction. It has no top nodes and no source entities, and both reads
 * first check read permission with the transaction manager. The owning entity can be set once,
 * while inverse relations and changed events are not supported.
 */
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.RelationAccessor;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors
{
    internal class MetaRelationAccessor : RelationAccessorBase, IKernelRelation
    {
        /// <summary>
        /// Called on every Children call; its sequence is returned unchanged.
        /// </summary>
        readonly Func<IObjectBase, IEnumerable<IObjectBase>> f_children;

        private readonly DataKernelTemplate<DataKernelInMemory> kernel;

        private readonly string name;
        private IObjectBase entity;

        internal MetaRelationAccessor(DataKernelTemplate<DataKernelInMemory> kernel, string name, Func<IObjectBase, IEnumerable<IObjectBase>> childrenFunc)
        {
            this.name = name;
            this.kernel = kernel;

            this.f_children = childrenFunc;
        }

        public DataKernel Kernel => this.kernel;

        public string Name => this.name;

        public IObjectBase Entity
        {
            get
            {
                return this.entity;
            }
            set
            {
                // The entity can be assigned once. A second assignment throws even with the same
                // value, while assigning null leaves it unassigned.
                if (this.entity != null)
                {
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
                // There are no top nodes, so the relation is reached only through Children of a
                // known node.
                this.kernel.TransactionManager.EnsureReadPermission();
                return Enumerable.Empty<IObjectBase>();
            }
        }

        public override IEnumerable<IObjectBase> Children(IObjectBase t)
        {
            this.kernel.TransactionManager.EnsureReadPermission();
            return this.f_children(t);
        }
    }
}
