/*
 * Declares an entity that adds nothing to EntityBase beyond being constructible from an Id.
 */
namespace torneTec.Common.DataFramework.DataKernelORM.Entities
{
    internal class PropertyLessEntity : EntityBase
    {
        #region Constructor

        public PropertyLessEntity(long id) : base(id)
        {
        }

        #endregion
    }
}
