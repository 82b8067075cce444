/*
 * Sets up a fake machine for archive tests. It builds a GUID-named temp root holding a ProgramData
 * folder and a set folder with two archive files, and points the common application data variable
 * at that ProgramData. It then writes InstallationSets.xml and creates ProdA's extracted files.
 * Through the archive API it finds ProdA's log path and writes a log that records a successful
 * 1.2.0 decryption. The steps must run in this order, because Archives() reads the set from the
 * file WriteSets produced. Dispose restores the variable and then deletes the root.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.InstallationSetArchive;
using torneTec.InstallationSetArchive.Advanced;
using torneTec.SessionManager;
using torneTec.SessionManager.Logging;

namespace torneTec.Tests.InstallationArchives
{
    /// <summary>
    /// A temp machine with one installation set of two products, ProdA 1.2.0 and ProdB 2.0.0, each
    /// with an encrypted archive; ProdA's is extracted as a licensed extraction leaves it: its
    /// files in the target folder and its log written through FileHandleManager.
    /// </summary>
    internal sealed class ArchiveLayout : IDisposable
    {
        /// <summary>
        /// Read by the field initializer, before the constructor changes the variable, so Dispose
        /// can put back the earlier value; a null value makes SetEnvironmentVariable remove the
        /// variable.
        /// </summary>
        private readonly string originalSetting = Environment.GetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable);

        internal ArchiveLayout()
        {
            this.Root = Path.Combine(Path.GetTempPath(), "InstallationArchives-" + Guid.NewGuid().ToString("N"));
            this.CommonAppData = Path.Combine(this.Root, "ProgramData");
            this.SetRoot = Path.Combine(this.Root, "Set");
            Directory.CreateDirectory(Path.Combine(this.SetRoot, "Archives"));
            File.WriteAllText(this.ArchivePath("ProdA"), "encrypted A");
            File.WriteAllText(this.ArchivePath("ProdB"), "encrypted B");
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, this.CommonAppData);
            // ProdA is recorded as 1.2.0, the same version the log's Decryption entry states.
            this.WriteSets("1.2.0");

            // Both files lie under TargetPath("ProdA"), which is SetRoot/ProdA, e.g.
            // SetRoot/ProdA/bin/a.dll.
            this.ExtractedFiles = new[] { Path.Combine(this.TargetPath("ProdA"), "bin", "a.dll"), Path.Combine(this.TargetPath("ProdA"), "readme.txt") };
            foreach (string file in this.ExtractedFiles)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "extracted");
            }

            // Single() throws unless the product filter matches exactly one archive. The cast
            // exposes ExtractedFilesLogPath, whose folder must exist before the log is written
            // into it.
            var archive = (IArchiveInternal)this.Archives().AllArchives(FilterCollection.CreateProductNameFilter("ProdA")).Single();
            Directory.CreateDirectory(archive.ExtractedFilesLogPath);
            // The path is chosen once here, so every later WriteLog call overwrites the same file.
            this.LogPath = Helper.SelectBestMatchingFile(archive);
            this.WriteLog();
        }

        /// <summary>Writes ProdA's log, with its extracted files and the given others.</summary>
        internal void WriteLog(params string[] otherFiles)
        {
            var log = new torneTec.ArchiveLogSchema.Archive { ProductName = "ProdA", SourcePath = this.ArchivePath("ProdA"), DecryptRoot = this.TargetPath("ProdA") };
            log.Decryption.DateTime = this.ExtractionTime;
            log.Decryption.State = true;
            log.Decryption.Version = "1.2.0";
            // The extracted files come first, then any extras; with no arguments the list holds
            // only the two files created above.
            log.FileList.AddRange(this.ExtractedFiles.Concat(otherFiles).Select(file => new torneTec.ArchiveLogSchema.File { Path = file }));
            // The handle manager is disposed right after the write, whether or not it succeeds.
            using (IFileHandleManager handleManager = FileHandleManager.FactorHandle())
            {
                handleManager.PerformToFile(log.Serialize(), this.LogPath);
            }
        }

        internal string Root { get; }

        internal string CommonAppData { get; }

        internal string SetRoot { get; }

        internal string LogPath { get; }

        internal string[] ExtractedFiles { get; }

        /// <summary>
        /// A fixed UTC instant, so the log's decryption time is the same on every run.
        /// </summary>
        internal DateTime ExtractionTime { get; } = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);

        /// <summary>
        /// For example, ArchivePath("ProdA") gives SetRoot/Archives/ProdA.dsar.
        /// </summary>
        internal string ArchivePath(string product) => Path.Combine(this.SetRoot, "Archives", product + ".dsar");

        internal string TargetPath(string product) => Path.Combine(this.SetRoot, product);

        /// <summary>Records the set, ProdA in the given version.</summary>
        internal void WriteSets(string versionA)
        {
            // Each product gets an EncryptedArchive element linking its .dsar source to its target
            // folder under SetRoot.
            XElement Product(string name, string version) => new XElement(
                "Product",
                new XAttribute("UniqueName", name),
                new XAttribute("Version", version),
                new XElement("EncryptedArchive", new XAttribute("SourcePath", this.ArchivePath(name)), new XAttribute("TargetFolderPath", this.TargetPath(name))));
            string file = Path.Combine(this.CommonAppData, "torneTec", "InstallationSets", "InstallationSets.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Save overwrites the file, so a later WriteSets call with another ProdA version
            // replaces the whole set; ProdB stays at 2.0.0.
            new XElement("InstallationSets", new XElement("InstallationSet", new XAttribute("Type", "Solution"), new XAttribute("RootDirectory", this.SetRoot), new XAttribute("Version", "1.0.0"), Product("ProdA", versionA), Product("ProdB", "2.0.0"))).Save(file);
        }

        /// <summary>The set as the session manager reads it.</summary>
        internal torneTec.SessionManager.InstallationSet Set()
        {
            // A new server that calls Initialize(true) on every call, so the set reflects the file
            // as it is now.
            var server = new InstallationSetServer();
            server.Initialize(true);
            return server.GetInstallationSet(this.SetRoot);
        }

        /// <summary>
        /// Each call goes through Set(), so the archives are built from a newly read set.
        /// </summary>
        internal IInstallationSetArchivesAdvanced Archives() => Initializer.FactorInstallationSetArchives(this.Set(), LogItemServer.Instance);

        public void Dispose()
        {
            // The variable is restored first, so it is reset even when deleting the folder throws.
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, this.originalSetting);
            try
            {
                Directory.Delete(this.Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
