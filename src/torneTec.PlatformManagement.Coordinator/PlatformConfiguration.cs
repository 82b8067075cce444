using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformManagement.Coordinator
{
    /// <summary>
    /// One platform type of a product's local platform configuration (008):
    /// <c>&lt;Platform Type="VEOS" Seeker="class" Platform="class" RegisterInfo="class"&gt;</c> with
    /// <c>&lt;Setting Name="" Value=""/&gt;</c> children, the settings handed to the platform's Create.
    /// </summary>
    internal sealed class PlatformConfiguration
    {
        internal PlatformType PlatformType { get; private set; }

        internal string TypeName { get; private set; }

        internal string SeekerClass { get; private set; }

        internal string PlatformClass { get; private set; }

        internal string RegisterInfoClass { get; private set; }

        internal Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        /// <summary>
        /// The platform types of the configuration; an entry of an unknown type is skipped.
        /// </summary>
        internal static List<PlatformConfiguration> Parse(XmlDocument localConfiguration)
        {
            var result = new List<PlatformConfiguration>();
            foreach (XmlElement element in localConfiguration.SelectNodes("/Configuration/Platforms/Platform"))
            {
                string typeName = element.GetAttribute("Type");
                if (!PlatformManagementPlatformTypes.TryParse(typeName, out PlatformType type))
                {
                    Trace.TraceWarning("Platform configuration: unknown platform type '{0}' skipped.", typeName);
                    continue;
                }
                var configuration = new PlatformConfiguration
                {
                    PlatformType = type,
                    TypeName = typeName,
                    SeekerClass = element.GetAttribute("Seeker"),
                    PlatformClass = element.GetAttribute("Platform"),
                    RegisterInfoClass = element.GetAttribute("RegisterInfo"),
                };
                foreach (XmlElement setting in element.SelectNodes("Setting"))
                {
                    configuration.Settings[setting.GetAttribute("Name")] = setting.GetAttribute("Value");
                }
                result.Add(configuration);
            }
            return result;
        }

        /// <summary>
        /// The class of the name in the loaded assemblies, or null (logged) where none has it.
        /// </summary>
        internal static Type FindClass(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            var type = Type.GetType(className, false)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                Trace.TraceWarning("Platform configuration: class '{0}' is not loaded; skipped.", className);
            }
            return type;
        }
    }
}
