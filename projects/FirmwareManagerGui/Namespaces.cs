// Namespaces that the Firmware Manager's files name in using directives and whose types it takes
// from elsewhere (the message dialog service is 014's, in torneTec.Common.MessageHandler).
namespace torneTec.Common.MessageDialog
{
}

namespace torneTec.Common.MessageDialogInterfaces
{
}

namespace torneTec.Common.MessageHandlerInterfaces
{
}

namespace torneTec.PlatformManagement.Foundation.Internal
{
}

namespace torneTec.PlatformManagement.Coordinator.Public
{
}

namespace torneTec.FirmwareManager.Gui.ViewModels
{
}

namespace torneTec.FirmwareManager.Gui.Utils.Converters
{
}

namespace torneTec.Common.MessageHandlerInterfaces.Framework
{
}
