/*
 * Models a named, versioned relation between a source set and a target set of entity types, with a
 * target multiplicity, an optional inverse and an accessor that holds the actual links. Setting
 * Source or Target subscribes to that set's Changed event and builds a bool array indexed by
 * TypeId, so IsSource and IsTarget are plain array lookups. Types added to a set later grow the
 * array and register this relation on the entity type as outgoing or incoming. Static helpers wrap
 * single values as sequences for ranged queries, and nested accessor classes publish relation
 * metadata by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
    public class Relation : EntityBase, IModelPartElement
    {
        #region Fields

        private readonly string name;
        private readonly DataKernelBase.Multiplicity targetMultiplicity;
        private readonly double version;
        private readonly bool isMetaRelation;
        private IEntityTypeSet source;
        private IEntityTypeSet target;
        private Relation inverse;
        private bool isMainDirection;

        /// <summary>
        /// Set at most once through RelationAccessor, which also points the accessor back at this
        /// relation.
        /// </summary>
        private DataKernelBase.RelationAccessors.IKernelRelation relationAccessor;
        // Cache on EntityTypes
        private bool[] sourceEntityTypes;
        /// <summary>
        /// Both arrays stay null until the matching set is assigned; index i is true when the
        /// entity type with TypeId i belongs to the set.
        /// </summary>
        private bool[] targetEntityTypes;

        #endregion

        #region Constructor

        public Relation(long id, string name, DataKernelBase.Multiplicity targetMult, double version, bool isMetaRelation, DataKernelBase.RelationAccessors.RelationImplementation.Value relationImplementation) : base(id)
        {
            this.name = name;
            this.targetMultiplicity = targetMult;
            this.version = version;
            this.isMetaRelation = isMetaRelation;
            this.isMainDirection = true;

            // A default multiplicity makes the relation unordered whatever the implementation
            // says; otherwise ordering comes from the implementation value.
            if (targetMultiplicity == default(DataKernelBase.Multiplicity))
            {
                Ordered = false;
                return;
            }
            Ordered = DataKernelBase.RelationAccessors.RelationImplementation.IsOrdered(relationImplementation);
        }

        #endregion

        #region Static - Ranged Relation Helper
        /// <summary>
        /// Each of these helpers yields nothing for a non-Relation and exactly one item otherwise,
        /// which may be null when that property is unset.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetSource(IObjectBase obj)
        {
            if (!(obj is Relation)) { yield break; }
            yield return ((Relation)obj).Source;
        }

        internal static IEnumerable<IObjectBase> GetTarget(IObjectBase obj)
        {
            if (!(obj is Relation)) { yield break; }
            yield return ((Relation)obj).Target;
        }

        internal static IEnumerable<IObjectBase> GetInverseRelation(IObjectBase obj)
        {
            if (!(obj is Relation)) { yield break; }
            yield return ((Relation)obj).Inverse;
        }

        
        /// <summary>
        /// Non-relations give an empty sequence; for a relation the accessor is read directly, so
        /// it must already have been set.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetSourceEntities(IObjectBase obj)
        {
            return (obj is Relation)
                ? ((Relation)obj).RelationAccessor.SourceEntities
                : Enumerable.Empty<IObjectBase>();
        }
        #endregion

        #region Public

        public DataKernelBase.RelationAccessors.IKernelRelation RelationAccessor
        {
            get
            {
                return this.relationAccessor;
            }
            set
            {
                // A second assignment throws InvalidOperationException, keeping the link between
                // accessor and relation one to one.
                if (this.relationAccessor != null)
                    throw new InvalidOperationException();
                this.relationAccessor = value;
                relationAccessor.Entity = this;
            }
        }


        public string Name
        {
            get { return this.name; }
        }

        public IEntityTypeSet Source
        {
            get { return this.source; }
            // Unsubscribing from the old set first stops a replaced set from still updating this
            // relation's cache; the cache is then rebuilt from scratch from the new set.
            set
            {
                if (this.source != null)
                {
                    source.Changed -= SourceChanged;
                }
                this.source = value;
                if (this.source != null)
                {
                    source.Changed += SourceChanged;
                    InitSourceEntityTypesCache();
                }
            }
        }
        public IEntityTypeSet Target
        {
            get { return this.target; }
            // Mirrors the Source setter for the target side.
            set
            {
                if (this.target != null)
                {
                    target.Changed -= TargetChanged;
                }
                this.target = value;
                if (this.target != null)
                {
                    target.Changed += TargetChanged;
                    InitTargetEntityTypesCache();
                }
            }
        }

        public DataKernelBase.Multiplicity TargetMultiplictity
        {
            get { return this.targetMultiplicity; }
        }

        public Relation Inverse
        {
            get { return this.inverse; }
            set { this.inverse = value; }
        }

        public bool IsMainDirection
        {
            get { return isMainDirection; }
            set { this.isMainDirection = value; }
        }

        public double Version
        {
            get { return this.version; }
        }

        /// <summary>
        /// Fixed at construction from the isMetaRelation flag.
        /// </summary>
        internal override bool IsMetaEntity
        {
            get { return this.isMetaRelation; }
        }

        public bool Ordered
        {
            get; set;
        }

        public ModelPart ModelPart
        {
            get; set;
        }

        #endregion

        #region Internal

        /// <summary>
        /// With no cache yet, any type is accepted; an empty set gives a zero-length array, which
        /// rejects every type. Example: source types with TypeIds 2 and 5 give an array of length
        /// 6, so TypeId 5 is true, 3 is false, and 7 is false because it lies beyond the end.
        /// </summary>
        internal bool IsSource(EntityType entityType)
        {
            if (this.sourceEntityTypes == null) // Source can be null (link combination entities)
            {
                return true;
            }
            var typeId = entityType.TypeId;
            return typeId < this.sourceEntityTypes.Length && this.sourceEntityTypes[typeId];
        }

        internal bool IsTarget(EntityType entityType)
        {
            if (this.targetEntityTypes == null) // Target can be null (link combination entities)
            {
                return true;
            }
            var typeId = entityType.TypeId;
            return typeId < this.targetEntityTypes.Length && this.targetEntityTypes[typeId];
        }
        #endregion

        #region Private

        private void InitSourceEntityTypesCache()
        {
            // Sorting descending puts the largest TypeId first, which sizes the array; the query
            // is lazy, so Any, First and the loop each evaluate it again.
            IEnumerable<EntityType> entityTypes = this.source.GetEntityTypes().OrderByDescending(entityType => entityType.TypeId);
            this.sourceEntityTypes = new bool[entityTypes.Any() ? entityTypes.First().TypeId + 1 : 0];
            foreach (var entityType in entityTypes)
            {
                this.sourceEntityTypes[entityType.TypeId] = true;
            }
        }

        private void InitTargetEntityTypesCache()
        {
            IEnumerable<EntityType> entityTypes = this.target.GetEntityTypes().OrderByDescending(entityType => entityType.TypeId);
            this.targetEntityTypes = new bool[entityTypes.Any() ? entityTypes.First().TypeId + 1 : 0];
            foreach (var entityType in entityTypes)
            {
                this.targetEntityTypes[entityType.TypeId] = true;
            }
        }

        /// <summary>
        /// Takes the array by ref so Array.Resize can replace the field itself; for example a
        /// length-6 cache and TypeId 9 are resized to length 10 before index 9 is set.
        /// </summary>
        private void AddToCache(EntityType entityType, ref bool[] cache)
        {
            var typeId = entityType.TypeId;
            var length = cache.Length;
            if (typeId >= length) { Array.Resize(ref cache, typeId + 1); }
            cache[entityType.TypeId] = true;
        }

        /// <summary>
        /// For each newly added source type, registers this relation as outgoing on that type and
        /// marks it in the cache; the array exists here because the same setter call that attaches
        /// this handler also builds it.
        /// </summary>
        private void SourceChanged(object sender, EntityTypeSetChangedEventArgs args)
        {
            foreach (var entityType in args.AddedEntityTypes)
            {
                entityType.AddToOutgoingRelations(this);
                AddToCache(entityType, ref this.sourceEntityTypes);
            }
        }

        /// <summary>
        /// Same as SourceChanged for the target side, registering the relation as incoming.
        /// </summary>
        private void TargetChanged(object sender, EntityTypeSetChangedEventArgs args)
        {
            foreach (var entityType in args.AddedEntityTypes)
            {
                entityType.AddToIncomingRelations(this);
                AddToCache(entityType, ref this.targetEntityTypes);
            }
        }

        #endregion

        #region Object

        public override string ToString()
        {
            // Appends the name and target multiplicity in brackets to the base text.
            return base.ToString() + " [" + this.name + " (" + this.targetMultiplicity + ")]";
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Each nested accessor reads one field of a Relation and publishes it under the name
        /// passed to the base constructor.
        /// </summary>
        public class NameAccessor : DataAccessors.MetaModelPropertyAccessorBase<string, Relation>
        {
            public NameAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "Name", rel => rel.name)
            { }
        }

        /// <summary>
        /// Publishes the multiplicity as its string form under the name "Cardinality".
        /// </summary>
        public class TargetMultiplicityAccessor : DataAccessors.MetaModelPropertyAccessorBase<string, Relation>
        {
            public TargetMultiplicityAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "Cardinality", rel => rel.targetMultiplicity.ToString())
            { }
        }

        public class IsMainDirectionAccessor : DataAccessors.MetaModelPropertyAccessorBase<bool, Relation>
        {
            /// <summary>
            /// Published under the name "IsMainDirection".
            /// </summary>
            public IsMainDirectionAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType) : base(kernel, "IsMainDirection", rel => rel.isMainDirection)
            {

            }
        }

        public class VersionAccessor : DataAccessors.MetaModelPropertyAccessorBase<double, Relation>
        {
            public VersionAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "Version", rel => rel.version)
            { }
        }

        /// <summary>
        /// Always reports Bool3.False, whatever the relation's state.
        /// </summary>
        public class IsDeletedAccessor : DataAccessors.MetaModelPropertyAccessorBase<Foundation.FundamentalTypes.Bool3, Relation>
        {
            public IsDeletedAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "IsDeleted", prop => Foundation.FundamentalTypes.Bool3.False)
            { }
        }

        /// <summary>
        /// Published as "MetaEntity" and reads the flag passed to the constructor.
        /// </summary>
        public class IsMetaEntityAccessor : DataAccessors.MetaModelPropertyAccessorBase<bool, Relation>
        {
            public IsMetaEntityAccessor(DataKernelBase.DataKernel kernel, EntityBase entityType)
                : base(kernel, "MetaEntity", rel => rel.isMetaRelation)
            { }
        }

        #endregion
    }
}
