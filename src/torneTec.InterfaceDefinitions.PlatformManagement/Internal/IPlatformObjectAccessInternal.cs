using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// Creates the platforms, for their seekers.
    /// </summary>
    public interface IPlatformObjectAccessInternal
    {
        /// <summary>
        /// Creates the platform of the type under the name, sets it up with the configuration of
        /// its type and keeps it; null where it can't be created.
        /// </summary>
        IPlatformObject CreateNamedPlatform(PlatformType platformType, IPlatformCreationInfo creationInfo, string name);

        /// <summary>
        /// Wakes the platforms up over the network (Wake-on-LAN).
        /// </summary>
        void SendCallWakeOnLan(IEnumerable<IPlatformRegisterInfo> platforms);
    }
}
