/*
 * Maps each accessor method to a lookup on access.DataAspect by a fixed name string. The public
 * extension methods in RelationExtensions and DataAccessorExtensions forward their Access argument
 * here unchanged, so the strings below decide what those extensions return. Relation methods ask
 * for relation accessors, and DataAccessor methods ask for typed data accessors. Every method
 * reads access.DataAspect directly, so a null access throws a NullReferenceException.
 */
using System;
using TorneTec.Hbc.Data;

namespace torneTec.Common.DataFramework.DataKernelBase.KernelAccess.Internal
{
  /// <summary>
  /// Each method requests the relation whose name equals its own method name, e.g. Source asks for
  /// "Source".
  /// </summary>
  internal static class Relation
  {
    public static IRelationAccessor EntityType(Access access)
    {
      return access.DataAspect.GetRelationAccessor("EntityType");
    }

    public static IRelationAccessor Entities(Access access)
    {
      return access.DataAspect.GetRelationAccessor("Entities");
    }

    public static IRelationAccessor Properties(Access access)
    {
      return access.DataAspect.GetRelationAccessor("Properties");
    }

    public static IRelationAccessor Relations(Access access)
    {
      return access.DataAspect.GetRelationAccessor("Relations");
    }

    public static IRelationAccessor Source(Access access)
    {
      return access.DataAspect.GetRelationAccessor("Source");
    }

    public static IRelationAccessor Target(Access access)
    {
      return access.DataAspect.GetRelationAccessor("Target");
    }

    public static IRelationAccessor InverseRelation(Access access)
    {
      return access.DataAspect.GetRelationAccessor("InverseRelation");
    }

    public static IRelationAccessor EntityTypeSets(Access access)
    {
      return access.DataAspect.GetRelationAccessor("EntityTypeSets");
    }

    public static IRelationAccessor ToModelPartElements(Access access)
    {
      // The lookup uses the string, not the method name, so renaming either one alone leaves the
      // public extension of the same name pointing at a different relation.
      return access.DataAspect.GetRelationAccessor("ToModelPartElements");
    }

    public static IRelationAccessor ToModelPartElementsInverse(Access access)
    {
      return access.DataAspect.GetRelationAccessor("ToModelPartElementsInverse");
    }
  }
}

namespace torneTec.Common.DataFramework.DataKernelBase.KernelAccess
{
  /// <summary>
  /// Each attribute has two overloads: one passes only the attribute name, the other also forwards
  /// dispatchId as the second argument.
  /// </summary>
  internal static class DataAccessor
  {
    /// <summary>
    /// T is picked by the caller and is not constrained here, e.g. Name&lt;string&gt;.
    /// </summary>
    public static IDataAccessor<T> Name<T>(Access access)
    {
      return access.DataAspect.GetDataAccessor<T>("Name"); 
    }

    /// <summary>
    /// Name&lt;string&gt;(access, "ModelPart") makes the same call as ModelPart.Name(access), which
    /// passes EntityTypeName in this position.
    /// </summary>
    public static IDataAccessor<T> Name<T>(Access access, string dispatchId)
    {
      return access.DataAspect.GetDataAccessor<T>("Name", dispatchId); 
    }

    public static IDataAccessor<T> Version<T>(Access access)
    {
      return access.DataAspect.GetDataAccessor<T>("Version"); 
    }

    public static IDataAccessor<T> Version<T>(Access access, string dispatchId)
    {
      return access.DataAspect.GetDataAccessor<T>("Version", dispatchId); 
    }

    public static IDataAccessor<T> Type<T>(Access access)
    {
      return access.DataAspect.GetDataAccessor<T>("Type"); 
    }

    public static IDataAccessor<T> Type<T>(Access access, string dispatchId)
    {
      return access.DataAspect.GetDataAccessor<T>("Type", dispatchId); 
    }

    public static IDataAccessor<T> Cardinality<T>(Access access)
    {
      return access.DataAspect.GetDataAccessor<T>("Cardinality"); 
    }

    public static IDataAccessor<T> Cardinality<T>(Access access, string dispatchId)
    {
      return access.DataAspect.GetDataAccessor<T>("Cardinality", dispatchId); 
    }

    public static IDataAccessor<T> InitialVersion<T>(Access access)
    {
      return access.DataAspect.GetDataAccessor<T>("InitialVersion"); 
    }

    public static IDataAccessor<T> InitialVersion<T>(Access access, string dispatchId)
    {
      return access.DataAspect.GetDataAccessor<T>("InitialVersion", dispatchId); 
    }
  }
}
