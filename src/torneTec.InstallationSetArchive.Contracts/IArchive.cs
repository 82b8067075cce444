/*
 * Describes one archive: product, version, source file, target directory and extraction state,
 * with checks for installation and staleness and a refresh of its properties.
 */
using System;

namespace torneTec.InstallationSetArchive
{
    internal interface IArchive
    {
        string ProductUniqueName { get; }
        Version Version { get; }
        string Name { get; }
        string ArchiveFullFilePath { get; }
        string FullTargetDir { get; }
        IExtractionState ExtractionState { get; }

        bool IsInstalled();
        bool IsOutOfDate();
        bool RefreshArchiveProperties();
    }
}
