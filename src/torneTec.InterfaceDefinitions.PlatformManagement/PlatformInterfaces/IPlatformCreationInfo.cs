using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces
{
    /// <summary>
    /// What a platform is created from: the values of its register info and what its seeker adds.
    /// </summary>
    public interface IPlatformCreationInfo
    {
        IDictionary<string, object> CreationInfo { get; }
    }
}
