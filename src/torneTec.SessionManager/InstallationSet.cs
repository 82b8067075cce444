using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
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
    /// with <c>Product</c> and <c>AppExtension</c> elements; <c>DependsOnMatlab=</c> and
    /// <c>SupportsPreferredMatlab=</c> mark the sets that work with MATLAB. Activating a set writes
    /// its state into the file; the other sets of its type are deactivated there. Its factory
    /// settings are the files under <c>&lt;root&gt;/InstallationSet/FactorySettings</c>, which a
    /// restore copies over the root.
    /// </summary>
    public class InstallationSet : IInstallationSet, INotifyPropertyChanged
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
            this.dependsOnMatlab = Flag(element, "DependsOnMatlab");
            this.supportsPreferredMatlab = Flag(element, "SupportsPreferredMatlab");
            this.PlatformType = Attribute(element, "PlatformType") == null ? PlatformType.X64 : (PlatformType)Enum.Parse(typeof(PlatformType), Attribute(element, "PlatformType"), true);
            this.Version = Attribute(element, "Version") ?? string.Empty;
            System.Version version = ParseVersion(this.Version);
            this.MajorVersion = version.Major;
            this.MinorVersion = version.Minor;
            this.MaintenanceVersion = Math.Max(version.Build, 0);
            this.Products = element.Elements("Product").Select(product => (IProduct)new Product(this, product)).ToList();
            this.AppExtensions = element.Elements("AppExtension").Select(extension => (IAppExtension)new AppExtension(extension)).ToList();
            this.LicenseFilePaths = element.Elements("LicenseFile").Select(file => Path.Combine(this.RootDirectory, Attribute(file, "Path"))).ToList();
            this.SupportsActivation = Attribute(element, "SupportsActivation") == null || Flag(element, "SupportsActivation");
            this.CanRemove = Flag(element, "Removable");
        }

        /// <summary>
        /// Gets the licence files of the set (its <c>LicenseFile</c> elements, paths relative to the root).
        /// </summary>
        public IEnumerable<string> LicenseFilePaths { get; }

        /// <summary>
        /// Gets a value indicating whether sets of this kind are activated and deactivated (attribute, default true).
        /// </summary>
        public bool SupportsActivation { get; }

        public bool SupportsRestoreToFactorySettings => this.CanRestoreToFactorySettings;

        /// <summary>
        /// Gets a value indicating whether only an administrator can activate the set (the current user can't write what it changes).
        /// </summary>
        public bool ActivationRequiresAdmin => !this.HasWriteAccessForActivation(false);

        public bool RestoreRequiresAdmin => !this.HasWriteAccessForRestore(false);

        /// <summary>
        /// Gets a value indicating whether the set may be removed from the installation sets file (attribute Removable).
        /// </summary>
        public bool CanRemove { get; }

        /// <summary>
        /// Removes the set from the installation sets file; its files stay.
        /// </summary>
        public void Remove()
        {
            if (!this.CanRemove)
            {
                throw new InvalidOperationException($"The installation set '{this.RootDirectory}' cannot be removed.");
            }

            string path = InstallationSetServer.InstallationSetsFilePath;
            XElement root = XElement.Load(path);
            XElement own = root.Elements("InstallationSet").FirstOrDefault(element => InstallationSetServer.SamePath(Attribute(element, "RootDirectory"), this.RootDirectory))
                ?? throw new InvalidOperationException($"The installation set '{this.RootDirectory}' is not in '{path}'.");
            own.Remove();
            root.Save(path);
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"'{this.RootDirectory}' removed from '{path}'.", nameof(this.Remove));
        }

        private readonly bool dependsOnMatlab;

        private readonly bool supportsPreferredMatlab;

        public event PropertyChangedEventHandler PropertyChanged;

        public string GUID { get; }

        public InstallationSetKind Type { get; }

        public string DisplayName { get; }

        public string RootDirectory { get; }

        public string Release { get; }

        public bool IsActive { get; private set; }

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

        /// <summary>
        /// Gets the server that read the set; its sets are those of one type that an activation deactivates.
        /// </summary>
        internal InstallationSetServer Server { get; set; }

        public string FactorySettingsDirectory => Path.Combine(this.RootDirectory, "InstallationSet", "FactorySettings");

        public bool AllowsActivation => !this.IsActive;

        public bool AllowsDeactivation => this.IsActive;

        public bool CanRestoreToFactorySettings => Directory.Exists(this.FactorySettingsDirectory);

        public bool DependsOnMatlab()
        {
            return this.dependsOnMatlab;
        }

        public bool SupportsPreferredMatlab()
        {
            return this.supportsPreferredMatlab;
        }

        /// <summary>
        /// Gets whether the installation sets file may be written; with <paramref name="logMissingRights"/> a refusal is logged.
        /// </summary>
        public bool HasWriteAccessForActivation(bool logMissingRights)
        {
            return HasWriteAccess(InstallationSetServer.InstallationSetsFilePath, logMissingRights);
        }

        /// <summary>
        /// Gets whether the files of the set may be written; with <paramref name="logMissingRights"/> a refusal is logged.
        /// </summary>
        public bool HasWriteAccessForRestore(bool logMissingRights)
        {
            return HasWriteAccess(this.RootDirectory, logMissingRights);
        }

        /// <summary>
        /// Makes ready the extraction of the set's archives: their states are read.
        /// </summary>
        public void InitializeDecryptionApi()
        {
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Decryption API of '{this.RootDirectory}': extraction allowed: {this.DecryptionApiAllowsDecryption}.", nameof(this.InitializeDecryptionApi));
        }

        /// <summary>
        /// Makes this set the active one of its type.
        /// </summary>
        public void Activate()
        {
            if (!this.AllowsActivation)
            {
                throw new InvalidOperationException($"The installation set '{this.RootDirectory}' is already active.");
            }

            this.WriteActivation(true);
        }

        public void Deactivate()
        {
            if (!this.AllowsDeactivation)
            {
                throw new InvalidOperationException($"The installation set '{this.RootDirectory}' is not active.");
            }

            this.WriteActivation(false);
        }

        /// <summary>
        /// Copies the factory settings over the set's files.
        /// </summary>
        public void RestoreToFactorySettings()
        {
            if (!this.CanRestoreToFactorySettings)
            {
                throw new InvalidOperationException($"The installation set '{this.RootDirectory}' has no factory settings.");
            }

            foreach (string file in Directory.GetFiles(this.FactorySettingsDirectory, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(this.RootDirectory, file.Substring(this.FactorySettingsDirectory.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }

            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Factory settings of '{this.RootDirectory}' restored.", nameof(this.RestoreToFactorySettings));
        }

        /// <summary>
        /// Writes the state into the installation sets file (an activation deactivates the other
        /// sets of the type), then takes it over and raises IsActive for each set that changed.
        /// </summary>
        private void WriteActivation(bool active)
        {
            string path = InstallationSetServer.InstallationSetsFilePath;
            XElement root = XElement.Load(path);
            XElement own = root.Elements("InstallationSet").FirstOrDefault(element => InstallationSetServer.SamePath(Attribute(element, "RootDirectory"), this.RootDirectory))
                ?? throw new InvalidOperationException($"The installation set '{this.RootDirectory}' is not in '{path}'.");
            var changed = new List<InstallationSet> { this };
            if (active)
            {
                foreach (XElement other in root.Elements("InstallationSet").Where(element => element != own && Flag(element, "IsActive")
                    && string.Equals(Attribute(element, "Type"), this.Type.ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    other.SetAttributeValue("IsActive", "false");
                    changed.AddRange((this.Server?.InstallationSets ?? Enumerable.Empty<InstallationSet>()).Where(set => InstallationSetServer.SamePath(set.RootDirectory, Attribute(other, "RootDirectory"))));
                }
            }

            own.SetAttributeValue("IsActive", active ? "true" : "false");
            root.Save(path);
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"'{this.RootDirectory}' is {(active ? "active" : "inactive")}.", nameof(this.WriteActivation));
            foreach (InstallationSet set in changed)
            {
                set.IsActive = set == this && active;
                set.PropertyChanged?.Invoke(set, new PropertyChangedEventArgs(nameof(this.IsActive)));
            }
        }

        private static bool HasWriteAccess(string path, bool logMissingRights)
        {
            string directory = Directory.Exists(path) ? path : Path.GetDirectoryName(path);
            try
            {
                string probe = Path.Combine(directory, "~" + Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return !File.Exists(path) || (File.GetAttributes(path) & FileAttributes.ReadOnly) == 0;
            }
            catch (Exception exception)
            {
                if (logMissingRights)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(typeof(InstallationSet), true, exception, nameof(HasWriteAccess));
                }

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
