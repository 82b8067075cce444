/*
 * Reads one Extension element into its kind, version, sub-build number and issue id, with empty
 * text or 0 where a value is absent.
 */
using System;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// A hotfix, patch or service pack of a product:
    /// <c>&lt;Extension Kind= Version= SubBuildVersion= IssueId=&gt;</c>.
    /// </summary>
    public class ProductExtension : IProductExtension
    {
        internal ProductExtension(XElement element)
        {
            // The parse ignores case, so "hotfix" and "Hotfix" give the same kind. A name that is
            // not a member of ExtensionKind makes Enum.Parse throw, so the extension is not built.
            this.Kind = (ExtensionKind)Enum.Parse(typeof(ExtensionKind), InstallationSet.Attribute(element, "Kind"), true);
            this.Version = InstallationSet.Attribute(element, "Version") ?? string.Empty;
            int subBuildVersion;
            // A missing or non-numeric SubBuildVersion fails TryParse and becomes 0.
            this.SubBuildVersion = int.TryParse(InstallationSet.Attribute(element, "SubBuildVersion"), out subBuildVersion) ? subBuildVersion : 0;
            this.IssueId = InstallationSet.Attribute(element, "IssueId") ?? string.Empty;
        }

        public ExtensionKind Kind { get; }

        public string Version { get; }

        public int SubBuildVersion { get; }

        public string IssueId { get; }
    }
}
