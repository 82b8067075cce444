/*
 * Builds the in-memory kernel's own meta model. Callers first create entity types and relations
 * through CreateEntityType and CreateRelation, which record them in two name-keyed dictionaries.
 * AfterCreation then runs inside one write transaction: it attaches a generator to each recorded
 * meta type and initializes their properties, relations and entity type sets as meta entities.
 * AfterCreation drops both dictionaries, so CreateEntityType and CreateRelation cannot be used
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.DataFramework.DataKernelInMemory.Generators;
using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using Property = torneTec.Common.DataFramework.DataKernelInMemory.Entities.Property;

namespace torneTec.Common.DataFramework.DataKernelInMemory
{
  /// <summary>
  /// Represents a self-containing in-memory data kernel meta model.
  /// </summary>
  internal class MetaModel : IMetaModelTemplateComplement
  {
    private readonly DataKernelTemplate<DataKernelInMemory> dataKernel;
    /// <summary>
    /// Meta entity types keyed by name, filled by CreateEntityType and read by AfterCreation. Every
    /// key must also appear in the generators table built in AfterCreation.
    /// </summary>
    private Dictionary<string, EntityType> metaTypes;
    /// <summary>
    /// Accessors keyed by relation name. CreateRelation looks up both the relation name and the
    /// inverse name here, so a name without an entry throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, IKernelRelation> relationAccessors;

    internal MetaModel(DataKernelTemplate<DataKernelInMemory> kernel)
    {
      dataKernel = kernel;
      metaTypes = new Dictionary<string, EntityType>();
      relationAccessors = new Dictionary<string, IKernelRelation>
      {
        { "EntityType", new MetaRelationAccessor(dataKernel, "EntityType", EntityBase.GetEntityType) },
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

    /// <inheritdoc / >
    public void BeforeCreation()
    {
    }

    /// <inheritdoc />
    public IObjectBase CreateEntityType(string name, params Pair<string, Type>[] properties)
    {
      var result = new EntityType(dataKernel, name, 1d, true);

      foreach (var property in properties)
      {
        // Each property gets a fresh id from the kernel complement and takes its name and type
        // from the pair's First and Second.
        result.AddProperty(new Property(dataKernel.Complement.GetEntityId(), property.First, property.Second));
      }

      // The indexer overwrites an earlier type of the same name instead of throwing, so the last
      // call for a name wins.
      metaTypes[name] = result;

      return result;
    }

    /// <inheritdoc />
    public IObjectBase CreateRelation(string name, Multiplicity multiplicity, string inverseName, Multiplicity inverseMultiplicity, IObjectBase source, IObjectBase target, out IObjectBase inverseRelation)
    {
      var relation = new Relation(dataKernel.Complement.GetEntityId(), name, multiplicity, 1d, true);
      relation.RelationAccessor = relationAccessors[name];

      // A source or target that is not an EntityType, including null, leaves that end of the
      // relation unset. Only the source type gets the forward relation in its list.
      var srcType = source as EntityType;
      if (srcType != null)
      {
        relation.Source = srcType;
        srcType.AddRelation(relation);
      }

      var trgType = target as EntityType;
      if (trgType != null)
      {
        relation.Target = trgType;
      }

      // Stays null when no inverse name is given, so callers must check it.
      inverseRelation = null;
      if (inverseName != null)
      {
        // The inverse mirrors the forward relation. Its source is the forward target and its
        // target is the forward source, and it is listed on the target type. For example, a
        // relation from A to B yields an inverse from B to A that is added to B.
        var invRelation = new Relation(dataKernel.Complement.GetEntityId(), inverseName, inverseMultiplicity, 1d, true);
        invRelation.RelationAccessor = relationAccessors[inverseName];

        if (trgType != null)
        {
          invRelation.Source = trgType;
          trgType.AddRelation(invRelation);
        }

        if (srcType != null)
        {
          invRelation.Target = srcType;
        }

        inverseRelation = invRelation;
      }

      return relation;
    }

    /// <inheritdoc / >
    public void AfterCreation()
    {
      var wa = dataKernel.TransactionManager.StartWriteTransaction(true, false);
      // Collects the ends of a relation that are EntityTypeSet instances. A relation from an
      // EntityType to an EntityTypeSet yields one element, the set. This lets those sets be
      // initialized as EntityTypeSet entities below.
      Func<Relation, IEnumerable<EntityBase>> f_roles = rel =>
      {
        var res = new List<EntityBase>();
        if (rel.Source != null && rel.Source is EntityTypeSet)
        {
          res.Add((EntityBase)rel.Source);
        }

        if (rel.Target != null && rel.Target is EntityTypeSet)
        {
          res.Add((EntityBase)rel.Target);
        }

        return res;
      };

      var generators = new Dictionary<string, Tuple<Type, IGenerator<IObjectBase>>>
      {
        { "EntityType", new Tuple<Type, IGenerator<IObjectBase>>(typeof(EntityType), new EntityTypeGenerator(dataKernel)) },
        { "Property", new Tuple<Type, IGenerator<IObjectBase>>(typeof(Property), new PropertyGenerator(dataKernel)) },
        { "EntityTypeSet", new Tuple<Type, IGenerator<IObjectBase>>(typeof(EntityTypeSet), new EntityTypeSetGenerator(dataKernel)) },
        { "Relation", new Tuple<Type, IGenerator<IObjectBase>>(typeof(Relation), new RelationGenerator(dataKernel)) },
        { "CustomProperty", new Tuple<Type, IGenerator<IObjectBase>>(typeof(CustomProperty), new CustomPropertyGenerator(dataKernel)) },
        { "ModelPart", new Tuple<Type, IGenerator<IObjectBase>>(typeof(ModelPart), new ModelPartGenerator(dataKernel)) }
      };
      // The "EntityType" meta type is handed to every meta type's Initialize, itself included. If
      // no type of that name was created, this throws KeyNotFoundException.
      var metaType = metaTypes["EntityType"];

      foreach (var pair in metaTypes)
      {
        // Throws KeyNotFoundException for a meta type name that is missing from the table above.
        var generatorInfo = generators[pair.Key];
        pair.Value.Initialize(metaType, generatorInfo.Item1, generatorInfo.Item2);
        // The flag is set on each meta type as it is initialized.
        dataKernel.Complement.SetAutomaticRelationCleanupUponEntityDeletion(pair.Value, true);
      }

      // Initializes as meta entities the properties, the entity-type-set relation ends and the
      // relations of every meta type. The relations include inverses, because CreateRelation added
      // each inverse to its target type's list.
      InitializeEntities(metaTypes["Property"], type => type.Properties.Cast<EntityBase>(), metaTypes.Values);
      InitializeEntities(metaTypes["EntityTypeSet"], type => type.Relations.SelectMany(rel => f_roles(rel)), metaTypes.Values);
      InitializeEntities(metaTypes["Relation"], type => type.Relations.Cast<EntityBase>(), metaTypes.Values);
      dataKernel.TransactionManager.EndWriteTransaction(wa);

      // Releasing the builders here means any later CreateEntityType or CreateRelation call fails
      // with a NullReferenceException.
      relationAccessors = null;
      metaTypes = null;
    }

    /// <summary>
    /// Applies the selector to each type and initializes everything it returns against the same
    /// initialization type.
    /// </summary>
    private static void InitializeEntities(EntityType initializationType, Func<EntityType, IEnumerable<EntityBase>> f_entities, IEnumerable<EntityType> entityTypes)
    {
      foreach (var entityType in entityTypes)
      {
        InitializeEntities(initializationType, f_entities(entityType));
      }
    }

    private static void InitializeEntities(EntityType initializationType, IEnumerable<EntityBase> entities)
    {
      foreach (var entity in entities)
      {
        // Each entity becomes an instance of the given meta type.
        entity.Initialize(initializationType, null);
      }
    }
  }
}
