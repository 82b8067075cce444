using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Configuration;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Configuration.Properties;
using torneTec.PlatformManagement.Foundation.Utils;
using System.Xml;

namespace torneTec.PlatformManagement.Configuration
{
    /// <summary>
    /// Configuration local platform configuration based on embedded xml configurations
    /// </summary>
    /// <seealso cref="torneTec.InterfaceDefinitions.PlatformManagement.Internal.IConfigurationHelper" />
    public class ConfigurationFileHelper : IConfigurationHelper
    {
        /// <summary>
        /// The configuration resources, containing association product name to resource content
        /// </summary>
        private static readonly Dictionary<string, string> configResources = Init();
        /// <summary>
        /// Local application config coming from embedded resources
        /// </summary>
        private string localConfig;

        /// <summary>
        /// Hide empty constructor
        /// </summary>
        protected ConfigurationFileHelper() { }
        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="productName">Name of the product.</param>
        private ConfigurationFileHelper(string productName) => configResources.TryGetValue(productName, out localConfig);

        /// <summary>
        /// Locals the platforms from UCD.
        /// </summary>
        /// <returns>xml document</returns>
        private XmlDocument LocalPlatformsFromUCD()
        {
            var reader = ServiceProviderAccess.GetType<IReadSettings>();
            if (reader != null)
            {
                var configFile = string.Empty;
                // The empty default is passed through, so a missing key returns empty text and the
                // settings store adds nothing.
                configFile = reader.ReadString(PlatformManagementSettings.SectionPlatformConfiguration, "LocalPlatformConfiguration", configFile);
                // Non-empty text must be well-formed XML, because LoadConfig throws on a parse
                // error and that aborts GetLocalConfiguration.
                if (configFile != string.Empty)
                    return LoadConfig(configFile);
            }
            // A null result means no user-defined platforms are merged. Null also covers the case
            // where no settings reader is registered.
            return null;
        }

        /// <summary>
        /// Factory method, which returns a TestConfigurationFileHelper only for the test context. This is a protection to avoid call invalid constructor directly
        /// </summary>
        /// <param name="productContext">The product context (product name).</param>
        /// <returns>ConfigurationFileHelper or TestConfigurationFileHelper instance</returns>
        public static IConfigurationHelper GetConfigurationHelper(string productContext)
        {
            // Any product name other than the test context gets the resource-based helper. An
            // unknown name leaves localConfig null, so a later GetLocalConfiguration call fails in
            // LoadConfig instead of here.
            if (productContext != TestConfigurationFileHelper.TESTCTX)
                return new ConfigurationFileHelper(productContext);
            else
                return new TestConfigurationFileHelper();
        }

        /// <summary>
        /// Gets the local configuration.
        /// </summary>
        /// <returns>instance of xmldocument</returns>
        public virtual XmlDocument GetLocalConfiguration()
        {
            // Each call parses a fresh document from the resource text, so the appended platforms
            // never build up in the cached string across calls.
            XmlDocument localCfg = LoadConfig(localConfig);
            XmlDocument xmlUcd = LocalPlatformsFromUCD();
            if (xmlUcd != null)
            {
                List<XmlNode> configurations = new List<XmlNode>();
                if (xmlUcd.DocumentElement.Name == "Configuration" && xmlUcd.DocumentElement.ChildNodes.Count > 0)
                {
                    var children = xmlUcd.DocumentElement.ChildNodes.Cast<XmlNode>();
                    // Only the first Platforms element under a Configuration root is read. Any
                    // other root name or structure contributes nothing, and the built-in setup is
                    // returned unchanged.
                    if (children.Any(c => c.Name == "Platforms"))
                        configurations.AddRange(children.FirstOrDefault(c => c.Name == "Platforms").ChildNodes.Cast<XmlNode>());
                }
                // An empty Platforms section in the settings leaves the built-in document
                // untouched.
                if (configurations.Any())
                {

                    // Only the first Platforms child of the local root receives the imported
                    // nodes. If the built-in setup has no Platforms element, the user-defined
                    // platforms are dropped without any error.
                    var platformNode = localCfg.DocumentElement.ChildNodes.Cast<XmlNode>().FirstOrDefault(t => t.Name == "Platforms");
                    //append to config xml
                    if (platformNode != null)
                    {
                        foreach (var item in configurations)
                        {
                            // A node belongs to the document that created it, so it must be
                            // imported into localCfg before AppendChild; appending the settings
                            // node directly throws. The deep import copies the whole platform
                            // subtree.
                            var xmlnode = localCfg.ImportNode(item, true);//import for appending to other document
                            platformNode.AppendChild(xmlnode);
                        }
                    }
                }
            }
            return localCfg;
        }

        /// <summary>
        /// Gets the global configuration.
        /// </summary>
        /// <returns>instance of XmlDocument</returns>
        public virtual XmlDocument GetGlobalConfiguration()
        {
            XmlDocument globalCfg = LoadConfig(Resources.GlobalPlatformConfiguration);
            return globalCfg;
        }

        /// <summary>
        /// Initializes configuration resource map
        /// </summary>
        /// <returns>Dictionary receiving configuration resource content as value for each product name</returns>
        private static Dictionary<string, string> Init()
        {
            // Several names map to the same resource: ControlDesk and ControlDeskNG both load the
            // ControlDeskNG setup. Lookups are case-sensitive, so the product name must match a
            // key exactly.
            return new Dictionary<string, string>
            {
                { "Automation", Resources.Automation_LocalPlatformConfiguration},
                { "AutomationDesk" , Resources.AutomationDesk_LocalPlatformConfiguration},
                { "CalDesk" , Resources.CalDesk_LocalPlatformConfiguration},
                { "ControlDesk" , Resources.ControlDeskNG_LocalPlatformConfiguration},
                { "ConfigurationDesk" , Resources.ConfigurationDesk_LocalPlatformConfiguration},
                { "ModelDesk" , Resources.ModelDesk_LocalPlatformConfiguration},
                { "ControlDeskNG" , Resources.ControlDeskNG_LocalPlatformConfiguration},
                { "ControlDeskNGTest" , Resources.ControlDeskNG_TestPlatformConfiguration},
                { "RealTimeTesting" , Resources.RealTimeTesting_LocalPlatformConfiguration},
                { "CmdLoader", Resources.CmdLoader_LocalPlatformConfiguration},
                { "MotionDesk" , Resources.MotionDesk_LocalPlatformConfiguration},
                { "FwManagerCmd", Resources.FwManagerCmd_LocalPlatformConfiguration},
                { "FwManagerGui", Resources.FwManagerGui_LocalPlatformConfiguration},
                { "PlatformManagementTestFramework", Resources.PlatformManagementTestFramework_LocalPlatformConfiguration},
                { "XILAPI", Resources.XILAPI_LocalPlatformConfiguration},
                { "PFMAPI", Resources.PFMAPI_LocalPlatformConfiguration}
            };
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="cfgRes">The content of the configuration.</param>
        /// <returns>instance of XmlDocument</returns>
        protected static XmlDocument LoadConfig(string cfgRes)
        {
            // LoadXml throws on null or malformed text. Empty text cannot be parsed either, so
            // callers must supply a complete document.
            XmlDocument config = new XmlDocument();
            config.LoadXml(cfgRes);
            return config;
        }
    }
}
