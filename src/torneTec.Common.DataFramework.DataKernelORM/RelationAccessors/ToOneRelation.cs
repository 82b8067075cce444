using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelORM.RelationAccessors;

namespace torneTec.Common.DataFramework.DataKernelORM
{
    /// <summary>
    /// The accessor of a relation of multiplicity 0..1 in this kernel. Its entities and the
    /// database keep it as any relation, so it is the to-many accessor, which also serves as the
    /// inverse of a to-many relation; that one treats a to-one inverse as its special case.
    /// </summary>
    internal class ToOneRelation : ToManyRelation
    {
        internal ToOneRelation(DataKernelTemplate<DataKernelORM> kernel, string name)
            : base(kernel, name)
        {
        }
    }
}
