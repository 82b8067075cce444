/*
 * Builds the kernel's meta model in stages: CreateEntityType and CreateRelation register meta
 * entity types by name and wire each relation, and its optional inverse, to a relation accessor
 * chosen by name from a fixed table. AfterCreation then initializes everything inside one write
 * transaction. The two name dictionaries are the state shared between these stages and exist only
 * until AfterCreation finishes.
 */
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Database;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.Generators;
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Aspect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.DataFramework.DataKernelORM
{
	/// <summary>Defines the <see cref="MetaModel" /></summary>
	internal class MetaModel : IMetaModelTemplateComplement
	{
		#region Fields
		/// <summary>
		/// Defines the dataKernel.
		/// </summary>
		private readonly DataKernelTemplate<DataKernelORM> dataKernel;

		/// <summary>
		/// Defines the metaTypes.
		/// </summary>
		private Dictionary<string, EntityType> metaTypes;

		/// <summary>
		/// Defines the relationAccessors.
		/// </summary>
		private Dictionary<string, IKernelRelation> relationAccessors;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModel"/> class.
		/// </summary>
		/// <param name="kernel">The kernel<see cref="DataKernelTemplate{DataKernelORM}"/>.</param>
		internal MetaModel(DataKernelTemplate<DataKernelORM> kernel)
		{
			dataKernel = kernel;
			metaTypes = new Dictionary<string, EntityType>();
			// Fixed table of relation accessors keyed by relation name. CreateRelation looks up
			// both the relation and its inverse here, so any name not listed throws
			// KeyNotFoundException. The EntityType accessor returns a one-element array holding
			// the object's associated entity type.
			relationAccessors = new Dictionary<string, IKernelRelation>
			{
				{ "EntityType", new MetaRelationAccessor(dataKernel, "EntityType", obj => { return new IObjectBase[] { dataKernel.Complement.GetAssociatedEntityType(obj) }; }) },

				{ "Entities", new MetaRelationAccessor(dataKernel, "Entities", EntityType.GetEntities) },
				{ "Properties", new MetaRelationAccessor(dataKernel, "Properties", EntityType.GetProperties) },
				{ "Relations", new MetaRelationAccessor(dataKernel, "Relations", EntityType.GetRelations) },
				{ "CustomProperties", new MetaRelationAccessor(dataKernel, "CustomProperties", EntityType.GetCustomProperties) },
				{ "RelevantEntityTypes", new MetaRelationAccessor(dataKernel, "RelevantEntityTypes", CustomProperty.GetRelevantEntityTypes) },

				{ "SubEntityTypeSets", new SubEntityTypeSetsRelationAccessor(dataKernel) },

				{ "Source", new MetaRelationAccessor(dataKernel, "Source", Relation.GetSource) },
				{ "Target", new MetaRelationAccessor(dataKernel, "Target", Relation.GetTarget) },
				{ "InverseRelation", new MetaRelationAccessor(dataKernel, "InverseRelation", Relation.GetInverseRelation) },

				{ "ToModelPartElements", new MetaRelationAccessor(dataKernel, "ToModelPartElements", ModelPart.GetModelPartElements) },
				{ "ToModelPartElementsInverse", new MetaRelationAccessor(dataKernel, "ToModelPartElementsInverse", ModelPart.GetModelPart) },
			};
		}
		#endregion

		#region Methods

		/// <inheritdoc />
		public void BeforeCreation()
		{
		}

		/// <inheritdoc />
		public IObjectBase CreateEntityType(string name, params Pair<string, Type>[] properties)
		{
			// A separate GetEntityId call is made for the type and for each of its properties.
			var entity = new EntityType(dataKernel, dataKernel.Complement.GetEntityId(), dataKernel.Complement.GetTypeId(), name, 1, true);
			foreach (var property in properties)
			{
				entity.AddProperty(new Property(dataKernel.Complement.GetEntityId(), property.First, property.Second));
			}

			// Because types are registered by name, a second type with the same name replaces the
			// first here, and AfterCreation initializes only the later one.
			metaTypes[name] = entity;

			return entity;
		}

		/// <inheritdoc />
		public IObjectBase CreateRelation(string name, Multiplicity multiplicity, string inverseName, Multiplicity inverseMultiplicity, IObjectBase source, IObjectBase target,
			out IObjectBase inverseRelation)
		{
			var relation = new Relation(
				dataKernel.Complement.GetEntityId(),
				name,
				multiplicity,
				1,
				true,
				RelationImplementation.Value.Direct);

			// The accessor lookup runs before any entity is touched, so an unknown name throws
			// while nothing has been changed yet.
			relation.RelationAccessor = relationAccessors[name];

			// A source or target that is not an EntityType, including null, leaves that end of the
			// relation unset, and the relation is added to no type for it.
			var sourceEntity = source as EntityType;
			if (sourceEntity != null)
			{
				relation.Source = sourceEntity;
				sourceEntity.AddRelation(relation);
			}

			var targetEntity = target as EntityType;
			if (targetEntity != null)
			{
				relation.Target = targetEntity;
			}

			inverseRelation = null;
			if (inverseName != null)
			{
				// The inverse mirrors the relation: its source is the target type, which also
				// lists it, and its target is the source type. If inverseName is null, the out
				// parameter stays null.
				var inverse = new Relation(dataKernel.Complement.GetEntityId(), inverseName, inverseMultiplicity, 1, true, RelationImplementation.Value.Inverse);
				// An unknown inverseName throws here, after the main relation has already been
				// added to the source type.
				inverse.RelationAccessor = relationAccessors[inverseName];
				if (targetEntity != null)
				{
					inverse.Source = targetEntity;
					targetEntity.AddRelation(inverse);
				}

				if (sourceEntity != null)
				{
					inverse.Target = sourceEntity;
				}

				inverseRelation = inverse;
			}

			return relation;
		}

		/// <inheritdoc />
		public void AfterCreation()
		{
			// All initialization below runs inside one write transaction. The casts require the
			// kernel to be a DataKernel whose transaction manager is a TransactionAspect.
			var t = ((TransactionAspect)((DataKernel)dataKernel).TransactionManager).StartWriteTransaction(true, false);

			// Returns the ends of a relation that are entity type sets, source first. For example,
			// a relation from a plain type to a set yields one entry, and a relation between two
			// sets yields two.
			Func<Relation, IEnumerable<EntityBase>> f_roles = rel =>
			{
				var lRet = new List<EntityBase>();
				if (rel.Source != null && rel.Source is EntityTypeSet)
				{
					lRet.Add((EntityBase)rel.Source);
				}

				if (rel.Target != null && rel.Target is EntityTypeSet)
				{
					lRet.Add((EntityBase)rel.Target);
				}

				return lRet;
			};

			// One generator per meta type name. The loop below looks up every registered name
			// here, so a meta type created under any other name throws KeyNotFoundException.
			var generators = new Dictionary<string, Tuple<Type, IGenerator<IObjectBase>>>
			{
				{ "EntityType", new Tuple<Type, IGenerator<IObjectBase>>(typeof(EntityType), new EntityTypeGenerator(dataKernel)) },
				{ "Property", new Tuple<Type, IGenerator<IObjectBase>>(typeof(Property), new PropertyGenerator(dataKernel)) },
				{ "EntityTypeSet", new Tuple<Type, IGenerator<IObjectBase>>(typeof(EntityTypeSet), new EntityTypeSetGenerator(dataKernel)) },
				{ "Relation", new Tuple<Type, IGenerator<IObjectBase>>(typeof(Relation), new RelationGenerator(dataKernel)) },
				{ "CustomProperty", new Tuple<Type, IGenerator<IObjectBase>>(typeof(CustomProperty), new CustomPropertyGenerator(dataKernel)) },
				{ "ModelPart", new Tuple<Type, IGenerator<IObjectBase>>(typeof(ModelPart), new ModelPartGenerator(dataKernel)) },
			};

			// These names, and EntityTypeSet used further down, must have been created beforehand,
			// or the indexer throws.
			var eType = metaTypes["EntityType"];
			var eProperty = metaTypes["Property"];
			var eRelation = metaTypes["Relation"];
			foreach (var keyValue in metaTypes)
			{
				var data = generators[keyValue.Key];
				keyValue.Value.Initialize(eType, data.Item1, data.Item2);
				// The flag is set on each meta type as it is initialized.
				dataKernel.Complement.SetAutomaticRelationCleanupUponEntityDeletion(keyValue.Value, true);
			}

			// First every meta type is initialized, and only then its properties, the entity type
			// sets found at relation ends, and the relations. Each of these is initialized as an
			// instance of the matching meta type.
			InitializeEntities(eProperty, type => type.Properties.Cast<EntityBase>(), metaTypes.Values);
			InitializeEntities(metaTypes["EntityTypeSet"], type => type.Relations.SelectMany(rel => f_roles(rel)), metaTypes.Values);
			InitializeEntities(eRelation, type => type.Relations.Cast<EntityBase>(), metaTypes.Values);

			((TransactionAspect)((DataKernel)dataKernel).TransactionManager).EndWriteTransaction(t);

			// Clearing both tables ends the creation stage; a later CreateEntityType or
			// CreateRelation call throws a NullReferenceException on the null dictionary.
			relationAccessors = null;
			metaTypes = null;
		}

		/// <summary>
		/// The InitializeEntities.
		/// </summary>
		/// <param name="initializationType">The initializationType<see cref="EntityType"/>.</param>
		/// <param name="f_entities">The f_entities<see cref="Func{EntityType, IEnumerable{EntityBase}}"/>.</param>
		/// <param name="entityTypes">The entityTypes<see cref="IEnumerable{EntityType}"/>.</param>
		private static void InitializeEntities(EntityType initializationType, Func<EntityType, IEnumerable<EntityBase>> f_entities, IEnumerable<EntityType> entityTypes)
		{
			// f_entities is called once per type as the loop reaches it, so each type's properties
			// or relations are read only at that point.
			foreach (var type in entityTypes)
			{
				InitializeEntities(initializationType, f_entities(type));
			}
		}

		/// <summary>
		/// The InitializeEntities.
		/// </summary>
		/// <param name="initializationType">The initializationType<see cref="EntityType"/>.</param>
		/// <param name="entities">The entities<see cref="IEnumerable{EntityBase}"/>.</param>
		private static void InitializeEntities(EntityType initializationType, IEnumerable<EntityBase> entities)
		{
			foreach (var entity in entities)
			{
				// An entity reached through several types or relation ends is initialized once for
				// each time it appears.
				entity.Initialize(initializationType, null);
			}
		}
		#endregion
	}
}
