/*
 * Builds a read-only application extension from its XML element, using InstallationSet's attribute
 * helpers. The element's Application children become inner objects that hold only a display name.
 * All values are read once, in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// An application extension of an installation set:
    /// <c>&lt;AppExtension UniqueName= DisplayName= Description= Version= RootPath= Hidden=&gt;</c> with
    /// <c>&lt;Application DisplayName=&gt;</c> elements.
    /// </summary>
    public class AppExtension : IAppExtension
    {
        internal AppExtension(XElement element)
        {
            // UniqueName and RootPath stay null when their attribute is missing. DisplayName falls
            // back to UniqueName, and Description and Version fall back to empty text.
            this.UniqueName = InstallationSet.Attribute(element, "UniqueName");
            this.DisplayName = InstallationSet.Attribute(element, "DisplayName") ?? this.UniqueName;
            this.Description = InstallationSet.Attribute(element, "Description") ?? string.Empty;
            this.Version = InstallationSet.Attribute(element, "Version") ?? string.Empty;
            this.RootPath = InstallationSet.Attribute(element, "RootPath");
            // True only for "true" in any letter case; a missing attribute or any other value
            // gives false.
            this.Hidden = InstallationSet.Flag(element, "Hidden");
            // ToList fixes the list at construction. An Application element without a DisplayName
            // attribute gets a null name.
            this.Applications = element.Elements("Application").Select(application => (IAppExtensionApplication)new Application(InstallationSet.Attribute(application, "DisplayName"))).ToList();
        }

        public string UniqueName { get; }

        public string DisplayName { get; }

        public string Description { get; }

        public string Version { get; }

        public string RootPath { get; }

        public bool Hidden { get; }

        public IEnumerable<IAppExtensionApplication> Applications { get; }

        private class Application : IAppExtensionApplication
        {
            internal Application(string displayName)
            {
                this.DisplayName = displayName;
            }

            public string DisplayName { get; }
        }
    }
}
