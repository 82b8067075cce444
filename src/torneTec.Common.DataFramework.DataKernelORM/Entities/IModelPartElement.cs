/*
 * Lets internal types expose an associated ModelPart through one read-only property.
 */
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;

namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
  internal interface IModelPartElement
  {
    #region properties

    ModelPart ModelPart { get; }

    #endregion
  }
}
