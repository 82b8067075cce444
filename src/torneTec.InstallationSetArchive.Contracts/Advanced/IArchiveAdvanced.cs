/*
 * Extends an archive with its uncompressed size, a check whether it can be extracted, and removal
 * of its extracted output, optionally forced and collecting failures.
 */
using System.Collections.Concurrent;

namespace torneTec.InstallationSetArchive.Advanced
{
    internal interface IArchiveAdvanced : IArchive
    {
        ulong UncompressedSize { get; }

        bool IsExtractable();

        bool RemoveExtracted(bool force = false);
        bool RemoveExtracted(out ConcurrentBag<System.Exception> failedFilePathsToRemove, bool force = false);
    }
}
