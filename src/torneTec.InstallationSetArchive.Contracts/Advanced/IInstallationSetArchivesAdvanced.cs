/*
 * Adds extraction to an archive set. Callers can check whether extraction is allowed or possible,
 * extract one archive, a filtered set or an explicit list, and follow progress through two events,
 * one per archive step and one with file steps too.
 */
using System;
using System.Collections.Generic;

namespace torneTec.InstallationSetArchive.Advanced
{
    internal interface IInstallationSetArchivesAdvanced: IInstallationSetArchives
    {
        event EventHandler<ExtractionProgressEventArgs> ExtractionProgressChanged;
        event EventHandler<DetailedExtractionProgressEventArgs> DetailedExtractionProgressChanged;

        bool IsExtractionAllowed { get; }

        /// <summary>
        /// Hides the base method with the same filter parameter so that archives come back typed as
        /// IArchiveAdvanced.
        /// </summary>
        new IEnumerable<IArchiveAdvanced> AllArchives(IArchiveFilter filter = null);

        bool IsExtractable(IArchiveFilter filter = null);

        bool IsExtractable(IArchiveAdvanced archive);

        IExtractionResultCollection PerformExtractions(IArchiveFilter filter = null, bool force = false);

        IExtractionResult PerformExtraction(IArchiveAdvanced archive, bool force = false);

        IExtractionResultCollection PerformExtractions(IEnumerable<IArchiveAdvanced> archives, bool force = false);

        IExtractionResultCollection PerformExtractions(bool force);
    }
}
