using System.Xml;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// Gives the platform configuration of a product: the local one (which platforms the product
    /// handles, with their seekers and register infos) and the global one (the properties of each
    /// platform type).
    /// </summary>
    public interface IConfigurationHelper
    {
        XmlDocument GetLocalConfiguration();

        XmlDocument GetGlobalConfiguration();
    }
}
