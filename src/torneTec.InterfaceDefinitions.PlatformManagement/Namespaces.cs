// Namespaces of the contracts that the platform parts name in using directives; their types come
// with the parts that need them.
namespace torneTec.InterfaceDefinitions.PlatformManagement.ComAccess
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Assignment
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Basic
{
    /// <summary>Takes two values and returns nothing (a property setter).</summary>
    public delegate void Func<in T1, in T2>(T1 arg1, T2 arg2);

    /// <summary>Takes a value and returns nothing.</summary>
    public delegate void Func<in T>(T arg);

}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Exceptions
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Automation19
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.CalibrationDataManagement
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.IoManagement.Automation19
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Trace14
{
}
