using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The base of the seekers: a seeker registers the platforms of its type from their register
    /// infos, through the platform object manager that creates and keeps them.
    /// </summary>
    public abstract class BasePlatformSeeker : IPlatformSeeker, IPlatformAssignmentSeeker
    {
        protected BasePlatformSeeker(PlatformType platformType, string typeDescription, IPlatformObjectManager pom, string name)
        {
            ProvidedPlatformType = platformType;
            TypeDescription = typeDescription;
            PlatformObjectManager = pom;
            Name = name;
        }

        /// <summary>Raised with the platforms that a registration created.</summary>
        public event EventHandler<IEnumerable<IPlatformObject>> PlatformRegistered;

        public PlatformType ProvidedPlatformType { get; }

        public string TypeDescription { get; }

        public string Name { get; }

        public IPlatformObjectManager PlatformObjectManager { get; }

        public IPlatformRegisterInfoServer RegisterInfoServer => PlatformObjectManager.PlatformRegisterInfoServer;

        public IFeatureManager FeatureManager { get; set; }

        public abstract int DriverType { get; }

        /// <summary>The message wrapper of the seeker's messages.</summary>
        protected torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper MessageWrapper => messageWrapper ?? (messageWrapper = new Foundation.Utils.TLSMessageWrapper(PlatformManagementConstants.s_PlatformManagement, 0, Name));

        private torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper messageWrapper;

        public abstract bool IsRegisterable { get; }

        /// <summary>
        /// Creates the platform of each register info (under its name, else under a new one) and
        /// keeps the infos of those created.
        /// </summary>
        public virtual IEnumerable<IPlatformObject> RegisterPlatforms(IEnumerable<IPlatformRegisterInfo> platformRegInfos)
        {
            var platforms = new List<IPlatformObject>();
            foreach (var info in RegisterPlatformsInternal(platformRegInfos))
            {
                var platform = ActivatePlatformInternal(info);
                if (platform != null)
                {
                    platforms.Add(platform);
                }
            }
            FirePlatformRegistered(platforms);
            return platforms;
        }

        public virtual void ResetDeviceDriver(InterfaceConnectionType connectionType)
        {
        }

        public bool SeekRecentPlatforms()
        {
            return SeekRecentPlatforms((InterfaceConnectionType[])Enum.GetValues(typeof(InterfaceConnectionType)));
        }

        protected virtual IEnumerable<IPlatformRegisterInfo> RegisterPlatformsInternal(IEnumerable<IPlatformRegisterInfo> platformRegInfo)
        {
            return platformRegInfo;
        }

        /// <summary>
        /// Creates the platform of the register info; null where it can't be.
        /// </summary>
        protected virtual IPlatformObject ActivatePlatformInternal(IPlatformRegisterInfo platformInfo)
        {
            var access = PlatformObjectManager as IPlatformObjectAccessInternal;
            var platform = access?.CreateNamedPlatform(ProvidedPlatformType, GetPlatformCreationInfo(platformInfo), platformInfo.Name);
            if (platform != null)
            {
                platformInfo.Name = platform.PoName;
                RegisterInfoServer.AddRegisterInfo(new[] { platformInfo });
            }
            return platform;
        }

        /// <summary>
        /// The creation info of a platform: the register info's configuration and connection.
        /// </summary>
        protected virtual IPlatformCreationInfo GetPlatformCreationInfo(IPlatformRegisterInfo regInfo)
        {
            var creationInfo = new PlatformCreationInfo();
            foreach (var setting in regInfo.Configuration)
            {
                creationInfo.CreationInfo[setting.Key] = setting.Value;
            }
            creationInfo.CreationInfo["IPAddress"] = regInfo.IPAddress;
            creationInfo.CreationInfo["ConnectionType"] = regInfo.ConnectionType;
            creationInfo.CreationInfo["PortAddress"] = regInfo.PortAddress;
            return creationInfo;
        }

        protected virtual bool SeekAvailablePlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
        {
            return true;
        }

        /// <summary>
        /// Registers the active register infos of the recent hardware of the seeker's type and
        /// connections whose platforms are not registered.
        /// </summary>
        protected virtual bool SeekRecentPlatforms(IEnumerable<InterfaceConnectionType> connectionTypes)
        {
            var recent = RegisterInfoServer.RecentHardware.GetItems(new[] { ProvidedPlatformType }, false)
                .Where(info => info.Active && connectionTypes.Contains(info.ConnectionType)
                    && PlatformObjectManager.FindPlatform(PlatformObjectType.Physical, platform => platform.PoName == info.Name) == null)
                .ToList();
            if (recent.Any())
            {
                RegisterPlatforms(recent);
            }
            return true;
        }

        IPlatformObject IPlatformAssignmentSeeker.ApplyPlatformAssignment(IAssignmentInfo oldAssignmentInfo, IPlatformObject platform) => ApplyPlatformAssignment(oldAssignmentInfo, platform);

        /// <summary>Assigns the extension (an <see cref="IPlatformAssignment2"/>) a platform of the seeker's type; none here.</summary>
        protected virtual IPlatformObject ApplyPlatformAssignment(IAssignmentInfo oldAssignmentInfo, IPlatformObject platform) => null;

        /// <summary>The comparer of the register infos that an assignment of the mode takes as one platform.</summary>
        protected virtual IEqualityComparer<IPlatformRegisterInfo> CreateRegisterInfoComparer(AssignmentMode mode) => EqualityComparer<IPlatformRegisterInfo>.Default;

        /// <summary>The register info of a platform that the assignment asks for.</summary>
        protected virtual IPlatformRegisterInfo CreateRegisterInfoForAssignment(IAssignmentInfo assignment) => null;

        protected void FirePlatformRegistered(IEnumerable<IPlatformObject> platforms)
        {
            if (platforms != null && platforms.Any())
            {
                PlatformRegistered?.Invoke(this, platforms);
            }
        }
    }
}
