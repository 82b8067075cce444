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
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Exceptions
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Automation19
{
}
