using System;
using TorneTec.Hbc.Data;

using torneTec.Common.DataFramework.DataKernelBase.KernelAccess.RoleInterface;

namespace torneTec.Common.DataFramework.DataKernelBase.KernelAccess.Extensions
{
  /// <summary>
  /// Extensions for "Accessor.Relation".
  /// </summary>
  public static class RelationExtensions
  {
    /// <summary>
    /// Accessor for relation "EntityType".
    /// </summary>
    public static IRelationAccessor EntityType(this RoleInterface.Relation dummy, Access access)
    {
      // The dummy receiver is never read; it only selects this overload through the role
      // interface, so it may be null. The accessor comes entirely from the data aspect of the
      // given access.
      return Internal.Relation.EntityType(access); 
    }
    /// <summary>
    /// Accessor for relation "Entities".
    /// </summary>
    public static IRelationAccessor Entities(this RoleInterface.Relation dummy, Access access)
    {
      // This asks for the generic relation "Entities", not the "ModelPartEntities" role that
      // ModelPart.Entities asks for; the two names are separate lookups.
      return Internal.Relation.Entities(access); 
    }
    /// <summary>
    /// Accessor for relation "Properties".
    /// </summary>
    public static IRelationAccessor Properties(this RoleInterface.Relation dummy, Access access)
    {
      return Internal.Relation.Properties(access); 
    }
    /// <summary>
    /// Accessor for relation "Relations".
    /// </summary>
    public static IRelationAccessor Relations(this RoleInterface.Relation dummy, Access access)
    {
      return Internal.Relation.Relations(access); 
    }
    /// <summary>
    /// Accessor for relation "Source".
    /// </summary>
    public static IRelationAccessor Source(this RoleInterface.Relation dummy, Access access)
    {
      // Source, Target and InverseRelation are each looked up on their own; nothing here pairs a
      // relation with its inverse.
      return Internal.Relation.Source(access); 
    }
    /// <summary>
    /// Accessor for relation "Target".
    /// </summary>
    public static IRelationAccessor Target(this RoleInterface.Relation dummy, Access access)
    {
      return Internal.Relation.Target(access); 
    }
    /// <summary>
    /// Accessor for relation "InverseRelation".
    /// </summary>
    public static IRelationAccessor InverseRelation(this RoleInterface.Relation dummy, Access access)
    {
      return Internal.Relation.InverseRelation(access); 
    }
    /// <summary>
    /// Accessor for relation "EntityTypeSets".
    /// </summary>
    public static IRelationAccessor EntityTypeSets(this RoleInterface.Relation dummy, Access access)
    {
      return Internal.Relation.EntityTypeSets(access); 
    }
    /// <summary>
    /// Accessor for relation "ToModelPartElements".
    /// </summary>
    public static IRelationAccessor ToModelPartElements(this RoleInterface.Relation dummy, Access access)
    {
      // The forward and inverse element links are two separate named lookups. Renaming one in the
      // metamodel leaves the other still resolving.
      return Internal.Relation.ToModelPartElements(access); 
    }
    /// <summary>
    /// Accessor for relation "ToModelPartElementsInverse".
    /// </summary>
    public static IRelationAccessor ToModelPartElementsInverse(this RoleInterface.Relation dummy, Access access)
    {
      return Internal.Relation.ToModelPartElementsInverse(access); 
    }
  }

  /// <summary>
  /// Extensions for "Accessor.Data".
  /// </summary>
  public static class DataAccessorExtensions
  {
    /// <summary>
    /// Accessor for attribute or calculated value "Name".
    /// </summary>
    public static IDataAccessor<T> Name<T>(this RoleInterface.DataAccessor dummy, Access access)
    {
      // The type argument is passed through unchecked, so T must match the stored type of "Name"
      // wherever this accessor is applied. No entity type name is given here, unlike
      // ModelPart.Name, so the lookup is not tied to one entity.
      return DataAccessor.Name<T>(access); 
    }

    /// <summary>
    /// Accessor for attribute or calculated value "Version".
    /// </summary>
    public static IDataAccessor<T> Version<T>(this RoleInterface.DataAccessor dummy, Access access)
    {
      return DataAccessor.Version<T>(access); 
    }

