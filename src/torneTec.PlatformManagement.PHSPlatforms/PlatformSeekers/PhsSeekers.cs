using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;

namespace torneTec.PlatformManagement.PlatformSeekers
{
    /// <summary>
    /// The seeker of the boards of one type that the Clib board access reaches: it registers them
    /// from their register infos (a network board by its address, a bus board by its index) and,
    /// for a bus board type, finds the boards on the bus by a Clib scan when the platforms are
    /// refreshed.
    /// </summary>
    public abstract class PhsSeeker : BasePlatformSeeker
    {
        protected PhsSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        public override int DriverType => 0;

        public override bool IsRegisterable => true;

        /// <summary>The board type that the Clib scan looks for; null: the boards are not on a bus.</summary>
        protected abstract string BusBoardType { get; }

        protected override IEnumerable<IPlatformRegisterInfo> RegisterPlatformsInternal(IEnumerable<IPlatformRegisterInfo> platformRegInfo)
        {
            return platformRegInfo.Select(info => info is PlatformRegisterInfo && !(info is RegisterInfoBase) ? info : PlatformRegisterInfo.Create(info)).ToList();
        }

        protected override IPlatformCreationInfo GetPlatformCreationInfo(IPlatformRegisterInfo regInfo)
        {
            var creationInfo = base.GetPlatformCreationInfo(regInfo);
            creationInfo.CreationInfo["RegisterInfo"] = regInfo;
            return creationInfo;
        }

        /// <summary>The recent platforms, then the bus boards of the type that are not registered yet.</summary>
        protected override bool SeekRecentPlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
        {
            base.SeekRecentPlatforms(connectionTypes);
            if (BusBoardType != null && connectionTypes.Contains(InterfaceConnectionType.Bus))
            {
                SeekAvailablePlatforms(new[] { InterfaceConnectionType.Bus });
            }
            return true;
        }

        /// <summary>Registers the boards of the type that a Clib scan of the bus finds and no platform holds.</summary>
        protected override bool SeekAvailablePlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
        {
            using (var clibAccess = (FeatureManager as IObjectFactory)?.CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false)?.Create())
            {
                if (clibAccess == null)
                {
                    return false;
                }
                clibAccess.Initialize(Process.GetCurrentProcess().Id.ToString("D4") + "SK", ConnectionType.Bus);
                var found = clibAccess.GetBoardIndexes(BusBoardType)
                    .Where(index => PlatformObjectManager.FindPlatform(PlatformObjectType.Physical, platform => platform.ProvidedPlatformType == ProvidedPlatformType
                        && platform is IPlatformInformation information
                        && (InterfaceConnectionType)information.GetPlatformInformation(PlatformInformation.InterfaceConnectionType) == InterfaceConnectionType.Bus
                        && Convert.ToInt32(information.GetPlatformInformation(PlatformInformation.PortAddress)) == index) == null)
                    .Select(index => (IPlatformRegisterInfo)new PlatformRegisterInfo { PlatformType = ProvidedPlatformType.ToString(), ConnectionType = InterfaceConnectionType.Bus, PortAddress = index, Active = true })
                    .ToList();
                if (found.Any())
                {
                    RegisterPlatforms(found);
                }
            }
            return true;
        }
    }

    public class DS1005Seeker : PhsSeeker
    {
        public DS1005Seeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override string BusBoardType => "DS1005";
    }

    public class DS1006Seeker : PhsSeeker
    {
        public DS1006Seeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override string BusBoardType => "DS1006";
    }

    public class DS1104Seeker : PhsSeeker
    {
        public DS1104Seeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override string BusBoardType => "DS1104";
    }

    /// <summary>The MicroAutoBox (DS1401): a network board, registered by its address.</summary>
    public class MABXSeeker : PhsSeeker
    {
        public MABXSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
            : base(platformType, typeDescription, pom, name)
        {
        }

        protected override string BusBoardType => null;
    }
}
