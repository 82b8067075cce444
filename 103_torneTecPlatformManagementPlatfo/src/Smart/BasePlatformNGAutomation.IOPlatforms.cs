using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;

namespace torneTec.PlatformManagement.PlatformObjects.Automation
{
    /// <summary>
    /// The I/O platforms of an automation facade's platform: its I/O boards.
    /// </summary>
    public abstract partial class BasePlatformNGAutomation
    {
        public IPmIOPlatforms IOPlatforms => new IOPlatformCollection((OwnerPlatform as IIOBoardSupportingPlatform)?.IOBoards.OfType<IPmIOPlatform>() ?? Enumerable.Empty<IPmIOPlatform>());
    }
}
