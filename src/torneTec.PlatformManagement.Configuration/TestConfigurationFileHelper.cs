using System.Xml;

namespace torneTec.PlatformManagement.Configuration
{
    /// <summary>
    /// TestConfigurationHelper is used to define common platform types for test framework
    /// To setup your test framework, please define static Test_LocalPlatformConfiguration and Test_GlobalPlatformConfiguration with your cfg files
    /// </summary>
    /// <seealso cref="torneTec.PlatformManagement.Configuration.ConfigurationFileHelper" />
    public class TestConfigurationFileHelper : ConfigurationFileHelper
    {
        /// <summary>
        /// The test context product name
        /// </summary>
        public const string TESTCTX = "_TEST_CTX_";
        /// <summary>
        /// The local platform configuration
        /// </summary>
        public static string Test_LocalPlatformConfiguration;
        /// <summary>
        /// The global platform configuration
        /// </summary>
        public static string Test_GlobalPlatformConfiguration;
        /// <summary>
        /// Gets the local configuration.
        /// </summary>
        /// <returns>
        /// Xml document for local platform configuration
        /// </returns>
        public override XmlDocument GetLocalConfiguration() => LoadConfig(Test_LocalPlatformConfiguration);
        /// <summary>
        /// Gets the global configuration.
        /// </summary>
        /// <returns>
        /// xmldocument for global platform configuration
        /// </returns>
        public override XmlDocument GetGlobalConfiguration() => LoadConfig(Test_GlobalPlatformConfiguration);
    }
}
