using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// A platform that gives automation facades (for itself or for one of its hardware nodes).
    /// </summary>
    public interface IFacadeFactory
    {
        object NewFacade(IHardwareNode node);
    }
}
