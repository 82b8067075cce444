// Namespaces that 042's generated files name only in using directives; they hold nothing.
namespace torneTec.InterfaceDefinition.Attributes
{
}

namespace torneTec.Common.Types.PlatformManagement
{
}

namespace CmnDSGlobalTypes
{
}
