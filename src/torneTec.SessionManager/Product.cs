/*
 * Builds a read-only description of one product from its XML element, reading attributes through
 * the InstallationSet helpers. Missing attributes fall back: DisplayName to UniqueName,
 * RootDirectory to the set's own, ProductCode to Guid.Empty, Version and Description to empty
 * text. The version text is parsed once into major, minor and maintenance numbers, which
 * CreateVersionString joins again. The child EncryptedArchive and Extension elements are turned
 * into lists right away in the constructor, and each archive is given this product as its owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// A product of an installation set:
    /// <c>&lt;Product UniqueName= DisplayName= RootDirectory= ProductCode= Version= Hidden=&gt;</c> with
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
            // A ProductCode that is present but not in a GUID format makes the Guid constructor
            // throw, so the product is never built.
            this.ProductCode = productCode == null ? Guid.Empty : new Guid(productCode);
            this.Version = InstallationSet.Attribute(element, "Version") ?? string.Empty;
            System.Version version = InstallationSet.ParseVersion(this.Version);
            this.MajorVersion = version.Major;
            this.MinorVersion = version.Minor;
            // Version.Build is -1 when only major and minor are given, e.g. "3.4", so Math.Max
            // turns it into 0 and MaintenanceVersion is never negative.
            this.MaintenanceVersion = Math.Max(version.Build, 0);
            // ToList creates the archives here with this product as owner, before Hidden,
            // Description and ProductExtensions are set, so an archive must not read those during
            // its own construction.
            this.EncryptedArchives = element.Elements("EncryptedArchive").Select(archive => (IEncryptedArchive)new EncryptedArchive(this, archive)).ToList();
            this.Hidden = InstallationSet.Flag(element, "Hidden");
            this.InstallationDate = InstallationSet.Attribute(element, "InstallationDate");
            this.Description = InstallationSet.Attribute(element, "Description") ?? string.Empty;
            this.DependsOnMatlab = InstallationSet.Flag(element, "DependsOnMatlab");
            this.ProductExtensions = element.Elements("Extension").Select(extension => (IProductExtension)new ProductExtension(extension)).ToList();
        }

        public InstallationSet InstallationSet { get; }

        public string UniqueName { get; }

        public string DisplayName { get; }

        public string RootDirectory { get; }

        public Guid ProductCode { get; }

        public string Version { get; }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        public int MaintenanceVersion { get; }

        public string InstallationDate { get; }

        public string Description { get; }

        public List<IEncryptedArchive> EncryptedArchives { get; }

        /// <summary>
        /// Gives interface callers the same list as a read-only sequence, while the class itself
        /// keeps the List type.
        /// </summary>
        IEnumerable<IEncryptedArchive> IProduct.EncryptedArchives => this.EncryptedArchives;

        public bool Hidden { get; }

        public bool DependsOnMatlab { get; }

        public IEnumerable<IProductExtension> ProductExtensions { get; }

        /// <summary>
        /// Gets the version as "major.minor.maintenance".
        /// </summary>
        public string CreateVersionString()
        {
            return this.MajorVersion + "." + this.MinorVersion + "." + this.MaintenanceVersion;
        }
    }
}
