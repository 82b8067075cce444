using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Configuration;
using torneTec.PlatformManagement.Coordinator;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement
{
    /// <summary>
    /// The host of the platforms: for a product context it reads the product's platform
    /// configuration (008), creates a seeker per platform type, registers the platforms through
    /// them, and keeps them and the recent hardware. The host calls SetProductContext, then
    /// StartUp (or the GUI steps Connect ... StartupCompleted), and ShutDown at the end.
    /// </summary>
    public class PlatformManagementCoordinator : IPlatformManagementCoordinator, IPlatformManagementAccess, IComponentStateEvents, IRefreshInterfaceConnectionProvider, IDisposable
    {
        private readonly List<IPlatformSeeker> seekers = new List<IPlatformSeeker>();

        private List<PlatformConfiguration> configurations;

        private XmlDocument globalConfiguration;

        private PlatformObjectManager platformObjectManager;

        private FeatureManager featureManager;

        private CommandManager commandManager;

        public event EventHandler<ComponentStateEventArgs> OnStartupCompleted;

        public event EventHandler<RefreshInterfaceConnectionEventArgs> InterfaceConnectionsRefreshed;

        /// <summary>The product whose platform configuration is used; null before SetProductContext.</summary>
        public string ProductContext { get; private set; }

        public IWindowFactory WindowFactory { get; set; }

        public object MenuManager { get; set; }

        public object ToolbarManager { get; set; }

        public IPlatformObjectManager PlatformObjectManager => platformObjectManager;

        public IFeatureManager FeatureManager => featureManager;

        /// <summary>The host's menu commands; there before the start, when it answers them disabled.</summary>
        public ICommandManager CommandManager => commandManager ?? (commandManager = new CommandManager(this));

        public List<IPlatformObject> RegisteredPlatforms => platformObjectManager?.Platforms ?? new List<IPlatformObject>();

        /// <summary>
        /// Takes the platform configuration of the product; false where the product has none.
        /// </summary>
        public bool SetProductContext(string productName)
        {
            try
            {
                var helper = ConfigurationFileHelper.GetConfigurationHelper(productName);
                configurations = PlatformConfiguration.Parse(helper.GetLocalConfiguration());
                globalConfiguration = helper.GetGlobalConfiguration();
                ProductContext = productName;
                Foundation.HostConfiguration.RecentHardwareConfigurationXmlParser.ProductContext = productName;
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Platform management: no platform configuration for the product '{0}': {1}", productName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates the feature manager, the platform object manager (reading the recent hardware)
        /// and a seeker per configured platform type whose class is loaded.
        /// </summary>
        public void StartUp()
        {
            if (ProductContext == null)
            {
                throw new InvalidOperationException("The product context is not set.");
            }
            if (platformObjectManager != null)
            {
                return;
            }
            featureManager = new FeatureManager(this, new STAInvoker());
            featureManager.AddFeature("RefreshInterfaceConnectionProvider", this);
            featureManager.AddFeature("SdfParserProvider", new torneTec.PlatformManagement.PlatformObjects.Utils.SdfParserProvider());
            featureManager.AddFeature(PlatformManagementConstants.UpdateFirmwareProvider2, new torneTec.PlatformManagement.FwUpdateManager.UpdateFirmwareProvider(featureManager));
            platformObjectManager = new PlatformObjectManager(featureManager, configurations, globalConfiguration);
            featureManager.AddFeature(PlatformManagementConstants.ProcessorNameEditingProvider, new ProcessorNameEditingProvider(platformObjectManager));
            foreach (var configuration in configurations)
            {
                var seekerClass = PlatformConfiguration.FindClass(configuration.SeekerClass);
                if (seekerClass == null)
                {
                    continue;
                }
                try
                {
                    var seeker = (IPlatformSeeker)Activator.CreateInstance(seekerClass, configuration.PlatformType, configuration.TypeName, platformObjectManager, configuration.TypeName);
                    if (seeker is BasePlatformSeeker baseSeeker)
                    {
                        baseSeeker.FeatureManager = featureManager;
                    }
                    seekers.Add(seeker);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Platform management: the seeker {0} could not be created: {1}", configuration.SeekerClass, (ex.InnerException ?? ex).Message);
                }
            }
        }

        /// <summary>
        /// Lets all platforms go; they stay active in the recent hardware for the next session.
        /// </summary>
        public void ShutDown()
        {
            if (platformObjectManager != null)
            {
                foreach (var platform in RegisteredPlatforms)
                {
                    platformObjectManager.Unregister(platform, false);
                }
                platformObjectManager.SaveRecentHardware();
                seekers.Clear();
                platformObjectManager = null;
            }
        }

        public ICommonPlatform RegisterPlatform(IPlatformRegistrationInfo registrationInfo)
        {
            if (platformObjectManager == null)
            {
                throw new InvalidOperationException("The platform management is not started.");
            }
            if (registrationInfo == null || !PlatformManagementPlatformTypes.TryParse(registrationInfo.PlatformType, out PlatformType type))
            {
                Trace.TraceError("Platform management: unknown platform type '{0}'.", registrationInfo?.PlatformType);
                return null;
            }
            var registered = RegisteredPlatforms.FirstOrDefault(p => p.ProvidedPlatformType == type && string.Equals(p.PoName, registrationInfo.Name, StringComparison.OrdinalIgnoreCase));
            if (registered != null)
            {
                return registered as ICommonPlatform;
            }
            var seeker = seekers.FirstOrDefault(s => s.ProvidedPlatformType == type);
            if (seeker == null)
            {
                Trace.TraceError("Platform management: the product {0} has no seeker for the platform type {1}.", ProductContext, type);
                return null;
            }
            return seeker.RegisterPlatforms(new IPlatformRegisterInfo[] { registrationInfo })?.FirstOrDefault() as ICommonPlatform;
        }

        public void RefreshPlatforms()
        {
            foreach (var seeker in seekers.ToList())
            {
                seeker.SeekRecentPlatforms();
            }
        }

        /// <summary>Registers the active platforms again and tells the platforms that the interface connections were refreshed.</summary>
        public void RefreshInterfaceConnections()
        {
            RefreshPlatforms();
            InterfaceConnectionsRefreshed?.Invoke(this, new RefreshInterfaceConnectionEventArgs());
        }

        /// <summary>Assigns the extension a platform of the type through the type's seeker; null where none is assigned.</summary>
        public IPlatformObject AssignPlatform(PlatformType platformType, IPlatformObject extension)
        {
            return (seekers.FirstOrDefault(s => s.ProvidedPlatformType == platformType) as torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IPlatformAssignmentSeeker)?.ApplyPlatformAssignment(null, extension);
        }

        public void ClearSystem()
        {
            foreach (var platform in RegisteredPlatforms)
            {
                platformObjectManager.Unregister(platform, true);
            }
        }

        /// <summary>
        /// Writes the product, the registered platforms and the recent hardware into a text file
        /// in the temp folder; its path.
        /// </summary>
        public string CreateSupportInfoFile()
        {
            var text = new StringBuilder();
            text.AppendLine("Product: " + ProductContext);
            text.AppendLine("Registered platforms:");
            foreach (var platform in RegisteredPlatforms)
            {
                text.AppendLine("  " + platform.PoName + " (" + platform.ProvidedPlatformType + ")");
            }
            text.AppendLine("Recent hardware:");
            text.AppendLine(RecentHardwareConfigurationXmlParser.ToXml(platformObjectManager?.GetItems(null, false) ?? Enumerable.Empty<IPlatformRegisterInfo>()));
            string path = Path.Combine(Path.GetTempPath(), "PlatformManagementSupportInfo_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
            File.WriteAllText(path, text.ToString());
            return path;
        }

        /// <summary>The host connects: the platform management starts.</summary>
        public bool Connect(object host, object parameter)
        {
            StartUp();
            return true;
        }

        public bool ConnectToOtherComponents() => platformObjectManager != null;

        public bool InsertGUIElements() => platformObjectManager != null;

        /// <summary>
        /// The host has started: raises OnStartupCompleted.
        /// </summary>
        public bool StartupCompleted()
        {
            OnStartupCompleted?.Invoke(this, new ComponentStateEventArgs());
            return true;
        }

        /// <summary>
        /// True where the host may shut down: no transaction runs on the platforms.
        /// </summary>
        public bool ShutDownRequest() => featureManager == null || !featureManager.GetRunningTransactions(null).Any();

        public void StartShutDown()
        {
        }

        public void RemoveGUIElements()
        {
        }

        public void RemoveComponentConnections()
        {
        }

        public void Disconnect() => ShutDown();

        public void Dispose() => ShutDown();
    }
}

namespace torneTec.PlatformManagement.Coordinator.Public
{
}
