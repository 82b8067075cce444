using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.ProductApis.VeosSimulationAccess;
using torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.VEOSPlatform.Messages;

namespace torneTec.PlatformManagement.PlatformSeekers
{
    /// <summary>
    /// Registers VEOS platforms: for a register info it connects to the VEOS kernel at its net
    /// client (127.0.0.1 where none is given) and hands the connection to the platform under the
    /// creation-info key "VeosAccess", the net client under "NetClient".
    /// </summary>
    public class VEOSSeeker : BasePlatformSeeker
    {
        public VEOSSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        public override int DriverType => 0;

        public override bool IsRegisterable => true;

        /// <summary>
        /// The platforms are registered from plain copies of the register infos: an automation
        /// client's VEOSRegisterInfo checks a name given to it as a custom name.
        /// </summary>
        protected override IEnumerable<IPlatformRegisterInfo> RegisterPlatformsInternal(IEnumerable<IPlatformRegisterInfo> platformRegInfo)
        {
            return platformRegInfo.Select(info => info is PlatformRegisterInfo && !(info is RegisterInfoBase) ? info : PlatformRegisterInfo.Create(info)).ToList();
        }

        protected override IPlatformCreationInfo GetPlatformCreationInfo(IPlatformRegisterInfo regInfo)
        {
            var creationInfo = base.GetPlatformCreationInfo(regInfo);
            var netClient = string.IsNullOrEmpty(regInfo.IPAddress) ? "127.0.0.1" : regInfo.IPAddress;
            IPAddress address;
            if (!IPAddress.TryParse(netClient, out address))
            {
                address = Dns.GetHostAddresses(netClient)[0];
            }

            var access = VeosAccessFactory.Instance.CreateVeosAccess(address);
            try
            {
                access.Connect();
            }
            catch (VeosAccessException ex)
            {
                using (var wrapper = new MessageWrapper(6, 1842, "VEOS"))
                {
                    wrapper.SubmitAndForget(BasePlatformNG.NewMessageWithModuleName(new UniversalStringError(ex.Message), Name));
                    wrapper.SubmitAndForget(BasePlatformNG.NewMessageWithModuleName(new ErrorConnectToKernel(), Name));
                }
            }

            creationInfo.CreationInfo["VeosAccess"] = access;
            creationInfo.CreationInfo["NetClient"] = netClient;
            creationInfo.CreationInfo["RegisterInfo"] = regInfo;
            return creationInfo;
        }
    }
}
