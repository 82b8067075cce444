// Namespaces that FwUpdateManager's files name in using directives and whose types they don't use; the
// library's empty declarations of some of them don't reach this assembly, so they are declared here.
namespace torneTec.Common.MessageHandlerInterfaces
{
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Exceptions
{
}

namespace torneTec.Managers
{
}

namespace torneTec.PlatformManagement.Sessions
{
}

namespace Session
{
}

namespace FwUpdateManager
{
}

namespace CmnDs.ConfigurationFileAPI
{
}
