using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Configuration;

namespace torneTec.PlatformManagement.Foundation.HostConfiguration
{
    /// <summary>
    /// A configured property of a platform type: its name, display text, visibility, the value
    /// that replaces the platform's own and the condition under which it shows (<c>NotEmpty</c>).
    /// </summary>
    public class PropertyConfiguration
    {
        public string PropertyName { get; set; }

        public string DisplayText { get; set; }

        public bool Visible { get; set; }

        public string Value { get; set; }

        public string Condition { get; set; }
    }

    /// <summary>
    /// How a platform type is listed in the recent hardware dialogs: visible or not, its condition
    /// (<c>NoChild</c>), visual style (<c>GrayedIfChild</c>) and its properties by name.
    /// </summary>
    public class PlatformConfiguration
    {
        public string PlatformType { get; set; }

        public bool Visible { get; set; }

        public string Condition { get; set; }

        public string VisualStyle { get; set; }

        public Dictionary<string, PropertyConfiguration> Configuration { get; } = new Dictionary<string, PropertyConfiguration>();
    }

    /// <summary>
    /// Reads the platform types of the global platform configuration (008) of the product context
    /// that the coordinator runs in: <c>/Configuration/PlatformTypes/PlatformType</c> with the
    /// attributes <c>Type</c>, <c>Visible</c>, <c>Condition</c>, <c>VisualStyle</c> and its
    /// <c>Property</c> elements (<c>Name</c>, <c>DisplayText</c>, <c>Visible</c>, <c>Value</c>,
    /// <c>Condition</c>). A type is looked up by its name or by a name of the same
    /// <see cref="PlatformType"/> value.
    /// </summary>
    public class RecentHardwareConfigurationXmlParser
    {
        private readonly List<PlatformConfiguration> configurations = new List<PlatformConfiguration>();

        /// <summary>The product context whose global configuration is read; set by the coordinator.</summary>
        public static string ProductContext { get; set; }

        public void ParseConfiguration()
        {
            configurations.Clear();
            var document = ConfigurationFileHelper.GetConfigurationHelper(ProductContext ?? string.Empty).GetGlobalConfiguration();
            foreach (XmlElement type in document.SelectNodes("/Configuration/PlatformTypes/PlatformType"))
            {
                var configuration = new PlatformConfiguration
                {
                    PlatformType = type.GetAttribute("Type"),
                    Visible = !type.HasAttribute("Visible") || XmlConvert.ToBoolean(type.GetAttribute("Visible")),
                    Condition = type.GetAttribute("Condition"),
                    VisualStyle = type.GetAttribute("VisualStyle"),
                };
                foreach (XmlElement property in type.SelectNodes("Property"))
                {
                    configuration.Configuration[property.GetAttribute("Name")] = new PropertyConfiguration
                    {
                        PropertyName = property.GetAttribute("Name"),
                        DisplayText = property.GetAttribute("DisplayText"),
                        Visible = !property.HasAttribute("Visible") || XmlConvert.ToBoolean(property.GetAttribute("Visible")),
                        Value = property.GetAttribute("Value"),
                        Condition = property.GetAttribute("Condition"),
                    };
                }
                configurations.Add(configuration);
            }
        }

        /// <summary>The Wake-on-LAN dialog reads the same platform types.</summary>
        public void ParseConfigurationWOL()
        {
            ParseConfiguration();
        }

        /// <summary>The configuration of the type; null where the type is not configured.</summary>
        public PlatformConfiguration GetPlatformConfiguration(string platformType)
        {
            var configuration = configurations.FirstOrDefault(c => string.Equals(c.PlatformType, platformType, StringComparison.OrdinalIgnoreCase));
            if (configuration == null && PlatformManagementPlatformTypes.TryParse(platformType, out PlatformType type))
            {
                configuration = configurations.FirstOrDefault(c => PlatformManagementPlatformTypes.TryParse(c.PlatformType, out PlatformType configured) && configured == type);
            }
            return configuration;
        }

        /// <summary>The properties of the type that the predicate accepts; none where the type is not configured.</summary>
        public IEnumerable<PropertyConfiguration> GetProperties(string platformType, Func<PropertyConfiguration, bool> predicate)
        {
            var configuration = GetPlatformConfiguration(platformType);
            return configuration == null ? Enumerable.Empty<PropertyConfiguration>() : configuration.Configuration.Values.Where(predicate).ToList();
        }
    }
}

namespace torneTec.PlatformManagement.Foundation.PHS
{
}