    /// <summary>
    /// Accessor for attribute "Type".
    /// </summary>
    public static IDataAccessor<T> Type<T>(this RoleInterface.DataAccessor dummy, Access access)
    {
      // T is chosen by the caller; the declared type of "Type" is not visible at this point.
      return DataAccessor.Type<T>(access); 
    }

    /// <summary>
    /// Accessor for attribute "Cardinality".
    /// </summary>
    public static IDataAccessor<T> Cardinality<T>(this RoleInterface.DataAccessor dummy, Access access)
    {
      return DataAccessor.Cardinality<T>(access); 
    }

    /// <summary>
    /// Accessor for attribute or calculated value "InitialVersion".
    /// </summary>
    public static IDataAccessor<T> InitialVersion<T>(this RoleInterface.DataAccessor dummy, Access access)
    {
      // ModelPart.InitialVersion fixes this attribute to double, so other callers should pick T to
      // match that.
      return DataAccessor.InitialVersion<T>(access); 
    }
  }
}

namespace torneTec.Common.DataFramework.DataKernelBase.KernelAccess
{
  /// <summary>
  /// Accessors for the data entity "ModelPart".
  /// </summary>
  public static class ModelPart
  {
    /// <summary>
    /// Name of the data entity "ModelPart".
    /// </summary>
    public const string EntityTypeName = "ModelPart";

    /// <summary>
    /// Generator to create accessors for (nearly) all elements defined for this data entity.
    /// The mapping of the different elements onto the interface (IDataAccessor, IRelationAccessor, IEntityAccessor, DataEntityAdapter) is defined by the element type.
    /// </summary>
    public static IGenerator<IObjectBase> Generator(Access access)
    {
      // The generator is keyed by EntityTypeName, so renaming the constant changes which generator
      // is returned.
      return access.DataAspect.GetGenerator<IObjectBase>(EntityTypeName);
    }

    /// <summary>
    /// Accessor for role "Entities".
    /// </summary>
    public static IRelationAccessor Entities(Access access)
    {
      // The role is registered under the prefixed name "ModelPartEntities", not under the plain
      // "Entities" relation.
      return access.DataAspect.GetRelationAccessor("ModelPartEntities");
    }

    /// <summary>
    /// Accessor for attribute "Name".
    /// </summary>
    public static IDataAccessor<string> Name(Access access)
    {
      // The entity type name is passed as the second argument, which narrows the lookup to
      // ModelPart; the generic DataAccessor.Name omits it.
      return access.DataAspect.GetDataAccessor<string>("Name", EntityTypeName);
    }

    /// <summary>
    /// Accessor for attribute "Version".
    /// </summary>
    public static IDataAccessor<double> Version(Access access)
    {
      // Version and InitialVersion are read as double here, so a caller of the generic accessors
      // must use double for ModelPart data.
      return access.DataAspect.GetDataAccessor<double>("Version", EntityTypeName);
    }

    /// <summary>
    /// Accessor for attribute "InitialVersion".
    /// </summary>
    public static IDataAccessor<double> InitialVersion(Access access)
    {
      return access.DataAspect.GetDataAccessor<double>("InitialVersion", EntityTypeName);
    }

    /// <summary>
    /// Accessor for attribute "IsDeleted".
    /// </summary>
    public static IDataAccessor<torneTec.Common.Foundation.FundamentalTypes.Bool3> IsDeleted(Access access)
    {
      // Bool3 is used here where IsOfEntityType uses bool; the two flags are not read with the
      // same type.
      return access.DataAspect.GetDataAccessor<torneTec.Common.Foundation.FundamentalTypes.Bool3>("IsDeleted", EntityTypeName);
    }

    /// <summary>
    /// Accessor for attribute "IsOfEntityType".
    /// </summary>
    public static IDataAccessor<bool> IsOfEntityType(Access access)
    {
      return access.DataAspect.GetDataAccessor<bool>("IsOfEntityType", EntityTypeName);
    }
  }
}
