using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// A product of an installation set:
    /// <c>&lt;Product UniqueName= DisplayName= RootDirectory= ProductCode= Version=&gt;</c> with
    /// <c>EncryptedArchive</c> and <c>Extension</c> elements.
    /// </summary>
    public class Product : IProduct
    {
        internal Product(InstallationSet installationSet, XElement element)
        {
            this.InstallationSet = installationSet;
            this.UniqueName = InstallationSet.Attribute(element, "UniqueName");
            this.DisplayName = InstallationSet.Attribute(element, "DisplayName") ?? this.UniqueName;
            this.RootDirectory = InstallationSet.Attribute(element, "RootDirectory") ?? installationSet.RootDirectory;
            string productCode = InstallationSet.Attribute(element, "ProductCode");
            this.ProductCode = productCode == null ? Guid.Empty : new Guid(productCode);
            Version version = InstallationSet.ParseVersion(InstallationSet.Attribute(element, "Version"));
            this.MajorVersion = version.Major;
            this.MinorVersion = version.Minor;
            this.MaintenanceVersion = Math.Max(version.Build, 0);
            this.EncryptedArchives = element.Elements("EncryptedArchive").Select(archive => (IEncryptedArchive)new EncryptedArchive(archive)).ToList();
            this.Extensions = element.Elements("Extension").Select(extension => (IProductExtension)new ProductExtension(extension)).ToList();
        }

        public InstallationSet InstallationSet { get; }

        public string UniqueName { get; }

        public string DisplayName { get; }

        public string RootDirectory { get; }

        public Guid ProductCode { get; }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        public int MaintenanceVersion { get; }

        public IEnumerable<IEncryptedArchive> EncryptedArchives { get; }

        public IEnumerable<IProductExtension> Extensions { get; }
    }
}
