// Namespaces that the PHS platforms (051) name in using directives; their types come with the
// parts that need them.
namespace torneTec.PlatformManagement.PlatformObjects.Validation
{
}

namespace torneTec.PlatformManagement.PlatformNG.BaseRegisteredPlatform.Automation
{
}
