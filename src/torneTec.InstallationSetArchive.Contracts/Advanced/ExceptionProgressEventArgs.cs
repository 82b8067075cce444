using System;

namespace torneTec.InstallationSetArchive.Advanced
{  
    /// <summary>
    /// event args used for additional file stepping progress update while updating the 
    /// extraction progress to support a more accurate progress feedback
    /// </summary>
    internal class DetailedExtractionProgressEventArgs : ExtractionProgressEventArgs
    {
        public int CurrentArchiveFilesStep { get; }
        public int CurrentArchiveFilesAmount { get; }
        /// <summary>
        /// Combines the archive-level step with the file step inside the current archive. For
        /// example, archive 2 of 5 with file 40 of 200 gives finer progress than the archive count
        /// alone.
        /// </summary>
        internal DetailedExtractionProgressEventArgs(IArchiveAdvanced archive,
                                                     int extractionArchivesSubsetStep,
                                                     int extractionArchivesSubsetTotal,
                                                     int currentArchiveFilesStep,
                                                     int currentArchiveFilesAmount)
            : base(archive, extractionArchivesSubsetStep, extractionArchivesSubsetTotal)
        {
            CurrentArchiveFilesStep = currentArchiveFilesStep;
            CurrentArchiveFilesAmount = currentArchiveFilesAmount;
        }
    }

    /// <summary>
    /// event args used for file stepping progress update while unpacking from archive
    /// </summary>
    internal class ProgressEventArgs : EventArgs
    {
        public IArchiveAdvanced Archive { get; }
        public int CurrentArchiveFilesStep { get; }
        public int CurrentArchiveFilesAmount { get; }

        /// <summary>
        /// Reports file steps within one archive only, with no position in the archive subset.
        /// </summary>
        internal ProgressEventArgs(IArchiveAdvanced archive, int currentArchiveFilesStep, int currentArchiveFilesAmount)
        {
            Archive = archive;
            CurrentArchiveFilesStep = currentArchiveFilesStep; 
            CurrentArchiveFilesAmount = currentArchiveFilesAmount;
        }
    }

    /// <summary>
    /// event args used for archive sub list progress update while extracting various archive files
    /// </summary>
    internal class ExtractionProgressEventArgs : EventArgs
    {
        internal IArchiveAdvanced Archive { get; }
        internal int ExtractionArchivesSubsetTotal { get; }
        internal int ExtractionArchivesSubsetStep { get; }

        /// <summary>
        /// Takes step before total. Neither is range-checked here, so callers must keep 0 &lt;=
        /// step &lt;= total.
        /// </summary>
        internal ExtractionProgressEventArgs(IArchiveAdvanced archive, int extractionArchivesSubsetStep, int extractionArchivesSubsetTotal)
        {
            Archive = archive;
            ExtractionArchivesSubsetTotal = extractionArchivesSubsetTotal;
            ExtractionArchivesSubsetStep = extractionArchivesSubsetStep;
        }
    }
}
