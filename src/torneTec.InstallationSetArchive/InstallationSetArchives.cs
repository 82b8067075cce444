/*
 * Keeps the archives of one installation set in a locked list and extracts a chosen subset of them
 * one after another. Each extraction run and each IsExtractionAllowed check use a named mutex
 * derived from the set's root directory, taken without waiting, so a second run against the same
 * set fails at once instead of blocking. PerformExtractions fills one result collection: archives
 * not chosen get NotSelected, and each chosen one gets the result of Extract, which checks
 * membership, skips up-to-date archives, checks the licence and then hands the work to an archive
 * file handle. Progress is reported per archive and, through the handle, per file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using torneTec.SessionManagerInterfaces;
using torneTec.InstallationSetArchive.Advanced;
using torneTec.InstallationSetArchive.Exceptions;
using torneTec.InstallationSetArchive.Properties;

namespace torneTec.InstallationSetArchive
{
    /// <summary>
    /// The encrypted archives of one installation set. Extractions of a set run one at a time,
    /// kept apart by a named mutex (under Mono a named mutex holds within one process only).
    /// </summary>
    internal sealed class InstallationSetArchives : IInstallationSetArchivesInternal
    {
        /// <summary>
        /// Guarded by locking the list itself; readers get copies, so they can enumerate without
        /// holding the lock.
        /// </summary>
        private readonly List<IArchiveInternal> archives = new List<IArchiveInternal>();

        private readonly string mutexName;

        public event EventHandler<ExtractionProgressEventArgs> ExtractionProgressChanged;

        public event EventHandler<DetailedExtractionProgressEventArgs> DetailedExtractionProgressChanged;

        internal static IInstallationSetArchivesInternal Factor(IInstallationSet installationSet)
        {
            if (installationSet == null)
            {
                throw new DSDecryptAPIException(new NullReferenceException(Resources.NullReferenceException_InstallationSetNull));
            }

            return new InstallationSetArchives(installationSet);
        }

        private InstallationSetArchives(IInstallationSet installationSet)
        {
            this.InstallationSet = installationSet;
            // Letters and digits are lowered and every other character becomes '_', so C:\Sets\A1
            // and c:/sets/a1 share one mutex, torneTec.DSDecrypt.c__sets_a1; a null root gives
            // just the prefix.
            this.mutexName = "torneTec.DSDecrypt." + new string((installationSet.RootDirectory ?? string.Empty).Select(c => char.IsLetterOrDigit(c) ? char.ToLowerInvariant(c) : '_').ToArray());
        }

        public IInstallationSet InstallationSet { get; }

        public int Count
        {
            get
            {
                lock (this.archives)
                {
                    return this.archives.Count;
                }
            }
        }

        /// <summary>
        /// No other extraction of this set holds the mutex.
        /// </summary>
        public bool IsExtractionAllowed
        {
            get
            {
                // Opens the named mutex, creating it if no one has; with initiallyOwned false
                // nothing is held until TryAcquire succeeds.
                using (var mutex = new Mutex(false, this.mutexName))
                {
                    if (!TryAcquire(mutex))
                    {
                        return false;
                    }

                    // Released at once, so the answer is only a snapshot: another run may take the
                    // mutex before the caller extracts, and PerformExtractions acquires it again
                    // in any case.
                    mutex.ReleaseMutex();
                    return true;
                }
            }
        }

        public void AddArchive(IArchiveInternal archive)
        {
            lock (this.archives)
            {
                this.archives.Add(archive);
            }
        }

        public IEnumerable<IArchiveAdvanced> AllArchives(IArchiveFilter filter = null)
        {
            lock (this.archives)
            {
                // A null filter lets every archive pass; ToList inside the lock returns a copy
                // that later AddArchive calls leave unchanged.
                return this.archives.Where(archive => filter?.Passed(archive) ?? true).ToList();
            }
        }

        IEnumerable<IArchive> IInstallationSetArchives.AllArchives(IArchiveFilter filter)
        {
            return this.AllArchives(filter);
        }

        public bool AnyArchive(IArchiveFilter filter = null)
        {
            return this.AllArchives(filter).Any();
        }

        /// <summary>
        /// Some archive is selected, and the licence opens each selected one.
        /// </summary>
        public bool IsExtractable(IArchiveFilter filter = null)
        {
            var selected = this.AllArchives(filter).ToList();
            // An empty selection gives false, not the true that All returns for no elements.
            return selected.Any() && selected.All(archive => archive.IsExtractable());
        }

        public bool IsExtractable(IArchiveAdvanced archive)
        {
            // A null archive is reported as not extractable instead of throwing.
            return archive != null && archive.IsExtractable();
        }

        public IExtractionResultCollection PerformExtractions(IArchiveFilter filter = null, bool force = false)
        {
            return this.PerformExtractions(this.AllArchives(filter), force);
        }

        public IExtractionResultCollection PerformExtractions(bool force)
        {
            // The cast selects the filter overload; a null filter then selects every archive of
            // the set.
            return this.PerformExtractions((IArchiveFilter)null, force);
        }

        public IExtractionResult PerformExtraction(IArchiveAdvanced archive, bool force = false)
        {
            if (archive == null)
            {
                throw new DSDecryptAPIException(new ArgumentNullException(Resources.NullReferenceException_ArchiveInstance));
            }

            // The indexer finds the archive because it is always among the selected ones and
            // always gets a result, even when the mutex is busy.
            return this.PerformExtractions(new[] { archive }, force)[archive];
        }

        /// <summary>
        /// Extracts the given archives one after the other; the set's other archives get the
        /// result <see cref="ExtractionResultState.NotSelected"/>. Without <paramref name="force"/>
        /// an archive that is extracted in its product's version is left as it is.
        /// </summary>
        public IExtractionResultCollection PerformExtractions(IEnumerable<IArchiveAdvanced> archives, bool force = false)
        {
            // Distinct drops repeats so each archive gets exactly one result; a null sequence
            // counts as an empty selection, leaving every archive NotSelected.
            var selected = (archives ?? Enumerable.Empty<IArchiveAdvanced>()).Distinct().ToList();
            var results = ExtractionResultCollection.Factor();
            // Except removes the selected archives; a selected archive from another set is not in
            // this list and fails later inside Extract.
            foreach (var archive in this.AllArchives().Except(selected))
            {
                results.Add(archive, new ExtractionResult(ExtractionResultState.NotSelected));
            }

            using (var mutex = new Mutex(false, this.mutexName))
            {
                // TryAcquire waits zero time, so a busy set fails immediately.
                if (!TryAcquire(mutex))
                {
                    Logger.Instance.LogError($"Another extraction holds the mutex '{this.mutexName}'.");
                    foreach (var archive in selected)
                    {
                        // Each selected archive gets a GeneralException result for the busy mutex,
                        // and the NotSelected results added above are kept.
                        results.Add(archive, Failed(new DSDecryptAPIException(new MutexNotAccessableException(this.mutexName, Resources.Exception_AnotherProcessUsesMutex))));
                    }

                    return results;
                }

                try
                {
                    for (var step = 0; step < selected.Count; step++)
                    {
                        results.Add(selected[step], this.Extract(selected[step], force, step, selected.Count));
                        // Counts from one: three archives report 1/3, 2/3 and 3/3, each after its
                        // extraction ends, while the detailed events of Extract get the zero-based
                        // step.
                        this.ExtractionProgressChanged?.Invoke(this, new ExtractionProgressEventArgs(selected[step], step + 1, selected.Count));
                    }
                }
                finally
                {
                    // A Mutex must be released by the thread that acquired it; finally does so on
                    // this thread even when an event handler throws.
                    mutex.ReleaseMutex();
                }
            }

            return results;
        }

        private IExtractionResult Extract(IArchiveAdvanced archive, bool force, int step, int total)
        {
            try
            {
                var archiveInternal = archive as IArchiveInternal;
                // Archives of another implementation or another set are rejected; the throw lands
                // in the catch below and becomes a GeneralException result.
                if (archiveInternal == null || !this.AllArchives().Contains(archive))
                {
                    throw new DSDecryptAPIException(new InvalidDataException(Resources.InvalidDataException_ArchiveNotInInstSetInst));
                }

                // Without force, an archive already extracted in its product's current version
                // gets ForcedUpToDate and is not touched.
                if (!force && archive.ExtractionState.IsExtracted() && !archive.IsOutOfDate())
                {
                    return new ExtractionResult(ExtractionResultState.ForcedUpToDate);
                }

                if (!archive.IsExtractable())
                {
                    Logger.Instance.LogError($"The licence does not open the archive '{archive.ArchiveFullFilePath}'.");
                    // An archive the licence does not open yields NothingExtracted, not an
                    // exception result.
                    return new ExtractionResult(ExtractionResultState.NothingExtracted);
                }

                var handle = ArchiveFileHandle.Factor(archiveInternal);
                // The handler captures archive, step and total, so each file-level event carries
                // the archive's zero-based position in this run.
                handle.ProgressChanged += (sender, e) => this.DetailedExtractionProgressChanged?.Invoke(this, new DetailedExtractionProgressEventArgs(archive, step, total, e.CurrentArchiveFilesStep, e.CurrentArchiveFilesAmount));
                return handle.ExtractArchive(force);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogException(true, $"Extraction of archive '{archive.ArchiveFullFilePath}' failed.", exception);
                // Exceptions of the API keep their type and any other is wrapped once, so every
                // failed result holds a DSDecryptAPIException.
                return Failed(exception as DSDecryptAPIException ?? new DSDecryptAPIException(exception));
            }
        }

        private static IExtractionResult Failed(DSDecryptAPIException exception)
        {
            // Typed as the internal interface, because only that exposes ProvideException.
            IExtractionResultInternal result = new ExtractionResult(ExtractionResultState.GeneralException);
            result.ProvideException(exception);
            return result;
        }

        /// <summary>
        /// Takes the mutex if no one else holds it; one left by an ended holder is taken too.
        /// </summary>
        private static bool TryAcquire(Mutex mutex)
        {
            try
            {
                // A zero timeout returns at once; true means this thread now owns the mutex, and
                // since a mutex is reentrant a thread that already owns it also gets true.
                return mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // This exception means the earlier owner ended without releasing; the waiting
                // thread then owns the mutex, so returning true keeps the callers' release
                // balanced.
                return true;
            }
        }
    }
}
