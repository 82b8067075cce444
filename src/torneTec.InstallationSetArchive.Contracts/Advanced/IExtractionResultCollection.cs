/*
 * Maps each archive to its extraction result and adds a combined result, display message and file
 * list across all entries.
 */
using System.Collections.Generic;

namespace torneTec.InstallationSetArchive.Advanced
{
    internal interface IExtractionResultCollection : IDictionary<IArchive, IExtractionResult>
    {
        ExtractionResultState GlobalResult { get; }

        string GlobalDisplayMessage { get; }

        IEnumerable<string> GlobalExtractedFiles { get; }
    }
}
