/*
 * Exposes the ModelPart an element belongs to; ModelPart.GetModelPart reads it, and it may be
 * null.
 */
using torneTec.Common.DataFramework.DataKernelInMemory.RelationAccessors;

namespace torneTec.Common.DataFramework.DataKernelInMemory.Entities
{
  internal interface IModelPartElement
  {
    #region properties

    ModelPart ModelPart { get; }

    #endregion
  }
}
