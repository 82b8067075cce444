/*
 * Models one entity type of the in-memory kernel. At construction it takes an entity id and a type
 * id from the kernel's complement, then collects properties and relations, owns the set of its
 * entities, and builds one data accessor per property. Properties must be added with AddProperty
 * before Initialize, which fixes the instance type and generator and fills the accessor dictionary
 * keyed by property name and type. The static Get* helpers let callers walk types, properties,
 * relations and custom properties from any IObjectBase. Because it also implements IEntityTypeSet,
 * a single type can stand wherever a set of types is expected, such as a relation's source or
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Misc;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
    /// <summary>
    /// An entity type is itself an entity, and also acts as an entity type set containing just
    /// itself.
    /// </summary>
    public class EntityType : EntityBase, IEntityTypeSet, IObjectBase, IModelPartElement
    {
        readonly DataKernelTemplate<DataKernelInMemory> kernel;
        /// <summary>
        /// Relation indexes its source and target bool caches directly by this id.
        /// </summary>
        readonly int typeId;
        readonly string name;
        readonly double version;
        readonly bool isMetaType;
        readonly List<Property> properties;
        readonly List<Relation> relations;
        /// <summary>
        /// Stays null until the first AddCustomProperty; CustomProperties and RemoveCustomProperty
        /// both handle the null case.
        /// </summary>
        HashSet<CustomProperty> customProperties;
        readonly EntitySet entitySet;
        /// <summary>
        /// Null until Initialize runs; AddProperty treats a non-null value as the sign that the
        /// property list is closed.
        /// </summary>
        Type entityInstanceType;
        IGenerator<IObjectBase> entityGenerator;
        /// <summary>
        /// Keyed by property name plus CLR type, so the lookup key for a property named Name of
        /// type string is (Name, string); filled only in Initialize.
        /// </summary>
        readonly Dictionary<Pair<string, Type>, IKernelDataAccessor> dataAccessors;

        /// <summary>
        /// Returns the entities of the type's own set when obj is an EntityType and an empty
        /// sequence otherwise; the three helpers below follow the same pattern.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetEntities(IObjectBase obj)
        {
            EntityType set = obj as EntityType;
            if (set == null)
                return Enumerable.Empty<IObjectBase>();

            return set.EntitySet.Entities;
        }

        internal static IEnumerable<IObjectBase> GetProperties(IObjectBase obj)
        {
            EntityType set = obj as EntityType;
            if (set == null)
                return Enumerable.Empty<IObjectBase>();

            return set.Properties;
        }

        internal static IEnumerable<IObjectBase> GetRelations(IObjectBase obj)
        {
            EntityType set = obj as EntityType;
            if (set == null)
                return Enumerable.Empty<IObjectBase>();

            return set.Relations;
        }

        /// <summary>
        /// Also empty for a type that has never had a custom property, through the CustomProperties
        /// getter.
        /// </summary>
        internal static IEnumerable<IObjectBase> GetCustomProperties(IObjectBase obj)
        {
            EntityType set = obj as EntityType;
            if (set == null)
                return Enumerable.Empty<IObjectBase>();

            return set.CustomProperties;
        }



        /// <summary>
        /// The base entity id is drawn from the complement before the type id, because the base
        /// constructor runs before the body; the accessor dictionary stays empty until Initialize.
        /// </summary>
        public EntityType(DataKernelTemplate<DataKernelInMemory> kernel, string name, double version, bool isMetaType)
            : base(kernel.Complement.GetEntityId())
        {
            this.kernel = kernel;
            this.typeId = kernel.Complement.GetTypeId();
            this.name = name;
            this.version = version;
            this.isMetaType = isMetaType;
            this.properties = new List<Property>();
            this.relations = new List<Relation>();
            // The entity set gets this instance before construction finishes; its IsDeleted
            // accessor is read later in Initialize.
            this.entitySet = new EntitySet(kernel, this);
            this.dataAccessors = new Dictionary<Pair<string, Type>, IKernelDataAccessor>();
        }

        /// <summary>
        /// Must run after all AddProperty calls, because one accessor is built per property at this
        /// point. Adding a property with a duplicate name and type makes Dictionary.Add throw here.
        /// </summary>
        internal void Initialize(IObjectBase entityType, Type entityInstanceType, IGenerator<IObjectBase> generator)
        {
            base.Initialize(entityType, null);
            this.entityInstanceType = entityInstanceType;
            this.entityGenerator = generator;
            foreach (Property property in this.properties)
            {
                // Each accessor is created by EntityClassManager from the kernel, this type, the
                // instance type and the property's name and type, so Initialize must come after
                // the instance type is known.
                this.dataAccessors.Add(FTuple.Get<string, Type>(property.Name, property.Type), EntityClassManager.CreateDataAccessor(this.kernel, this, this.entityInstanceType, property.Name, property.Type));
            }
            // Non-meta types get an extra IsDeleted accessor taken from the entity set; meta types
            // have none.
            if (!this.isMetaType)
            {
                // The key (IsDeleted, Bool3) is taken on non-meta types, so no property on such a
                // type may use that name and type.
                this.dataAccessors.Add(FTuple.Get<string, Type>("IsDeleted", typeof (Bool3)), this.entitySet.IsDeletedDataAccessor);
            }
        }

        /// <summary>
        /// Setting AssignedEntityType throws if the property already belongs to a type, and this
        /// happens before the list add, so a rejected property never enters the list.
        /// </summary>
        public void AddProperty(Property property)
        {
            // Once entityInstanceType is set by Initialize, the property list is fixed.
            if (this.entityInstanceType != null)
                throw new InvalidOperationException("EntityType has already been initialized and generated.");

            property.AssignedEntityType = this;
            this.properties.Add(property);
        }

        /// <summary>
        /// A HashSet is used, so adding the same custom property twice has no effect.
        /// </summary>
        internal void AddCustomProperty(CustomProperty customProperty)
        {
            if (this.customProperties == null)
                this.customProperties = new HashSet<CustomProperty>();
            this.customProperties.Add(customProperty);
        }

        /// <summary>
        /// Removing when nothing was ever added, or removing an absent entry, does nothing.
        /// </summary>
        internal void RemoveCustomProperty(CustomProperty customProperty)
        {
            if(this.customProperties != null)
                this.customProperties.Remove(customProperty);
        }

        /// <summary>
        /// Called by Relation when this type joins a relation's source set; the Contains check
        /// keeps a relation from being listed twice if the type is reported again.
        /// </summary>
        internal void AddToOutgoingRelations(Relation relation)
        {
            if(!this.relations.Contains(relation))
                AddRelation(relation);
        }

        /// <summary>
        /// Filled by Relation when this type joins a relation's target set; outgoing relations are
        /// kept separately in relations.
        /// </summary>
        readonly List<Relation> incomingRelations = new List<Relation>();
        internal void AddToIncomingRelations(Relation relation)
        {
            if (!this.incomingRelations.Contains(relation))
                this.incomingRelations.Add(relation);
        }

        /// <summary>
        /// Identity check only: a type contains itself and no other object.
        /// </summary>
        bool IEntityTypeSet.Contains(EntityType entityType)
        {
            return ReferenceEquals(this, entityType);
        }

        /// <summary>
        /// Yields exactly this type, which is what lets EntityTypeSet flatten nested sets down to
        /// single types.
        /// </summary>
        IEnumerable<EntityType> IEntityTypeSet.GetEntityTypes()
        {
            yield return this;
        }

        /// <summary>
        /// A single type never changes, so handlers are dropped rather than stored.
        /// </summary>
        event EventHandler<EntityTypeSetChangedEventArgs> IEntityTypeSet.Changed
        {
            // Nothing, since we never change
            add { }
            remove { }
        }

        public string Name
        {
            get { return this.name; }
        }

        public double Version
        {
            get { return this.version; }
        }

		/// <summary>
		/// A meta type gets no IsDeleted accessor in Initialize.
		/// </summary>
		internal override bool IsMetaEntity
		{
			get { return this.isMetaType; }
		}

        /// <summary>
        /// Null until Initialize supplies the generator.
        /// </summary>
        public IGenerator<IObjectBase> EntityGenerator
        {
            get { return this.entityGenerator; }
        }

        public IEnumerable<Property> Properties
        {
            get { return this.properties;}
        }

        internal IEnumerable<CustomProperty> CustomProperties
        {
            get
            {
                if (this.customProperties == null)
                    return Enumerable.Empty<CustomProperty>();

                return this.customProperties;
            }
        }

        internal IEnumerable<Relation> Relations
        {
            get { return this.relations;}
        }

        /// <summary>
        /// Unlike AddToOutgoingRelations, this adds without checking for an existing entry.
        /// </summary>
        internal void AddRelation(Relation relation)
        {
            this.relations.Add(relation);
        }

        public ModelPart ModelPart { get; set; }

        internal DataKernelTemplate<DataKernelInMemory> Kernel
        {
            get { return this.kernel;}
        }

        internal int TypeId
        {
            get { return this.typeId; }
        }

        internal EntitySet EntitySet
        {
            get { return this.entitySet; }
        }

        /// <summary>
        /// Also drops every custom property value stored for the entity.
        /// </summary>
        internal void DeleteEntity(EntityBase entity)
        {
            // Each custom property's accessor is looked up by name on the kernel, so values held
            // there for this entity are cleared as well as its set entry.
            this.entitySet.Remove(entity);

            foreach (CustomProperty customProperty in this.CustomProperties)
            {
                this.kernel.GetCustomPropertyDataAccessor(customProperty.Name).RemoveValue(entity);
            }
        }

        /// <summary>
        /// The type argument is part of the key, so asking with the wrong T returns null and the
        /// cast passes null through.
        /// </summary>
        internal IDataAccessor<T> GetDataAccessor<T>(string propertyName)
        {
            return (IDataAccessor<T>)GetDataAccessor(new Pair<string, Type>(propertyName, typeof(T)));
        }

        /// <summary>
        /// Matches by name only and takes the first property with that name.
        /// </summary>
        internal IKernelDataAccessor GetDataAccessor(string propertyName)
        {
            foreach (Property property in this.properties)
            {
                if (property.Name == propertyName)
                {
                    // The indexer throws if Initialize has not yet built this accessor. IsDeleted
                    // is not in the property list, so this overload returns null for it; use the
                    // typed overload with Bool3 instead.
                    return this.dataAccessors[new Pair<string, Type>(property.Name, property.Type)];
                }
            }

            return null;
        }

        internal IKernelDataAccessor GetDataAccessor(Pair<string, Type> propertyId)
        {
            IKernelDataAccessor accessor;
            // TryGetValue leaves accessor at null for an unknown key, so the caller gets null
            // instead of an exception.
            this.dataAccessors.TryGetValue(propertyId, out accessor);

            return accessor;
        }

        /* relations */

        internal IEnumerable<Relation> IncomingRelations
        {
            get { return this.incomingRelations; }
        }

        public override string ToString()
        {
            return base.ToString() + String.Format(" [{0}]", this.name);
        }

        /* accessors */

        public class NameAccessor : MetaModelPropertyAccessorBase<string, EntityType>
        {
            /// <summary>
            /// Each nested accessor hands the base class a property name and a getter that reads
            /// straight from an EntityType, so the meta model can read a type's fields like
            /// ordinary property values.
            /// </summary>
            public NameAccessor(DataKernel kernel, EntityBase pEntityType)
                : base
                (
                    kernel,
                    "Name",
                    (EntityType entityType) => { return entityType.name; }
                )
            {
            }
        }

		public class VersionAccessor : MetaModelPropertyAccessorBase<double, EntityType>
		{
			public VersionAccessor(DataKernel kernel, EntityBase pEntityType)
				: base
				(
					kernel,
					"Version",
					(EntityType entityType) => { return entityType.version; }
				)
			{
			}
		}

        /// <summary>
        /// Always reports not deleted, whatever the instance.
        /// </summary>
        public class IsDeletedAccessor : MetaModelPropertyAccessorBase<Bool3, EntityType>
        {
            public IsDeletedAccessor(DataKernel kernel, EntityBase entityType)
                : base
                (
                    kernel,
                    "IsDeleted",
                    (EntityType prop) => { return Bool3.False; }
                )
            {
            }
        }

        public class IsMetaEntityAccessor : MetaModelPropertyAccessorBase<bool, EntityType>
        {
            /// <summary>
            /// Registered under the name MetaEntity rather than IsMetaEntity, and returns the
            /// type's isMetaType flag.
            /// </summary>
            public IsMetaEntityAccessor(DataKernel kernel, EntityBase pEntityType)
                : base
                (
                    kernel,
                    "MetaEntity",
                    (EntityType entityType) => { return entityType.IsMetaEntity; }
                )
            {
            }
        }
    }
}
