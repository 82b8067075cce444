// Namespaces that the multiprocessor files name in using directives only; they hold no types.
namespace torneTec.PlatformManagement.PlatformObjectFactory
{
}

namespace torneTec.PlatformManagement.PlatformObjects.Tools
{
}

namespace torneTec.PlatformManagement.Foundation.HardwareNodes
{
}

namespace torneTec.PlatformManagement.Foundation.Exceptions
{
}

namespace torneTec.PlatformManagement.Foundation.BDS
{
}

namespace torneTec.PlatformManagement.Foundation.Interfaces
{
}

namespace torneTec.PlatformManagement.Automation.RcpHil.ConfigurationLibrary
{
}

namespace torneTec.PlatformManagement.Automation.Planning
{
}

namespace torneTec.Common.MessageHandlerInterfaces
{
}

namespace torneTec.PlatformManagement.Platforms.Automation.Messages
{
}
