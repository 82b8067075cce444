/*
 * Builds and serves the metamodel of a data kernel whose storage lies in a complement. Initialize
 * must run first: it stores the complement and the transaction manager, then opens a write
 * transaction. In it, the metamodel complement creates six meta entity types and their meta
 * relations, which are registered at version 1, and the changed flag is cleared before the
 * transaction ends. Registration keeps each entity type and relation by name and version, plus a
 * table of the highest version per name, and it records which value types each property name
 * holds. Lookups by name then pick built-in accessors, custom properties, per-type accessors, or a
 * cached dispatching accessor that the registration of each later entity type also joins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelBase.Transactions;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using ExceptionText = torneTec.Common.DataFramework.DataKernelBase.Properties.Exception;

namespace torneTec.Common.DataFramework.DataKernelBase
{
    /// <summary>The data aspect of a kernel, as its accessors and generators see it.</summary>
    public abstract class DataKernel : DataAspect
    {
        /// <summary>
        /// The manager whose read and write permissions the accessors and enumerators check.
        /// </summary>
        public abstract TransactionManager TransactionManager { get; }

        /// <summary>The entity type of an entity of this kernel; null for any other object.</summary>
        public abstract IObjectBase GetAssociatedEntityType(IObjectBase entity);
    }

    /// <summary>
    /// The storage-independent part of a data kernel: it builds the metamodel through the
    /// metamodel complement, keeps the entity types, relations and custom properties by name and
    /// version, and hands out their accessors and generators by name; the complement stores.
    /// </summary>
    public class DataKernelTemplate<TComplement> : DataKernel
        where TComplement : IDataKernelTemplateComplement
    {
        /// <summary>
        /// Appended to a type name to name its entity set when the complement gives no entity-set
        /// relation accessor; for example, a type "Signal" gives "SignalEntities".
        /// </summary>
        private const string EntitySetSuffix = "Entities";

        /// <summary>
        /// Every registered entity type by name and version; registering the same name and version
        /// twice throws in Dictionary.Add.
        /// </summary>
        private readonly Dictionary<Pair<string, double>, IObjectBase> entityTypes = new Dictionary<Pair<string, double>, IObjectBase>();
        /// <summary>
        /// For each name, the entity type with the highest version registered so far; SetLatest
        /// keeps it up to date.
        /// </summary>
        private readonly Dictionary<string, IObjectBase> latestEntityTypes = new Dictionary<string, IObjectBase>();
        private readonly Dictionary<Pair<string, double>, IObjectBase> relations = new Dictionary<Pair<string, double>, IObjectBase>();
        private readonly Dictionary<string, IObjectBase> latestRelations = new Dictionary<string, IObjectBase>();
        private readonly Dictionary<string, IObjectBase> entitySets = new Dictionary<string, IObjectBase>();
        /// <summary>
        /// For each property name, every value type it has across all entity types; GetDataAccessor
        /// checks the requested type against it.
        /// </summary>
        private readonly Dictionary<string, HashSet<Type>> propertyTypes = new Dictionary<string, HashSet<Type>>();
        private readonly Dictionary<string, ICustomPropertyDataAccessor> customProperties = new Dictionary<string, ICustomPropertyDataAccessor>();
        /// <summary>
        /// Dispatching accessors cached by property name and value type; RegisterEntityType
        /// connects the types registered later to them.
        /// </summary>
        private readonly Dictionary<Pair<string, Type>, IDispatching> dispatchers = new Dictionary<Pair<string, Type>, IDispatching>();
        private TComplement complement;
        private TransactionManager transactionManager;

        public TComplement Complement => complement;

        public override TransactionManager TransactionManager => transactionManager;

        public IEnumerable<IObjectBase> EntityTypes => entityTypes.Values;

        public IEnumerable<IObjectBase> Relations => relations.Values;

        /// <summary>Joins the complement and builds the metamodel with the metamodel complement.</summary>
        public void Initialize(TComplement complement, IMetaModelTemplateComplement metaModel, TransactionManager transactionManager)
        {
            this.complement = complement;
            this.transactionManager = transactionManager;

            // The metamodel is no change that could be undone or that flags the kernel as changed.
            IAccessTransaction transaction = transactionManager.StartWriteTransaction(true, true);
            metaModel.BeforeCreation();
            // A shorthand that builds the name and type pairs listed for each meta entity type
            // below.
            var t = new Func<string, Type, Pair<string, Type>>(FTuple.Get);
            var metaTypes = new[]
            {
                metaModel.CreateEntityType("EntityType", t("Name", typeof(string)), t("Version", typeof(double)),
                    t("IsDeleted", typeof(Bool3)), t("IsMetaEntity", typeof(bool))),
                metaModel.CreateEntityType("Property", t("Name", typeof(string)), t("Type", typeof(Type)), t("IsDeleted", typeof(Bool3))),
                metaModel.CreateEntityType("CustomProperty", t("Name", typeof(string)), t("Type", typeof(Type)), t("IsDeleted", typeof(Bool3))),
                metaModel.CreateEntityType("EntityTypeSet", t("Name", typeof(string)), t("EntityTypeSetType", typeof(int)),
                    t("IsDeleted", typeof(Bool3)), t("IsCustomEntityTypeSet", typeof(bool))),
                metaModel.CreateEntityType("Relation", t("Name", typeof(string)), t("TargetMultiplicity", typeof(string)),
                    t("IsMainDirection", typeof(bool)), t("Version", typeof(double)), t("IsDeleted", typeof(Bool3)), t("IsMetaEntity", typeof(bool))),
                metaModel.CreateEntityType("ModelPart", t("Name", typeof(string)), t("Version", typeof(double)), t("InitialVersion", typeof(double))),
            };
            // The indexes follow the order of the array above: EntityType, Property,
            // CustomProperty, EntityTypeSet, Relation, ModelPart.
            IObjectBase entityType = metaTypes[0], property = metaTypes[1], customProperty = metaTypes[2];
            IObjectBase entityTypeSet = metaTypes[3], relation = metaTypes[4], modelPart = metaTypes[5];
            var metaRelations = new List<IObjectBase>();
            // Creates a relation through the metamodel complement and collects it, along with its
            // inverse whenever the complement returns one, so both directions get registered.
            Action<string, Multiplicity, string, Multiplicity, IObjectBase, IObjectBase> rel = (name, m, inverseName, im, source, target) =>
            {
                IObjectBase inverse;
                metaRelations.Add(metaModel.CreateRelation(name, m, inverseName, im, source, target, out inverse));
                if (inverse != null)
                {
                    metaRelations.Add(inverse);
                }
            };
            rel("Entities", Multiplicity.Many, "EntityType", Multiplicity.One, entityType, null);
            rel("Properties", Multiplicity.Many, null, Multiplicity.One, entityType, property);
            rel("Relations", Multiplicity.Many, null, Multiplicity.One, entityType, relation);
            rel("CustomProperties", Multiplicity.Many, "RelevantEntityTypes", Multiplicity.Many, entityType, customProperty);
            rel("SubEntityTypeSets", Multiplicity.Many, null, Multiplicity.Many, entityTypeSet, null);
            rel("Source", Multiplicity.One, null, Multiplicity.Many, relation, null);
            rel("Target", Multiplicity.One, null, Multiplicity.Many, relation, null);
            rel("InverseRelation", Multiplicity.One, null, Multiplicity.One, relation, relation);
            rel("ToModelPartElements", Multiplicity.Many, "ToModelPartElementsInverse", Multiplicity.One, modelPart, null);
            // Each meta relation is registered under the name its accessor reports, not the name
            // given to rel, always at version 1.
            foreach (IObjectBase metaRelation in metaRelations)
            {
                IKernelRelation accessor = complement.GetRelationAccessor(metaRelation) as IKernelRelation;
                // If the complement's accessor were not an IKernelRelation, the as-cast would give
                // null and reading Name would throw.
                RegisterRelationAccessor(metaRelation, accessor.Name, 1d);
            }
            metaModel.AfterCreation();
            // These names must stay in the same order as metaTypes, because each type is paired
            // with the name at its index.
            string[] metaTypeNames = { "EntityType", "Property", "CustomProperty", "EntityTypeSet", "Relation", "ModelPart" };
            for (int i = 0; i < metaTypes.Length; i++)
            {
                // The meta types are registered only after AfterCreation, so their properties and
                // entity sets are read from the finished metamodel.
                RegisterEntityType(metaTypes[i], metaTypeNames[i], 1d);
            }
            // Clears the changed state left by building the metamodel while the write transaction
            // is still open, and only then ends it.
            transactionManager.ResetChanged();
            transactionManager.EndWriteTransaction(transaction);
        }

        #region registration

        /// <summary>The entity type of the name with the highest version; null when there is none.</summary>
        public IObjectBase GetEntityType(string name)
        {
            IObjectBase type;
            // TryGetValue leaves the result null when the name is unknown.
            latestEntityTypes.TryGetValue(name, out type);
            return type;
        }

        public IObjectBase GetEntityType(Pair<string, double> nameAndVersion)
        {
            IObjectBase type;
            entityTypes.TryGetValue(nameAndVersion, out type);
            return type;
        }

        public IObjectBase GetRelation(Pair<string, double> nameAndVersion)
        {
            IObjectBase relation;
            relations.TryGetValue(nameAndVersion, out relation);
            return relation;
        }

        /// <summary>Makes the type, its properties, its generator and its entity set known by name.</summary>
        public void RegisterEntityType(IObjectBase entityType, string name, double version)
        {
            // The new entry is added first, so SetLatest below sees it among all versions.
            entityTypes.Add(FTuple.Get(name, version), entityType);
            SetLatest(latestEntityTypes, entityTypes, name, version, entityType);
            // IsDeleted of type Bool3 is added to every entity type's own properties, so every
            // type is dispatched on for it.
            foreach (Pair<string, Type> property in complement.GetProperties(entityType).Concat(new[] { FTuple.Get("IsDeleted", typeof(Bool3)) }))
            {
                HashSet<Type> types;
                if (!propertyTypes.TryGetValue(property.First, out types))
                {
                    // One property name can hold different value types on different entity types,
                    // and all of them are collected here.
                    propertyTypes.Add(property.First, types = new HashSet<Type>());
                }
                types.Add(property.Second);
                IDispatching dispatcher;
                // Only dispatchers that already exist are connected here; a dispatcher created
                // later connects all registered types itself.
                if (dispatchers.TryGetValue(property, out dispatcher))
                {
                    dispatcher.Connect(complement.GetPropertyDataAccessor(entityType, property));
                }
            }
            IKernelRelation entitySet = complement.GetEntitySetRelationAccessor(entityType) as IKernelRelation;
            // Either the complement's entity-set name or the name plus the suffix; a later type
            // mapping to the same name replaces the earlier one.
            entitySets[entitySet != null ? entitySet.Name : name + EntitySetSuffix] = entityType;
        }

        public void RegisterRelationAccessor(IObjectBase relation, string name, double version)
        {
            relations.Add(FTuple.Get(name, version), relation);
            SetLatest(latestRelations, relations, name, version, relation);
        }

        private static void SetLatest(Dictionary<string, IObjectBase> latest, Dictionary<Pair<string, double>, IObjectBase> all,
            string name, double version, IObjectBase obj)
        {
            // The new object becomes the latest unless a higher version of the same name is
            // already registered. For example, after A 1.0 and A 2.0, registering A 1.5 leaves A
            // 2.0 as latest, because 2.0 > 1.5.
            if (!all.Keys.Any(key => key.First == name && key.Second > version))
            {
                latest[name] = obj;
            }
        }

        public void RegisterCustomPropertyDataAccessor(IObjectBase customProperty, string name, Type type)
        {
            // The complement creates the accessor; Dictionary.Add throws if a custom property of
            // this name is already registered.
            customProperties.Add(name, complement.CreateCustomPropertyDataAccessor(this, customProperty));
        }

        public void UnregisterCustomPropertyDataAccessor(string name, Type type)
        {
            // Removing an unknown name does nothing.
            customProperties.Remove(name);
        }

        public ICustomPropertyDataAccessor GetCustomPropertyDataAccessor(string name)
        {
            ICustomPropertyDataAccessor accessor;
            customProperties.TryGetValue(name, out accessor);
            return accessor;
        }

        /// <summary>True when a property of some entity type or a custom property has this name.</summary>
        public bool IsDataAccessorName(string name)
        {
            // Once any entity type is registered, IsDeleted always counts as a name here.
            return propertyTypes.ContainsKey(name) || customProperties.ContainsKey(name);
        }

        #endregion

        #region DataAspect

        /// <summary>
        /// The accessor of the name: a built-in one, a custom property, the property of the entity
        /// type given as dispatch (its name or itself), or one that dispatches on each object's type.
        /// </summary>
        /// <exception cref="AccessException">No such accessor, or its values aren't of type T.</exception>
        public override IDataAccessor<T> GetDataAccessor<T>(string name, params object[] dispatch)
        {
            // A null dispatch array is treated like an empty one, so the per-type branch below is
            // skipped.
            dispatch = dispatch ?? new object[0];
            // Built-in names are checked first, so they take precedence over custom and
            // entity-type properties of the same name.
            switch (name)
            {
                case "EntityTypeName":
                    return Typed<T>(name, complement.GetEntityTypeNameAccessor());
                case "EntityTypeId":
                    return Typed<T>(name, complement.GetEntityTypeIdAccessor());
                case "EntityId":
                    return Typed<T>(name, complement.GetEntityIdAccessor());
                case "InstanceOfEntityType":
                    return Typed<T>(name, complement.GetInstanceOfEntityTypeAccessor(dispatch));
                case "IsInEntityTypeSet":
                case "IsOfRole":
                    return Typed<T>(name, complement.GetIsInEntityTypeSetAccessor(dispatch));
            }

            ICustomPropertyDataAccessor custom;
            // Custom properties come before entity-type properties of the same name.
            if (customProperties.TryGetValue(name, out custom))
            {
                return Typed<T>(name, custom);
            }

            HashSet<Type> types;
            if (!propertyTypes.TryGetValue(name, out types))
            {
                throw new AccessException(ExceptionText.UnknownName, name, "data accessor");
            }
            // HashSet uses exact Type equality, so asking for object on a property that holds
            // string throws here.
            if (!types.Contains(typeof(T)))
            {
                throw new AccessException(ExceptionText.WrongValueType, name, string.Join(", ", types.Select(x => x.Name)), typeof(T).Name);
            }

            if (dispatch.Length > 0)
            {
                // A string resolves to the highest registered version of that type name, and an
                // IObjectBase is used as the type itself; any other argument gives null and throws
                // below.
                IObjectBase type = dispatch[0] as string != null ? GetEntityType((string)dispatch[0]) : dispatch[0] as IObjectBase;
                if (type == null)
                {
                    throw new AccessException(ExceptionText.UnknownName, dispatch[0], "entity type");
                }
                // The per-type accessor is not cached and is not a dispatcher; the complement
                // builds or finds it on each call.
                return Typed<T>(name, complement.GetPropertyDataAccessor(type, FTuple.Get(name, typeof(T))));
            }

            Pair<string, Type> key = FTuple.Get(name, typeof(T));
            IDispatching dispatcher;
            // Without dispatch, one dispatching accessor per name and type is made and reused, and
            // it is connected to every entity type registered so far.
            if (!dispatchers.TryGetValue(key, out dispatcher))
            {
                var accessor = new DispatchingPropertyAccessor<T>(this, name);
                foreach (IObjectBase type in entityTypes.Values)
                {
                    accessor.Connect(complement.GetPropertyDataAccessor(type, key));
                }
                // The dispatcher is also registered with the complement for change notification
                // before it is cached.
                complement.RegisterForDataAccessorChangeNotification(accessor);
                dispatchers.Add(key, dispatcher = accessor);
            }
            // The cast holds because only DispatchingPropertyAccessor<T> instances are stored
            // under a key whose type is T.
            return (IDataAccessor<T>)dispatcher;
        }

        private static IDataAccessor<T> Typed<T>(string name, object accessor)
        {
            IDataAccessor<T> typed = accessor as IDataAccessor<T>;
            if (typed == null)
            {
                // A null accessor means the name is unknown; otherwise the accessor exists but
                // holds a different value type.
                if (accessor == null)
                {
                    throw new AccessException(ExceptionText.UnknownName, name, "data accessor");
                }
                // The message reads the accessor's stored type through IKernelDataAccessor.
                throw new AccessException(ExceptionText.WrongValueType, name, ((IKernelDataAccessor)accessor).Type.Name, typeof(T).Name);
            }
            return typed;
        }

        /// <summary>The accessor of a relation (its highest version), of an entity set ("TypeEntities") or a built-in one.</summary>
        /// <exception cref="AccessException">No such relation.</exception>
        public override IRelationAccessor GetRelationAccessor(string name, params object[] dispatch)
        {
            IObjectBase obj;
            // Relations are checked before entity sets and built-ins, so a relation whose name
            // matches an entity set or a built-in name wins; its highest version is used.
            if (latestRelations.TryGetValue(name, out obj))
            {
                return complement.GetRelationAccessor(obj);
            }
            if (entitySets.TryGetValue(name, out obj))
            {
                return complement.GetEntitySetRelationAccessor(obj);
            }
            switch (name)
            {
                case "EntityTypeSetEntityTypes":
                    return complement.GetEntityTypeSetEntityTypesAccessor();
                case "SourceEntities":
                    return complement.GetSourceEntitiesAccessor();
            }
            throw new AccessException(ExceptionText.UnknownName, name, "relation");
        }

        /// <summary>The generator of the entity type of the name (its highest version).</summary>
        /// <exception cref="AccessException">No such entity type, or it doesn't generate T.</exception>
        public override IGenerator<T> GetGenerator<T>(string name)
        {
            // Only the highest version of the type name is used; an unknown name, or a generator
            // of another element type, throws the same exception.
            IObjectBase type = GetEntityType(name);
            IGenerator<T> generator = type == null ? null : complement.GetGenerator(type) as IGenerator<T>;
            if (generator == null)
            {
                throw new AccessException(ExceptionText.UnknownName, name, "generator");
            }
            return generator;
        }

        public override IObjectBase GetAssociatedEntityType(IObjectBase entity)
        {
            // A null entity returns null without asking the complement, which
            // DispatchingPropertyAccessor turns into an InvalidEntity exception.
            return entity == null ? null : complement.GetAssociatedEntityType(entity);
        }

        #endregion
    }
}
