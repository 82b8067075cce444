/*
 * Groups entity types into a named set whose members are either single EntityType objects or other
 * sets, so types can be nested into trees. Membership is not stored flat; it is computed on demand
 * by flattening every member through GetEntityTypes. When a member is added, the set subscribes to
 * the member's Changed event and raises its own Changed with the member's types. Additions
 * anywhere below therefore bubble up to listeners such as a relation's source or target cache.
 * This class offers no way to remove a member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    /// <summary>
    /// A named group of entity types whose members can be types or nested sets.
    /// </summary>
    internal class EntityTypeSet : EntityBase, IEntityTypeSet
    {
        readonly string name;
        /// <summary>
        /// Set to 0 by the constructor and read only by EntityTypeSetTypeAccessor.
        /// </summary>
        readonly int entityTypeSetType;
        readonly bool isCustomEntityTypeSet;
        /// <summary>
        /// Direct members only; an EntityType entry acts as a one-element set.
        /// </summary>
        List<IEntityTypeSet> subEntityTypeSets;

        /// <summary>
        /// Works on any IEntityTypeSet, including a lone EntityType, and yields nothing for other
        /// objects.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetEntityTypes(IObjectBase obj)
        {
            IEntityTypeSet set = obj as IEntityTypeSet;
            if (set == null)
                return Enumerable.Empty<IObjectBase>();

            return set.GetEntityTypes();
        }

        /// <summary>
        /// Defaults to a non-custom set with no members.
        /// </summary>
        internal EntityTypeSet(long id, string name)
            : this(id, name, false)
        {
        }

        internal EntityTypeSet(long id, string name, bool isCustomEntityTypeSet)
            : this(id, name, isCustomEntityTypeSet, Enumerable.Empty<EntityType>())
        {
        }

        internal EntityTypeSet(long id, string name, bool isCustomEntityTypeSet, IEnumerable<EntityType> entityTypes)
            : base(id)
        {
            this.name = name;
            this.entityTypeSetType = 0;
            this.isCustomEntityTypeSet = isCustomEntityTypeSet;
            // Direct types passed to the constructor are not subscribed to, which has no effect
            // because a single type never raises Changed.
            this.subEntityTypeSets = new List<IEntityTypeSet>(entityTypes.Cast<IEntityTypeSet>());
        }

        /// <summary>
        /// Subscribes to the added set so that changes further down are passed on, then reports the
        /// added set's types as added.
        /// </summary>
        internal void AddSubEntityTypeSet(IEntityTypeSet entityTypeSet)
        {
            this.subEntityTypeSets.Add(entityTypeSet);
            entityTypeSet.Changed += SubSetChanged;
            // Raised after subscribing, with the member's types copied into the args at this
            // moment; adding a set that holds types A and B reports A and B as added.
            OnChanged(new EntityTypeSetChangedEventArgs(entityTypeSet.GetEntityTypes()));
        }

        /// <summary>
        /// Lazy and flattened. A type reached through more than one subset appears more than once.
        /// </summary>
        internal void AddEntityType(EntityType entityType)
        {
            // A type is added as a one-element member; the subscription made for it has no effect
            // because a type's Changed accessors drop handlers.
            AddSubEntityTypeSet(entityType);
        }

        public IEnumerable<EntityType> GetEntityTypes()
        {
            // Deferred: each enumeration re-reads the current members, so the result reflects
            // later additions.
            return this.subEntityTypeSets.SelectMany(ets => ets.GetEntityTypes());
        }

        public bool Contains(EntityType entityType)
        {
            // Walks the whole flattened tree on every call.
            return GetEntityTypes().Contains(entityType);
        }

        public event EventHandler<EntityTypeSetChangedEventArgs> Changed;

        internal string Name
        {
            get { return this.name; }
        }

        public IEnumerable<IEntityTypeSet> SubEntityTypeSets
        {
            get { return this.subEntityTypeSets; }
        }

        protected virtual void OnChanged(EntityTypeSetChangedEventArgs args)
        {
            // Raised only if someone has subscribed; with no subscribers the change goes
            // unreported.
            if (Changed != null)
                Changed(this, args);
        }

        private void SubSetChanged(object sender, EntityTypeSetChangedEventArgs args)
        {
            // Passes the member's args on unchanged, with this set as sender, so the added types
            // travel up each level of nesting.
            OnChanged(args);
        }

        public override string ToString()
        {
            return base.ToString() + String.Format(" [{0}]", this.name);
        }

        /* accessors */
        public class NameAccessor : MetaModelPropertyAccessorBase<string, EntityTypeSet>
        {
            /// <summary>
            /// Each nested accessor gives the meta model a property name and a getter that reads a
            /// private field of the passed set.
            /// </summary>
            public NameAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base
                (
                    kernel,
                    "Name",
                    (EntityTypeSet typeSet) => { return typeSet.name; }
                )
            {
            }
        }

        public class EntityTypeSetTypeAccessor : MetaModelPropertyAccessorBase<int, EntityTypeSet>
        {
            public EntityTypeSetTypeAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base
                (
                    kernel,
                    "EntityTypeSetType",
                    (EntityTypeSet typeSet) => { return typeSet.entityTypeSetType; }
                )
            {
            }
        }

        /// <summary>
        /// Always reports not deleted.
        /// </summary>
        public class IsDeletedAccessor : MetaModelPropertyAccessorBase<Bool3, EntityTypeSet>
        {
            public IsDeletedAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base
                (
                    kernel,
                    "IsDeleted",
                    (EntityTypeSet prop) => { return Bool3.False; }
                )
            {
            }
        }

        /// <summary>
        /// The accessor is registered under the property name "IsCustomProperty" even though it
        /// reports the custom-set flag.
        /// </summary>
        public class IsCustomEntityTypeSetAccessor : MetaModelPropertyAccessorBase<bool, EntityTypeSet>
        {
            public IsCustomEntityTypeSetAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base
                (
                    kernel,
                    "IsCustomProperty",
                    (EntityTypeSet typeSet) => { return typeSet.isCustomEntityTypeSet; }
                )
            {
            }
        }
    }
}
