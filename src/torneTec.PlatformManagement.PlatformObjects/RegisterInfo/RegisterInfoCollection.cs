using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

namespace torneTec.PlatformManagement.PlatformObjects.Tools
{
    /// <summary>
    /// The register infos of a system's members (a multiprocessor system's boards).
    /// </summary>
    public class RegisterInfoCollection : List<IPlatformRegisterInfo>
    {
        public void Add(IPlatformObjectBase registerInfo)
        {
            Add(registerInfo as IPlatformRegisterInfo);
        }

        /// <summary>True where a member has the port address.</summary>
        public bool Contains(int portAddress) => this.Any(r => r != null && r.PortAddress == portAddress);

        /// <summary>True where a member has the processor name.</summary>
        public bool Contains(string processorName) => this.Any(r => (r as RegisterInfoBase)?.ProcessorName == processorName);
    }
}
