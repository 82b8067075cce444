using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.PlatformManagement
{
    /// <summary>
    /// Manages the configuration of the <see cref="IPlatformRegisterInfo"/> entry that belongs to the corresponding
    /// <see cref="IPlatformObject"/> of this XILAPI platform.
    /// </summary>
    public class XILAPIRegisterInfoManager
    {
        private readonly IFeatureManager featureManager;
        private readonly IPlatformObject platformObject;

        /// <summary>
        /// Constructs a new instance of the <see cref="XILAPIRegisterInfoManager"/> class.
        /// </summary>
        /// <param name="featureManager">An <see cref="IFeatureManager"/> object to access the device management and has the possibility to search for platform objects/register information by themselves. </param>
        /// <param name="platformObject">The platform object of this XILAPI platform.</param>
        public XILAPIRegisterInfoManager(IFeatureManager featureManager, IPlatformObject platformObject)
        {
            this.featureManager = featureManager;
            this.platformObject = platformObject;
        }

        /// <summary>
        /// Gets a value that is concerned with the property key name.
        /// </summary>
        /// <param name="propertyName">The name of the stored value inside the configuration of the register information.</param>
        /// <returns>Configured value.</returns>
        public object GetValue(string propertyName)
        {
            var platformObjectManager = featureManager.GetPlatformObjectAccess() as IPlatformObjectManager2;
            if (platformObjectManager != null)
            {
                // Name matching may find several registered entries; all are considered.
                var infos = platformObjectManager.PlatformRegisterInfoServer.RegisteredPlatforms.Where(registerInfoArg => registerInfoArg.Name == this.platformObject.PoName);
                // Returns the value from the first matching entry that has the key, or null if no
                // entry has it or the platform object manager is unavailable.
                return infos.Where(registerInfo => registerInfo.Configuration.ContainsKey(propertyName)).Select(registerInfo => registerInfo.Configuration[propertyName]).FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Updates the stored configuration value.
        /// </summary>
        /// <param name="apiConfigurationInfo">Api configuration info.</param>
        public void UpdateConfigurationFile(IAPIConfigurationInfo apiConfigurationInfo = null)
        {
            // Without configuration info, both file keys are removed rather than set to null.
            if (apiConfigurationInfo == null)
            {
                UpdateRecentHardware("XILConfigurationFile", null);
                UpdateRecentHardware("XILConfigurationSourceFile", null);
                return;
            }

            UpdateRecentHardware("XILConfigurationFile", apiConfigurationInfo.FullPath);
            UpdateRecentHardware("XILConfigurationSourceFile", apiConfigurationInfo.SourcePath);
        }

        private void UpdateRecentHardware(string propertyName, object value)
        {
            var platformObjectManager = featureManager.GetPlatformObjectAccess() as IPlatformObjectManager2;
            if (platformObjectManager != null)
            {
                var infos = platformObjectManager.PlatformRegisterInfoServer.RegisteredPlatforms.Where(registerInfoArg => registerInfoArg.Name == this.platformObject.PoName);
                foreach (var registerInfo in infos)
                {
                    // A null value removes the key so it is absent from the configuration, not
                    // stored as null.
                    if (value == null)
                    {
                        registerInfo.Configuration.Remove(propertyName);
                        // Each changed entry is pushed to the recent hardware list straight away,
                        // one entry per call.
                        platformObjectManager.PlatformRegisterInfoServer.RecentHardware.UpdateItems(new[] { registerInfo });
                    }
                    else
                    {
                        registerInfo.Configuration[propertyName] = value;
                        platformObjectManager.PlatformRegisterInfoServer.RecentHardware.UpdateItems(new[] { registerInfo });
                    }
                }
            }
        }
    }
}
