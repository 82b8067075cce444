using System;
using System.Collections.Generic;

namespace torneTec.InstallationSetArchive.Advanced
{
    /// <summary>
    /// A collection's global result is the largest value among its archives' results, so a more
    /// dominant result has a larger value. Unspecified (0) means no result yet.
    /// </summary>
    internal enum ExtractionResultState
    {
        Unspecified = 0,
        NotSelected = 1,
        ForcedUpToDate = 2,
        CompleteExtracted = 3,
        Success = 4,
        NothingExtracted = 5,
        ArchiveCouldNotBeRead = 6,
        GeneralException = 7,
    }

    internal interface IExtractionResult
    {
        ExtractionResultState Result { get; }

        IEnumerable<string> ExtractedFiles { get; }

        string DisplayMessage { get; }

        Exception Exception { get; }
    }
}
