namespace torneTec.Common.DataFramework.DataKernelBase.KernelAccess.RoleInterface
{
    /// <summary>Marker that anchors the relation extensions of the kernel's metamodel (never instantiated).</summary>
    public sealed class Relation
    {
        private Relation()
        {
        }
    }

    /// <summary>Marker that anchors the data accessor extensions of the kernel's metamodel (never instantiated).</summary>
    public sealed class DataAccessor
    {
        private DataAccessor()
        {
        }
    }
}
