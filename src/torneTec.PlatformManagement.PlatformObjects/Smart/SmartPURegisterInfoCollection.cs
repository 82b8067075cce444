using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.PlatformObjects.RegisterInfo
{
    /// <summary>
    /// The register info of a processing unit of a smart platform, which an automation client
    /// fills in (its name, IP address, MAC address, board name).
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SmartPURegisterInfo : PlatformRegisterInfo, IPmProcessingUnitRegisterInfo
    {
        private readonly PlatformType type;

        public SmartPURegisterInfo(PlatformType type)
        {
            this.type = type;
            PlatformType = type.ToString();
            ConnectionType = InterfaceConnectionType.Net;
        }

        public string AliasName { get; set; }

        public string BoardName { get; set; }

        public string MACAddress { get; set; }

        public PlatformType Type => type;
    }

    /// <summary>
    /// The register infos of the processing units of a smart platform's register info (its children).
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class SmartPURegisterInfoCollection : IEnumerable<IPlatformRegisterInfo>, IPmProcessingUnitRegisterInfos
    {
        private readonly List<SmartPURegisterInfo> infos = new List<SmartPURegisterInfo>();
        private readonly PlatformType platformType;

        public SmartPURegisterInfoCollection(PlatformType platformType)
        {
            this.platformType = platformType;
        }

        public IFeatureManager FeatureManager { get; set; }

        public int Count => infos.Count;

        /// <summary>Adds the register info of one more processing unit.</summary>
        public virtual IPmProcessingUnitRegisterInfo Add()
        {
            var info = new SmartPURegisterInfo(platformType);
            infos.Add(info);
            return info;
        }

        public IPmProcessingUnitRegisterInfo Item(int Index) => infos[Index];

        public IEnumerator GetEnumerator() => infos.GetEnumerator();

        IEnumerator<IPlatformRegisterInfo> IEnumerable<IPlatformRegisterInfo>.GetEnumerator() => infos.GetEnumerator();
    }
}
