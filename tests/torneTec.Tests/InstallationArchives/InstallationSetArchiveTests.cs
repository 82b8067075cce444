/*
 * Tests the archive collection of an installation set that ArchiveLayout builds in a temp folder:
 * two archives, ProdA with an extraction log and ProdB without one. layout.Archives() reads the
 * collection anew from the files, so the tests change sets, logs or archives on disk and then read
 * again to see the effect. xUnit creates one class instance per test, so every test gets its own
 * layout, which Dispose releases. The tests cover the extraction state read from the log, the
 * state flags of the encrypted archives, filters, removal of extracted files and the results of
 * extraction when the licence decrypts nothing or another holder blocks it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using torneTec.InstallationSetArchive;
using torneTec.InstallationSetArchive.Advanced;
using torneTec.SessionManagerInterfaces.Enums;
using Xunit;

namespace torneTec.Tests.InstallationArchives
{
    /// <summary>
    /// Parts 001/058: the archives of an installation set, their logs, filters, removal and
    /// extraction through the refusing decryptor stand-in.
    /// </summary>
    public class InstallationSetArchiveTests : IDisposable
    {
        /// <summary>
        /// The global message expected when the licence decrypts no file, compared word for word.
        /// </summary>
        private const string LicenceText = "No file(s) could be decrypted with this license. Maybe the license (CmContainer) is unable to handle this license or the license is wrongly configured for this purpose.";

        /// <summary>
        /// Its paths, extraction time and file list are what the assertions compare against.
        /// </summary>
        private readonly ArchiveLayout layout = new ArchiveLayout();

        public void Dispose() => this.layout.Dispose();

        /// <summary>
        /// Single throws unless exactly one archive has the product name, so every lookup also
        /// checks that the name is unique.
        /// </summary>
        private IArchiveAdvanced Single(IInstallationSetArchivesAdvanced archives, string product) => archives.AllArchives(FilterCollection.CreateProductNameFilter(product)).Single();

        [Fact]
        public void Factor_RestoresExtractionStateFromLog_OutOfDateAfterVersionChange()
        {
            var archives = this.layout.Archives();

            Assert.Equal(2, archives.Count);
            var a = this.Single(archives, "ProdA");
            var b = this.Single(archives, "ProdB");
            // The tuple checks version, archive file name, archive path and target folder in one
            // assertion.
            Assert.Equal((new Version(1, 2, 0), "ProdA.dsar", this.layout.ArchivePath("ProdA"), this.layout.TargetPath("ProdA")), (a.Version, a.Name, a.ArchiveFullFilePath, a.FullTargetDir));
            Assert.True(a.ExtractionState.IsExtracted());
            // The time read from the log is converted to UTC before it is compared with the
            // layout's time.
            Assert.Equal(this.layout.ExtractionTime, a.ExtractionState.ExtractionDateTime.ToUniversalTime());
            Assert.Equal(new Version(1, 2, 0), a.ExtractionState.ExtractedVersion);
            Assert.Equal(this.layout.ExtractedFiles, a.ExtractionState.ExtractedFiles);
            Assert.False(a.IsOutOfDate());
            Assert.False(b.ExtractionState.IsExtracted());
            Assert.Equal(new Version(2, 0, 0), b.Version);
            // The states of the encrypted-archive view are keyed by archive file name.
            var states = this.layout.Set().GetEncryptedArchives().ToDictionary(archive => Path.GetFileName(archive.SourcePath), archive => archive.State);
            // ProdA carries every flag of an extracted archive whose extracted version equals the
            // component version, while ProdB is only installed.
            Assert.Equal(EncryptedArchiveState.Installed | EncryptedArchiveState.Extracted | EncryptedArchiveState.ComponentAndExtractedVersionEqual | EncryptedArchiveState.SameAsArchive | EncryptedArchiveState.UnchangedSinceUnlock | EncryptedArchiveState.InSync, states["ProdA.dsar"]);
            Assert.Equal(EncryptedArchiveState.Installed, states["ProdB.dsar"]);

            // The sets are rewritten with version 1.3.0 while the log still names 1.2.0, so ProdA
            // stays extracted but becomes out of date.
            this.layout.WriteSets("1.3.0");

            a = this.Single(this.layout.Archives(), "ProdA");
            Assert.True(a.ExtractionState.IsExtracted());
            Assert.True(a.IsOutOfDate());
            var set = this.layout.Set();
            var encryptedA = set.GetEncryptedArchives().First(archive => archive.SourcePath == this.layout.ArchivePath("ProdA"));
            // The version change takes away ComponentAndExtractedVersionEqual, SameAsArchive and
            // InSync; Installed, Extracted and UnchangedSinceUnlock remain.
            Assert.Equal(EncryptedArchiveState.Installed | EncryptedArchiveState.Extracted | EncryptedArchiveState.UnchangedSinceUnlock, encryptedA.State);
        }

        [Fact]
        public void Filters_SelectAndChain()
        {
            var archives = this.layout.Archives();
            // Sorting the product names makes the comparisons independent of the collection's
            // order.
            string[] Names(IArchiveFilter filter) => archives.AllArchives(filter).Select(archive => archive.ProductUniqueName).OrderBy(name => name).ToArray();

            Assert.Equal(new[] { "ProdA", "ProdB" }, Names(FilterCollection.CreateInstalledFilter()));
            Assert.Equal(new[] { "ProdA" }, Names(FilterCollection.CreateExtractedFilter()));
            Assert.Equal(new[] { "ProdB" }, Names(FilterCollection.CreateNotExtractedFilter()));
            Assert.Empty(Names(FilterCollection.CreateOutOfDateFilter()));
            // A name the set lacks, such as Other, is simply ignored.
            Assert.Equal(new[] { "ProdA", "ProdB" }, Names(FilterCollection.CreateProductNamesFilter(new[] { "ProdA", "ProdB", "Other" })));
            Assert.Equal(new[] { "ProdA", "ProdB" }, Names(FilterCollection.CreateArchiveContainsNameFilter("Prod*")));
            // * works as a wildcard against the archive file name: *B.dsar matches only
            // ProdB.dsar, and *dA* only ProdA.dsar.
            Assert.Equal(new[] { "ProdB" }, Names(FilterCollection.CreateArchiveContainsNameFilter("*B.dsar")));
            Assert.Equal(new[] { "ProdA" }, Names(FilterCollection.CreateArchiveContainsNameFilter("*dA*")));
            Assert.Equal(new[] { "ProdB" }, Names(FilterCollection.CreateArchiveSourcePathFilter(this.layout.ArchivePath("ProdB"))));
            // Filters chain by wrapping, each factory taking an inner filter; an archive passes
            // only if every filter in the chain lets it through.
            Assert.Equal(new[] { "ProdA" }, Names(FilterCollection.CreateExtractedFilter(FilterCollection.CreateInstalledFilter(FilterCollection.CreateArchiveContainsNameFilter("Prod*")))));
            // ProdB is not extracted, so this chain selects nothing.
            Assert.Empty(Names(FilterCollection.CreateExtractedFilter(FilterCollection.CreateProductNameFilter("ProdB"))));
            Assert.False(archives.AnyArchive(FilterCollection.CreateProductNameFilter("Other")));
        }

        [Fact]
        public void ArchiveContainsNameFilter_EmptyNamePart_PassesAll()
        {
            var archives = this.layout.Archives();

            // A name part of only a space lets both archives through.
            Assert.Equal(2, archives.AllArchives(FilterCollection.CreateArchiveContainsNameFilter(" ")).Count());
        }

        [Fact]
        public void LogFileName_IsFixedForTheArchive_InEveryProcess()
        {
            var a = (IArchiveInternal)this.Single(this.layout.Archives(), "ProdA");
            // The cast makes the path writable, so the log name is worked out from a fixed path
            // and not from the temp folder.
            a.ArchiveFullFilePath = "/Set/Archives/ProdA.dsar";

            // A log that an earlier process wrote for this archive has this name.
            Assert.Equal("-250406810_781985978_270536703.dsal", Path.GetFileName(Helper.SelectBestMatchingFile(a)));
        }

        [Fact]
        public void RemoveExtracted_DeletesLoggedFilesAndLog_UndeletableFileIsFailure()
        {
            // A logged file that the system lets no one delete.
            this.layout.WriteLog("/proc/version");
            var a = this.Single(this.layout.Archives(), "ProdA");

            // With the undeletable file logged, removal returns false with one failure: the other
            // logged files are gone, but the log and the extracted state stay.
            Assert.False(a.RemoveExtracted(out ConcurrentBag<Exception> failures, true));

            Assert.Single(failures);
            Assert.False(this.layout.ExtractedFiles.Any(File.Exists));
            Assert.True(File.Exists(this.layout.LogPath));
            Assert.True(a.ExtractionState.IsExtracted());

            // After the default log is written again, removal succeeds fully: the files, the
            // emptied bin folder and the log go, and the archive is no longer extracted.
            this.layout.WriteLog();
            Assert.True(a.RemoveExtracted(true));

            Assert.False(this.layout.ExtractedFiles.Any(File.Exists));
            Assert.False(Directory.Exists(Path.Combine(this.layout.TargetPath("ProdA"), "bin")));
            Assert.False(File.Exists(this.layout.LogPath));
            Assert.False(a.ExtractionState.IsExtracted());
        }

        [Fact]
        public void DeleteFolderContent_WithoutForceRemovesLogOfOtherVersion()
        {
            // Without force, the log in this folder and the files it lists are still removed, with
            // no failures.
            var failures = DeleteLogContentFiles.FactorDeleteHandle().DeleteFolderContent(Path.GetDirectoryName(this.layout.LogPath), false);

            Assert.Empty(failures);
            Assert.False(this.layout.ExtractedFiles.Any(File.Exists));
            Assert.False(File.Exists(this.layout.LogPath));
        }

        [Fact]
        public void DeleteFileContent_AfterAnUnreadableLogTheRewrittenLogIsProcessed()
        {
            var handle = DeleteLogContentFiles.FactorDeleteHandle();
            // A log file that cannot be read makes the handle throw.
            File.WriteAllBytes(this.layout.LogPath, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
            Assert.ThrowsAny<Exception>(() => handle.DeleteFileContent(this.layout.LogPath, true));

            // The same handle then processes a rewritten log, so the failed read left it usable.
            this.layout.WriteLog();
            Assert.Empty(handle.DeleteFileContent(this.layout.LogPath, true));
            Assert.False(File.Exists(this.layout.LogPath));
        }

        [Fact]
        public void PerformExtractions_LicenceRefusesNothingExtracted_EmptySelection()
        {
            var archives = this.layout.Archives();
            var b = this.Single(archives, "ProdB");

            // With the licence decrypting nothing, ProdB is not extractable, and the collection
            // reports the same.
            Assert.False(b.IsExtractable());
            Assert.False(archives.IsExtractable());
            var results = archives.PerformExtractions(false);
            Assert.Equal(ExtractionResultState.NothingExtracted, results.GlobalResult);
            Assert.Equal(LicenceText, results.GlobalDisplayMessage);
            Assert.Empty(results.GlobalExtractedFiles);
            // ProdA is already extracted and current, so it gets ForcedUpToDate instead of a new
            // extraction.
            Assert.Equal(ExtractionResultState.ForcedUpToDate, results[this.Single(archives, "ProdA")].Result);
            Assert.Equal("Current installation set archive is already extracted.", results[this.Single(archives, "ProdA")].DisplayMessage);
            Assert.False(b.ExtractionState.IsExtracted());
            Assert.False(Directory.Exists(this.layout.TargetPath("ProdB")));

            // A filter that selects nothing yields NotSelected rather than NothingExtracted.
            var none = archives.PerformExtractions(FilterCollection.CreateProductNameFilter("Other"));
            Assert.Equal(ExtractionResultState.NotSelected, none.GlobalResult);
            Assert.Equal("No archive selected.", none.GlobalDisplayMessage);
        }

        [Fact]
        public void MissingArchiveFile_NotInstalledAndNotExtracted()
        {
            // Deleting ProdB's archive file before reading makes it not installed, with encrypted
            // state None.
            File.Delete(this.layout.ArchivePath("ProdB"));
            var archives = this.layout.Archives();

            Assert.False(this.Single(archives, "ProdB").IsInstalled());
            Assert.Equal(new[] { "ProdA" }, archives.AllArchives(FilterCollection.CreateInstalledFilter()).Select(archive => archive.ProductUniqueName));
            Assert.Equal(EncryptedArchiveState.None, this.layout.Set().GetEncryptedArchives().Single(archive => archive.SourcePath == this.layout.ArchivePath("ProdB")).State);
            // Extracting it anyway yields NothingExtracted.
            Assert.Equal(ExtractionResultState.NothingExtracted, archives.PerformExtraction(this.Single(archives, "ProdB")).Result);
        }

        [Fact]
        public void UnreadableLog_ArchiveCountsAsNotExtracted()
        {
            // A log that cannot be read makes ProdA count as not extracted, and refreshing its
            // properties fails.
            File.WriteAllBytes(this.layout.LogPath, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });

            var a = this.Single(this.layout.Archives(), "ProdA");

            Assert.False(a.ExtractionState.IsExtracted());
            Assert.False(a.RefreshArchiveProperties());
        }

        [Fact]
        public void PerformExtractions_WhileAnotherHoldsMutex_Refused()
        {
            var archives = this.layout.Archives();
            var other = this.layout.Archives();
            IExtractionResultCollection refused = null;
            bool allowed = true;
            bool decryptionAllowed = true;
            // The handler runs while the first extraction holds the lock; the calls of other go
            // through Task.Run so they come from threads other than the one that holds it.
            archives.ExtractionProgressChanged += (sender, e) =>
            {
                allowed = Task.Run(() => other.IsExtractionAllowed).Result;
                decryptionAllowed = Task.Run(() => this.layout.Set().DecryptionApiAllowsDecryption).Result;
                // The ?? keeps the first refusal only, since the handler can fire more than once.
                refused = refused ?? Task.Run(() => other.PerformExtractions(true)).Result;
            };

            archives.PerformExtractions(true);

            // While the extraction ran, extraction and decryption were refused to others; once it
            // has ended, other may extract again.
            Assert.False(allowed);
            Assert.False(decryptionAllowed);
            Assert.Equal(ExtractionResultState.GeneralException, refused.GlobalResult);
            Assert.Equal("Another process is accessing or extracting the installation set archive at the moment. Cannot extract the archives.", refused.GlobalDisplayMessage);
            Assert.True(other.IsExtractionAllowed);
        }
    }
}
