using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace TorneTec.Hbc.Data.Helpers.Initialization
{
    /// <summary>The registration of the common ITypes that the data kernels' values use.</summary>
    public static class TypeInitialization
    {
        /// <summary>The standard types (bool, int, long, float, double, ...) and the type functors of the service point.</summary>
        public static void RegisterCommonTypesITypes()
        {
            ITypeHelper.Initialize();
        }
    }
}
