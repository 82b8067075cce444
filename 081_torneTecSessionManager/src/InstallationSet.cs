using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using torneTec.InstallationSetArchive;
using torneTec.InstallationSetArchive.Advanced;
using torneTec.SessionManager.Logging;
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

        /// <summary>
        /// Gets a value indicating whether no other extraction of this set runs at the moment.
        /// </summary>
        public bool DecryptionApiAllowsDecryption => Initializer.FactorInstallationSetArchives(this, LogItemServer.Instance).IsExtractionAllowed;

        /// <summary>
        /// Gets the encrypted archives of all products, their states read from the archives and their logs.
        /// </summary>
        public List<EncryptedArchive> GetEncryptedArchives()
        {
            var archives = this.Products.SelectMany(product => product.EncryptedArchives).Cast<EncryptedArchive>().ToList();
            var setArchives = Initializer.FactorInstallationSetArchives(this, LogItemServer.Instance);
            archives.ForEach(archive => archive.Refresh(setArchives, true));
            return archives;
        }

        /// <summary>
        /// Gets the name of the log that the extraction host writes (in the session manager's log folder).
        /// </summary>
        public string DetermineDecryptionLogFileName()
        {
            return "SessionManager_Decryption_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".log";
        }

        /// <summary>
        /// Extracts the encrypted archives of the set (all, or the installed ones only); without
        /// <paramref name="force"/> those extracted in their product's version stay. The progress
        /// goes from 0 to 100; the summary and the details are the texts of the results.
        /// </summary>
        public bool PerformArchiveDecryption(bool force, Action<double> progress, out string summary, out string details, bool installedOnly)
        {
            try
            {
                var setArchives = Initializer.FactorInstallationSetArchives(this, LogItemServer.Instance);
                setArchives.ExtractionProgressChanged += (sender, e) => progress?.Invoke(100.0 * e.ExtractionArchivesSubsetStep / e.ExtractionArchivesSubsetTotal);
                setArchives.DetailedExtractionProgressChanged += (sender, e) => progress?.Invoke(100.0 * (e.ExtractionArchivesSubsetStep + (double)e.CurrentArchiveFilesStep / Math.Max(1, e.CurrentArchiveFilesAmount)) / e.ExtractionArchivesSubsetTotal);
                var results = setArchives.PerformExtractions(installedOnly ? FilterCollection.CreateInstalledFilter() : null, force);
                summary = results.GlobalDisplayMessage;
                details = string.Join(Environment.NewLine, results.Where(result => result.Value.Result != ExtractionResultState.NotSelected)
                    .Select(result => result.Key.ArchiveFullFilePath + ": " + result.Value.DisplayMessage)
                    .Concat(results.GlobalExtractedFiles));
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Result '{results.GlobalResult}': {summary}", nameof(this.PerformArchiveDecryption));
                return results.GlobalResult == ExtractionResultState.Success || results.GlobalResult == ExtractionResultState.CompleteExtracted || results.GlobalResult == ExtractionResultState.ForcedUpToDate;
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.PerformArchiveDecryption));
                summary = exception.Message;
                details = exception.ToString();
                return false;
            }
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
