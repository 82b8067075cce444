/*
 * Represents a relation entity, meta or not, from a source set of entity types to a target set,
 * with a target multiplicity, a version, an optional inverse and a relation accessor that can be
 * attached only once. Assigning Source or Target subscribes to that set's Changed event and builds
 * a bool array indexed by TypeId. Types added to the set later are registered on the entity type
 * as outgoing or incoming relations, and the array grows to fit them. IsSource and IsTarget answer
 * from these arrays. The static helpers turn a relation into one-element sequences, or into its
 * accessor's source entities, and return empty for any other object. The nested accessor classes
 * expose fields as named meta-model properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Function;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    /// <summary>
    /// Specializes to meta-relations and non-meta relations
    /// </summary>
    internal class Relation : EntityBase, IModelPartElement
    {
        private readonly string name;
        private IEntityTypeSet source;
        private IEntityTypeSet target;
        private readonly Multiplicity targetMultiplicity;
        private Relation inverse;
        private bool isMainDirection;
        private readonly double version;
        private readonly bool isMetaRelation;
        private IKernelRelation relationAccessor;

        /// <summary>
        /// Indexed by TypeId; true marks a member type. It stays null until Source is first
        /// assigned, and while null IsSource answers true for every type.
        /// </summary>
        private bool[] sourceEntityTypes;
        private bool[] targetEntityTypes;

        #region CTOR
        /// <summary>
        /// Source, target, inverse and accessor start unset and are assigned afterwards; every
        /// relation starts as the main direction.
        /// </summary>
        internal Relation(long id, string name, Multiplicity targetMult, double version, bool isMetaRelation) : base(id)
        {
            this.name = name;
            targetMultiplicity = targetMult;
            this.version = version;
            this.isMetaRelation = isMetaRelation;
            isMainDirection = true;
        }
        #endregion

        #region helper functions
        internal static IEnumerable<IObjectBase> GetSource(IObjectBase obj)
        {
            if (!(obj is Relation)) yield break;
            // Yields exactly one element, the current Source, even when that is null.
            yield return ((Relation)obj).Source;
        }

        internal static IEnumerable<IObjectBase> GetTarget(IObjectBase obj)
        {
            if (!(obj is Relation)) yield break;
            yield return ((Relation)obj).Target;
        }

        internal static IEnumerable<IObjectBase> GetInverseRelation(IObjectBase obj)
        {
            if (!(obj is Relation)) yield break;
            yield return ((Relation)obj).Inverse;
        }

        internal static IEnumerable<IObjectBase> GetSourceEntities(IObjectBase obj)
        {
            // Not an iterator, so the accessor is read when called rather than when enumerated; it
            // requires RelationAccessor to be set.
            if (!(obj is Relation)) return System.Linq.Enumerable.Empty<IObjectBase>();
            return ((Relation) obj).RelationAccessor.SourceEntities;
        }
        #endregion

        public IKernelRelation RelationAccessor
        {
            get { return relationAccessor; }
            set
            {
                // The accessor can be set only once; a second assignment throws, and the first
                // links the accessor back to this relation.
                if (relationAccessor != null) throw new InvalidOperationException();
                relationAccessor = value;
                relationAccessor.Entity = this;
            }
        }

        public string Name => name;

        public IEntityTypeSet Source
        {
            get { return source; }
            set
            {
                // The handler is detached from the previous set first, so that set's later changes
                // no longer touch this relation's cache. Assigning null only detaches and keeps
                // the old array.
                if (source !=null) source.Changed -= SourceChanged;
                source = value;
                if (source != null)
                {
                    source.Changed += SourceChanged;
                    // Existing member types only fill the cache here; the AddToOutgoingRelations
                    // call is made only for types added after assignment, in SourceChanged.
                    InitSourceEntityTypesCache();
                }
            }
        }

        public IEntityTypeSet Target
        {
            get { return target; }
            set
            {
                if (target != null) target.Changed -= TargetChanged;
                target = value;
                if (target != null)
                {
                    target.Changed += TargetChanged;
                    InitTargetEntityTypesCache();
                }
            }
        }

        public Multiplicity TargetMultiplictity => targetMultiplicity;

        public Relation Inverse
        {
            get { return inverse; }
            set { inverse = value; }
        }

        /// <summary>
        /// true if it is the direct relation <see cref="IModelReader.GetEntities{SOURCE,TARGET}"/>, false if it is the inverse relation
        /// </summary>
        internal bool IsMainDirection
        {
            get { return isMainDirection; }
            set { isMainDirection = value; }
        }

        public double Version => version;

        /// <summary>Whether each entity's related entities keep their order (meta relations: no).</summary>
        internal bool Ordered => (relationAccessor as ToManyRelation)?.Ordered ?? false;

        internal override bool IsMetaEntity => isMetaRelation;

        public ModelPart ModelPart { get; set; }

        internal bool IsSource(EntityType entityType)
        {
            if (sourceEntityTypes == null) return true; // dynamic check needed
            int id = entityType.TypeId;
            // A TypeId beyond the array is not a member. Example: the array has length 6 and type
            // id 9 is queried; the result is false.
            return id < sourceEntityTypes.Length && sourceEntityTypes[id];
        }

        internal bool IsTarget(EntityType entityType)
        {
            if (targetEntityTypes == null) return true; // dynamic check needed
            int id = entityType.TypeId;
            return id < targetEntityTypes.Length && targetEntityTypes[id];
        }

        private void InitSourceEntityTypesCache()
        {
            // Sorting by descending TypeId makes First the largest id, which sets the array
            // length. Example: ids {2, 5} give length 6 with slots 2 and 5 true. An empty set
            // gives length 0, so IsSource is false for every type, unlike the null case.
            var orderedEntityTypes = source.GetEntityTypes().OrderByDescending(entityType => entityType.TypeId);
            sourceEntityTypes = new bool[orderedEntityTypes.Any() ? orderedEntityTypes.First().TypeId+1 : 0];
            foreach (var type in orderedEntityTypes)
            {
                sourceEntityTypes[type.TypeId] = true;
            }
        }

        private void InitTargetEntityTypesCache()
        {
            var orderedEntityTypes = target.GetEntityTypes().OrderByDescending(entityType => entityType.TypeId);
            targetEntityTypes = new bool[orderedEntityTypes.Any() ? orderedEntityTypes.First().TypeId+1 : 0];
            foreach (var type in orderedEntityTypes)
            {
                targetEntityTypes[type.TypeId] = true;
            }
        }

        /// <summary>
        /// The cache is passed by ref so the new array from Array.Resize replaces the field.
        /// Example: length 6 and id 9 give a resize to 10; existing flags are kept, and slot 9 is
        /// set.
        /// </summary>
        private void AddToCache(EntityType entityType, ref bool[] cache)
        {
            int id = entityType.TypeId;
            int cacheLen = cache.Length;
            if (id >= cacheLen) Array.Resize(ref cache, id + 1);
            cache[id] = true;
        }

        private void SourceChanged(object sender, EntityTypeSetChangedEventArgs args)
        {
            // Only added types are handled; nothing in this class ever resets a cache flag to
            // false.
            foreach (EntityType et in args.AddedEntityTypes)
            {
                et.AddToOutgoingRelations(this);
                // The handler is attached only after the cache array exists, so the array is
                // non-null here.
                AddToCache(et, ref sourceEntityTypes);
            }
        }

        private void TargetChanged(object sender, EntityTypeSetChangedEventArgs args)
        {
            foreach (EntityType et in args.AddedEntityTypes)
            {
                et.AddToIncomingRelations(this);
                AddToCache(et, ref targetEntityTypes);
            }
        }

        /// <summary>
        /// Appends the name and the target multiplicity in brackets to the base text.
        /// </summary>
        public override string ToString() => base.ToString() + " [" + name + " (" + targetMultiplicity + ")]";

        public class NameAccessor : MetaModelPropertyAccessorBase<string, Relation>
        {
            public NameAccessor(DataKernel kernel, EntityBase entityType)
                : base(kernel, "Name", (Relation rel) => rel.name)
            {
            }
        }

        /// <summary>
        /// Exposes the multiplicity as its string form under the property name "Cardinality".
        /// </summary>
        public class TargetMultiplicityAccessor : MetaModelPropertyAccessorBase<string, Relation>
        {
            public TargetMultiplicityAccessor(DataKernel kernel, EntityBase entityType)
                : base(kernel, "Cardinality", (Relation rel) => rel.targetMultiplicity.ToString())
            {
            }
        }

        public class IsMainDirectionAccessor : MetaModelPropertyAccessorBase<bool, Relation>
        {
            public IsMainDirectionAccessor(DataKernel kernel, EntityBase entityType)
                : base(kernel, "IsMainDirection", (Relation rel) => rel.isMainDirection)
            {
            }
        }

        public class VersionAccessor : MetaModelPropertyAccessorBase<double, Relation>
        {
            public VersionAccessor(DataKernel kernel, EntityBase entityType)
                : base(kernel, "Version", (Relation rel) => rel.version)
            {
            }
        }

        /// <summary>
        /// Reports Bool3.False for every relation, whatever its state.
        /// </summary>
        public class IsDeletedAccessor : MetaModelPropertyAccessorBase<torneTec.Common.Foundation.FundamentalTypes.Bool3, Relation>
        {
            public IsDeletedAccessor(DataKernel kernel, EntityBase entityType)
                : base(kernel, "IsDeleted", (Relation prop) => torneTec.Common.Foundation.FundamentalTypes.Bool3.False)
            {
            }
        }

        public class IsMetaEntityAccessor : MetaModelPropertyAccessorBase<bool, Relation>
        {
            /// <summary>
            /// Published under the name "MetaEntity", and reports the same flag as IsMetaEntity.
            /// </summary>
            public IsMetaEntityAccessor(DataKernel kernel, EntityBase entityType)
                : base(kernel, "MetaEntity", (Relation rel) => rel.isMetaRelation)
            {
            }
        }
    }
}
