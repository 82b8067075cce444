// Namespaces that the smart platforms (060) name in using directives and take no type from.
namespace torneTec.PlatformManagement.PlatformObjects.Blocks
{
}

namespace torneTec.PlatformManagement.PlatformObjects.PlatformHelper
{
}

namespace torneTec.PlatformManagement.PlatformObjects.IHardwareNodes
{
}

namespace torneTec.PlatformManagement.Automation.Interfaces
{
}

namespace torneTec.Automation
{
}

namespace torneTec.Automation.Attributes
{
}

namespace torneTec.DataAccessInterface
{
}
