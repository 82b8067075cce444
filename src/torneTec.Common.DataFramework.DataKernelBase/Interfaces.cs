using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelBase
{
    /// <summary>
    /// The storage behind a <see cref="DataKernelTemplate{TComplement}"/>: its built-in accessors
    /// and what it knows of entity types, relations and entities.
    /// </summary>
    public interface IDataKernelTemplateComplement
    {
        IDataAccessor<string> GetEntityTypeNameAccessor();

        IDataAccessor<int> GetEntityTypeIdAccessor();

        IDataAccessor<long> GetEntityIdAccessor();

        IDataAccessor<bool> GetInstanceOfEntityTypeAccessor(IList args);

        IDataAccessor<bool> GetIsInEntityTypeSetAccessor(IList args);

        IRelationAccessor GetEntityTypeSetEntityTypesAccessor();

        IRelationAccessor GetSourceEntitiesAccessor();

        IObjectBase GetInverse(IObjectBase relation);

        ICustomPropertyDataAccessor CreateCustomPropertyDataAccessor(DataAspect dataKernel, IObjectBase customProperty);

        IRelationAccessor GetRelationAccessor(IObjectBase relation);

        IGenerator<IObjectBase> GetGenerator(IObjectBase entityType);

        IRelationAccessor GetEntitySetRelationAccessor(IObjectBase entityType);

        IEnumerable<Pair<string, Type>> GetProperties(IObjectBase entityType);

        IEnumerable<object> GetDataAccessors(IObjectBase entityType);

        IKernelDataAccessor GetPropertyDataAccessor(IObjectBase entityType, Pair<string, Type> property);

        IKernelDataAccessor GetPropertyDataAccessor(IObjectBase entityType, string propertyName);

        int GetEntityTypeId(IObjectBase entityType);

        int GetAssociatedEntityTypeId(IObjectBase entity);

        IObjectBase GetAssociatedEntityType(IObjectBase entity);

        void RegisterForDataAccessorChangeNotification<T>(IDataAccessor<T> dA);

        void UnregisterForDataAccessorChangeNotification<T>(IDataAccessor<T> dA);

        void RegisterForRelationAccessorChangeNotification(IRelationAccessor rA);

        void UnregisterForRelationAccessorChangeNotification(IRelationAccessor rA);
    }

    /// <summary>Builds the kernel's own metamodel (the meta entity types and meta relations).</summary>
    public interface IMetaModelTemplateComplement
    {
        void BeforeCreation();

        IObjectBase CreateEntityType(string name, params Pair<string, Type>[] properties);

        IObjectBase CreateRelation(string name, Multiplicity multiplicity, string inverseName, Multiplicity inverseMultiplicity,
            IObjectBase source, IObjectBase target, out IObjectBase inverseRelation);

        void AfterCreation();
    }
}

namespace torneTec.Common.DataFramework.DataKernelBase.DataAccessors
{
    /// <summary>A data accessor of one property of one entity type, as the kernel drives it.</summary>
    public interface IKernelDataAccessor
    {
        DataKernel Kernel { get; }

        string Name { get; }

        Type Type { get; }

        /// <summary>The type id of the entity type whose property it is; -1 for all types.</summary>
        int DispatchId { get; }

        void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction);

        /// <summary>Sets a value with no permission check, record or event (undo, redo, loading).</summary>
        void SetUnchecked(IObjectBase entity, object value);

        object GetUnchecked(IObjectBase entity);
    }

    /// <summary>The accessor of a property that is added at run time to any entity.</summary>
    public interface ICustomPropertyDataAccessor : IKernelDataAccessor
    {
        void Clear();

        void RemoveValue(IObjectBase entity);
    }
}

namespace torneTec.Common.DataFramework.DataKernelBase.RelationAccessors
{
    /// <summary>A relation accessor that the kernel holds for one relation entity.</summary>
    public interface IKernelRelation : IRelationAccessor
    {
        DataKernel Kernel { get; }

        string Name { get; }

        /// <summary>The relation entity; set once.</summary>
        IObjectBase Entity { get; set; }

        /// <summary>The objects that have children in this relation.</summary>
        IEnumerable<IObjectBase> SourceEntities { get; }

        void SetInverseRelation(IKernelRelation relation);

        void TriggerChangedEvent(IFunction<IObjectBase, bool> changedFunction);
    }

    /// <summary>A relation between entities that its inverse and the undo records change directly.</summary>
    public interface IEntityRelation : IKernelRelation
    {
        /// <summary>Relates source to target, recorded but without touching the inverse.</summary>
        void AddRelation(IObjectBase source, IObjectBase target);

        void RemoveRelation(IObjectBase source, IObjectBase target);

        /// <summary>Inserts targets at index (unordered: anywhere), with no check, record or inverse.</summary>
        void AddUnchecked(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets);

        void RemoveUnchecked(IObjectBase source, int index, IReadOnlyCollection<IObjectBase> targets);
    }

    /// <summary>The entities of one entity type, as the top nodes of a forest.</summary>
    public interface IEntitySet : IKernelRelation
    {
        IKernelDataAccessor IsDeletedDataAccessor { get; }

        IEnumerable<IObjectBase> Entities { get; }

        IObjectBase EntityType { get; }

        IObjectBase Get(long entityId);

        void AddUnchecked(IObjectBase entity);

        void RemoveUnchecked(IObjectBase entity);
    }
}

namespace torneTec.Common.DataFramework.DataKernelBase.Generators
{
    /// <summary>The generator of an entity type, as the kernel drives it.</summary>
    public interface IKernelGenerator
    {
        /// <summary>Creates an entity with the given id (and the values of template), with no check or record.</summary>
        IObjectBase GenerateUnchecked(IObjectBase entityType, long id, IObjectBase template);
    }
}
