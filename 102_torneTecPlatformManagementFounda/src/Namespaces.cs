// Namespaces of the Foundation that the platform parts name in using directives; their types come
// with the parts that need them.
namespace torneTec.PlatformManagement.Foundation.Forests
{
}

namespace torneTec.PlatformManagement.Foundation.Interfaces
{
}
