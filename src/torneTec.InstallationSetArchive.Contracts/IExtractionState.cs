/*
 * Records when an archive was extracted, which version and which files, and whether it counts as
 * extracted.
 */
using System;
using System.Collections.Generic;

namespace torneTec.InstallationSetArchive
{
    internal interface IExtractionState
    {
        DateTime ExtractionDateTime { get; }
        Version ExtractedVersion { get; }
        IList<string> ExtractedFiles { get; }

        bool IsExtracted();
    }
}
