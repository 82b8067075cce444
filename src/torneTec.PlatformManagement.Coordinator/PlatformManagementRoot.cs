/*
 * Serves automation clients over one coordinator, which the constructor sets to a product context
 * and starts. Most members delegate to that coordinator and wrap its platforms in automation
 * facades. The facades are cached per platform name, ignoring case. That cache keeps repeated
 * calls returning the same facade and limits PlatformAdded to names not seen before. Failures
 * reach clients as COMExceptions carrying one of two error codes. The nested SeekedPlatforms is a
 * snapshot taken when Platforms is read. RecentPlatformConfigurationCollection queries the manager
 * again on every access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Coordinator;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement
{
    /// <summary>
    /// The automation root of the platform management (042's <see cref="PmPlatformManagement"/>)
    /// over a coordinator of the product context "Automation": clients create register infos,
    /// register platforms and get their automation facades. There is no COM here: clients call it
    /// through <see cref="IPmPlatformManagement"/>.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PlatformManagementRoot : PmPlatformManagement, IDisposable
    {
        /// <summary>
        /// Used for bad arguments and unknown indexes or names.
        /// </summary>
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        /// <summary>
        /// Used when the product has no configuration or a registration yields no platform.
        /// </summary>
        private const int E_FAIL = unchecked((int)0x80004005);

        /// <summary>
        /// This root owns the coordinator, and Dispose shuts it down.
        /// </summary>
        private readonly PlatformManagementCoordinator coordinator = new PlatformManagementCoordinator();

        /// <summary>
        /// Entries are dropped only by ClearSystem.
        /// </summary>
        private readonly Dictionary<string, object> facades = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public PlatformManagementRoot() : this("Automation")
        {
        }

        /// <summary>
        /// A root over the platform configuration of another product context (the tests' one).
        /// </summary>
        public PlatformManagementRoot(string productContext)
        {
            // This throws here instead of leaving a root whose StartUp would throw because no
            // product context is set.
            if (!coordinator.SetProductContext(productContext))
            {
                throw new COMException("No platform configuration for " + productContext + ".", E_FAIL);
            }
            coordinator.StartUp();
            // The static slot holds the most recently constructed root.
            PlatformObjectFactory.PlatformObjectAccessInt.Root = this;
        }

        public override event IPmPlatformManagementEvents_InterfaceConnectionRefreshed_EventHandler InterfaceConnectionRefreshed;

        public override event IPmPlatformManagementEvents_InterfaceConnectionRefreshing_EventHandler InterfaceConnectionRefreshing;

        public override event IPmPlatformManagementEvents_PlatformAdded_EventHandler PlatformAdded;

        public override event IPmPlatformManagementEvents_PlatformConnected_EventHandler PlatformConnected;

        public override event IPmPlatformManagementEvents_PlatformDisconnected_EventHandler PlatformDisconnected;

        public override event IPmPlatformManagementEvents_PlatformPlugged_EventHandler PlatformPlugged;

        public override event IPmPlatformManagementEvents_PlatformRemoving_EventHandler PlatformRemoving;

        public override event IPmPlatformManagementEvents_PlatformSearchFinished_EventHandler PlatformSearchFinished;

        public override event IPmPlatformManagementEvents_PlatformUnplugged_EventHandler PlatformUnplugged;

        public override event IPmPlatformManagementEvents_RealTimeApplicationLoaded_EventHandler RealTimeApplicationLoaded;

        public override event IPmPlatformManagementEvents_RealTimeApplicationPaused_EventHandler RealTimeApplicationPaused;

        public override event IPmPlatformManagementEvents_RealTimeApplicationStarted_EventHandler RealTimeApplicationStarted;

        public override event IPmPlatformManagementEvents_RealTimeApplicationStopped_EventHandler RealTimeApplicationStopped;

        public override event IPmPlatformManagementEvents_RealTimeApplicationUnloaded_EventHandler RealTimeApplicationUnloaded;

        public override bool BalanceConnectedParametersOnly { get; set; }

        public override bool DisplayPlatformMessageDialogs { get; set; }

        /// <summary>
        /// This root tracks no search, so it always reports the search as finished.
        /// </summary>
        public override bool IsPlatformSearchFinished => true;

        public override AutomationAPIVersion PlatformAutomationAPIVersion { get; set; } = AutomationAPIVersion.APIVersion2;

        /// <summary>
        /// Each read builds new lists from two passes over RegisteredPlatforms, with facade i
        /// belonging to name i. Reading this also creates facades for newly registered platforms.
        /// </summary>
        public override IPmSeekedPlatforms Platforms => new SeekedPlatforms(coordinator.RegisteredPlatforms.Select(Facade).ToList(), coordinator.RegisteredPlatforms.Select(p => p.PoName).ToList());

        /// <summary>
        /// The collection reads the manager live, so it stays current after this property is read.
        /// </summary>
        public override IPmRecentPlatformConfiguration RecentPlatformConfiguration => new RecentPlatformConfigurationCollection((PlatformObjectManager)coordinator.PlatformObjectManager);

        public override bool ResynchronizationEnabled { get; set; }

        public override int ResynchronizationRate { get; set; }

        public override bool SeekNetworkPlatformsOnAutomatedStartup { get; set; }

        public override bool SeekNetworkPlatformsOnStartup { get; set; }

        public override bool SeekPlatformsOnAutomatedStartup { get; set; }

        public override bool SeekPlatformsOnStartup { get; set; }

        public override bool VariableObserverEnabled { get; set; }

        public override VariableObserverRates VariableObserverRate { get; set; }

        public override void ClearSystem(bool ForceDriverReset)
        {
            foreach (var platform in coordinator.RegisteredPlatforms)
            {
                // PlatformRemoving is raised while the platforms are still registered, so handlers
                // can still use them.
                PlatformRemoving?.Invoke(Facade(platform));
            }
            coordinator.ClearSystem();
            // Clearing the cache gives a re-registered name a new facade and a new PlatformAdded.
            facades.Clear();
        }

        /// <summary>
        /// A register info of the platform type (the class that the configuration names), set up
        /// with the feature manager and the type's settings.
        /// </summary>
        public override object CreatePlatformRegistrationInfo(PlatformType PlatformType)
        {
            // The local configuration is parsed again on each call, and the first entry of the
            // type wins. With no entry, FindClass gets null and returns null, which leads to the
            // COMException below.
            var configuration = PlatformConfiguration.Parse(ConfigurationFileHelperFor(coordinator.ProductContext)).FirstOrDefault(c => c.PlatformType == PlatformType);
            var registerInfoClass = PlatformConfiguration.FindClass(configuration?.RegisterInfoClass);
            if (registerInfoClass == null)
            {
                throw new COMException("The platform type " + PlatformType + " can't be registered here.", E_INVALIDARG);
            }
            // The register info class needs a parameterless constructor. Only a RegisterInfoBase
            // is then set up, and it gets a copy of the settings. Any other class is returned as
            // it was created.
            var registerInfo = Activator.CreateInstance(registerInfoClass);
            (registerInfo as torneTec.PlatformManagement.PlatformObjects.RegisterInfo.RegisterInfoBase)?.Create(coordinator.FeatureManager, new Dictionary<string, string>(configuration.Settings));
            return registerInfo;
        }

        public override void CreateSupportInfoFile()
        {
            coordinator.CreateSupportInfoFile();
        }

        public override void RefreshInterfaceConnections(bool ForceDriverReset)
        {
            InterfaceConnectionRefreshing?.Invoke();
            // Refreshing and Refreshed bracket the refresh. PlatformAdded fires in between for
            // each new name.
            RefreshPlatforms(coordinator.RefreshInterfaceConnections);
            InterfaceConnectionRefreshed?.Invoke();
        }

        public override void RefreshPlatformConfiguration()
        {
            RefreshPlatforms();
            PlatformSearchFinished?.Invoke();
        }

        /// <summary>
        /// Registers the platform of the register info and hands back its automation facade;
        /// COMException where the info is none of the platform management's or the platform can't
        /// be registered.
        /// </summary>
        public override object RegisterPlatform(object RegisterInfo)
        {
            if (!(RegisterInfo is IPlatformRegistrationInfo info))
            {
                throw new COMException("The object is no register info of the platform management.", E_INVALIDARG);
            }
            // This is checked before registering, using the info's name. For example, registering
            // "X" first raises PlatformAdded. Registering "X" again returns the cached facade
            // without the event.
            bool known = info.Name != null && facades.ContainsKey(info.Name);
            var platform = coordinator.RegisterPlatform(info);
            if (platform == null)
            {
                // Null comes back for an unknown type, for a product with no seeker of that type,
                // or when the seeker registers nothing.
                throw new COMException("The platform " + info.Name + " (" + info.PlatformType + ") could not be registered.", E_FAIL);
            }
            var facade = Facade(platform);
            if (!known)
            {
                PlatformAdded?.Invoke(facade);
            }
            return facade;
        }

        public void Dispose() => coordinator.Dispose();

        private static System.Xml.XmlDocument ConfigurationFileHelperFor(string productContext)
        {
            return torneTec.PlatformManagement.Configuration.ConfigurationFileHelper.GetConfigurationHelper(productContext).GetLocalConfiguration();
        }

        private void RefreshPlatforms(Action refresh = null)
        {
            // Names ignore case. For example, {A} before and {A, B} after raise PlatformAdded
            // once, for B.
            var before = new HashSet<string>(coordinator.RegisteredPlatforms.Select(p => p.PoName), StringComparer.OrdinalIgnoreCase);
            (refresh ?? coordinator.RefreshPlatforms)();
            foreach (var platform in coordinator.RegisteredPlatforms.Where(p => !before.Contains(p.PoName)))
            {
                PlatformAdded?.Invoke(Facade(platform));
            }
        }

        private object Facade(IPlatformObject platform)
        {
            if (!facades.TryGetValue(platform.PoName, out object facade))
            {
                // A BasePlatform supplies its own facade, and any other platform serves as its own
                // facade.
                facades[platform.PoName] = facade = (platform as BasePlatform)?.CreateAutomationFacade() ?? platform;
            }
            return facade;
        }

        /// <summary>
        /// The registered platforms' facades, by name or position.
        /// </summary>
        private sealed class SeekedPlatforms : IPmSeekedPlatforms, IPmPlatformNames
        {
            /// <summary>
            /// This list is parallel to names by position.
            /// </summary>
            private readonly List<object> facades;

            private readonly List<string> names;

            internal SeekedPlatforms(List<object> facades, List<string> names)
            {
                this.facades = facades;
                this.names = names;
            }

            public int Count => facades.Count;

            public IPmPlatformNames UniqueNames => this;

            public bool Contains(object Index) => IndexOf(Index) >= 0;

            public IEnumerator GetEnumerator() => facades.GetEnumerator();

            public object Item(object Index)
            {
                int i = IndexOf(Index);
                if (i < 0)
                {
                    throw new COMException("No platform " + Index + ".", E_INVALIDARG);
                }
                return facades[i];
            }

            /// <summary>
            /// There is no range check, so an out-of-range index throws from the list.
            /// </summary>
            string IPmPlatformNames.Item(int Index) => names[Index];

            IEnumerator IPmPlatformNames.GetEnumerator() => names.GetEnumerator();

            private int IndexOf(object index)
            {
                if (index is string name)
                {
                    return names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                }
                // A non-string is converted to a position. For example, 1.0 becomes 1, while -1 or
                // a position at or past Count gives -1.
                int i = Convert.ToInt32(index);
                return i >= 0 && i < facades.Count ? i : -1;
            }
        }

        /// <summary>
        /// The recent hardware for automation clients: activate, deactivate, remove, export and
        /// import its register infos.
        /// </summary>
        private sealed class RecentPlatformConfigurationCollection : IPmRecentPlatformConfiguration
        {
            private readonly PlatformObjectManager manager;

            internal RecentPlatformConfigurationCollection(PlatformObjectManager manager)
            {
                this.manager = manager;
            }

            /// <summary>
            /// Each access builds a new list, so counts and positions follow the current recent
            /// hardware.
            /// </summary>
            private List<IPlatformRegisterInfo> Items => manager.GetItems(null, false).ToList();

            public int Count => Items.Count;

            public void Activate(object Item) => SetActive(Item, true);

            public void Deactivate(object Item) => SetActive(Item, false);

            public bool Contains(object Index) => Find(Index) != null;

            public IEnumerator GetEnumerator() => Items.GetEnumerator();

            public object Item(object Index) => Find(Index) ?? throw new COMException("No recent platform " + Index + ".", E_INVALIDARG);

            /// <summary>
            /// Only the info that is identical to the one Find resolves is removed.
            /// </summary>
            public void Remove(object Item) => manager.RemoveRecentHardware(info => info == Find(Item));

            public void RemoveAll() => manager.RemoveRecentHardware(info => true);

            public void Export(string FileFullPath, bool OverwriteExistingFile)
            {
                // An existing file is kept unless overwriting is allowed.
                if (File.Exists(FileFullPath) && !OverwriteExistingFile)
                {
                    throw new COMException("The file " + FileFullPath + " exists.", E_INVALIDARG);
                }
                File.WriteAllText(FileFullPath, RecentHardwareConfigurationXmlParser.ToXml(Items));
            }

            public void Import(string FileFullPath)
            {
                // The register infos parsed from the file go to the manager.
                manager.AddRegisterInfo(RecentHardwareConfigurationXmlParser.Parse(File.ReadAllText(FileFullPath)));
            }

            private IPlatformRegisterInfo Find(object index)
            {
                if (index is IPlatformRegisterInfo info)
                {
                    // Only the same object matches, not an equal copy.
                    return Items.FirstOrDefault(i => i == info);
                }
                if (index is string name)
                {
                    return Items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
                }
                int position = Convert.ToInt32(index);
                var items = Items;
                // For example, with 3 items, positions 0 to 2 resolve and 3 gives null.
                return position >= 0 && position < items.Count ? items[position] : null;
            }

            private void SetActive(object item, bool active)
            {
                var info = Find(item) ?? throw new COMException("No recent platform " + item + ".", E_INVALIDARG);
                info.Active = active;
                // The change is saved at once, so it outlasts this session.
                manager.SaveRecentHardware();
            }
        }
    }
}
