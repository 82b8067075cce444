using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// An installation set as recorded in the installation sets file:
    /// <c>&lt;InstallationSet Guid= Type= DisplayName= RootDirectory= Release= Version="major.minor.maintenance" IsActive= IsPreRelease= PlatformType=&gt;</c>
    /// with <c>Product</c> and <c>AppExtension</c> elements.
    /// </summary>
    public class InstallationSet : IInstallationSet
    {
        internal InstallationSet(XElement element)
        {
            this.GUID = Attribute(element, "Guid") ?? string.Empty;
            this.Type = (InstallationSetKind)Enum.Parse(typeof(InstallationSetKind), Attribute(element, "Type"), true);
            this.RootDirectory = Attribute(element, "RootDirectory");
            this.DisplayName = Attribute(element, "DisplayName") ?? this.RootDirectory;
            this.Release = Attribute(element, "Release") ?? string.Empty;
            this.IsActive = Flag(element, "IsActive");
            this.IsPreRelease = Flag(element, "IsPreRelease");
            this.PlatformType = Attribute(element, "PlatformType") == null ? PlatformType.X64 : (PlatformType)Enum.Parse(typeof(PlatformType), Attribute(element, "PlatformType"), true);
            this.Version = Attribute(element, "Version") ?? string.Empty;
            System.Version version = ParseVersion(this.Version);
            this.MajorVersion = version.Major;
            this.MinorVersion = version.Minor;
            this.MaintenanceVersion = Math.Max(version.Build, 0);
            this.Products = element.Elements("Product").Select(product => (IProduct)new Product(this, product)).ToList();
            this.AppExtensions = element.Elements("AppExtension").Select(extension => (IAppExtension)new AppExtension(extension)).ToList();
        }

        public string GUID { get; }

        public InstallationSetKind Type { get; }

        public string DisplayName { get; }

        public string RootDirectory { get; }

        public string Release { get; }

        public bool IsActive { get; }

        public bool IsPreRelease { get; }

        public PlatformType PlatformType { get; }

        public string Version { get; }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        public int MaintenanceVersion { get; }

        public IEnumerable<IProduct> Products { get; }

        public IEnumerable<IAppExtension> AppExtensions { get; }

        /// <summary>
        /// Gets the version as recorded.
        /// </summary>
        public string GetVersion()
        {
            return this.Version;
        }

        internal static string Attribute(XElement element, string name)
        {
            return (string)element.Attribute(name);
        }

        internal static bool Flag(XElement element, string name)
        {
            return string.Equals(Attribute(element, name), "true", StringComparison.OrdinalIgnoreCase);
        }

        internal static System.Version ParseVersion(string text)
        {
            System.Version version;
            return System.Version.TryParse(text, out version) ? version : new System.Version(0, 0, 0);
        }
    }
}
