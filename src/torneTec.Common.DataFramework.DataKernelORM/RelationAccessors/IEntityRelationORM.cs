using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Entities;

namespace torneTec.Common.DataFramework.DataKernelORM.RelationAccessors
{
  /// <summary>
  /// Defines the directionality of a relation accessor.
  /// </summary>
  public enum RelationType
  {
    /// <summary>
    /// Values are numbered implicitly from 0 in declaration order, so reordering or inserting
    /// members changes the numeric value of existing ones.
    /// </summary>
    OneToMany,
    OneToOne,
    ManyToOne,
    ManyToMany
  }

  /// <summary>
  /// Interface to a relation for entities managed by the ORM based object data kernel.
  /// </summary>
  public interface IEntityRelationORM : IEntityRelation
  {
    #region methods

    /// <summary>
    /// Adds a single relation.
    /// </summary>
    void AddRelation(EntityBase sourceEntity, EntityId target);

    /// <summary>
    /// Removes a single relation.
    /// </summary>
    void RemoveRelation(EntityBase sourceEntity, EntityId target);

    #endregion
  }

  
}
