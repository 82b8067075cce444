// Namespaces of the firmware manager interface that CommandLineHelper names in using directives;
// no type of them is used here.
namespace torneTec.PlatformManagement.FwManagerInterface
{
}

namespace torneTec.PlatformManagement.FwManagerInterface.FwManagerServices
{
}

namespace torneTec.PlatformManagement.FwManagerInterface.UpdateServices
{
}
