using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using torneTec.InstallationSetArchive.Exceptions;
using torneTec.InstallationSetArchive.Properties;

namespace torneTec.InstallationSetArchive.Advanced
{
  /// <summary>
  ///   An encrypted archive of a product of the installation set. Its extraction log lies in the
  ///   set's <c>InstallationSet/Info</c> folder. (It is kept out of the namespace of the API so
  ///   that the log schema's <c>Archive</c> keeps its name there.)
  /// </summary>
  internal sealed class Archive : IArchiveInternal
  {
    private readonly IInstallationSetArchivesInternal installationSetArchives;

    private readonly ExtractionState extractionState;

    /// <summary>
    ///   Creates the archive of a product; its paths are set afterwards.
    /// </summary>
    internal static IArchiveInternal Factor(string productUniqueName, IInstallationSetArchivesInternal installationSetArchives)
    {
      if (installationSetArchives == null)
      {
        throw new DSDecryptAPIException(new NullReferenceException(Resources.NullReferenceException_ArchivesInstance));
      }

      return new Archive(productUniqueName, installationSetArchives);
    }

    private Archive(string productUniqueName, IInstallationSetArchivesInternal installationSetArchives)
    {
      this.ProductUniqueName = productUniqueName;
      this.installationSetArchives = installationSetArchives;
      this.extractionState = new ExtractionState(this);
    }

    public string ProductUniqueName { get; }

    /// <summary>
    ///   Gets the version of the installed product, null where it has none.
    /// </summary>
    public Version Version
    {
      get
      {
        var product = this.installationSetArchives.InstallationSet.Products?.FirstOrDefault(p => p.UniqueName == this.ProductUniqueName);
        return Version.TryParse(product?.Version, out var version) ? version : null;
      }
    }

    public string Name => Path.GetFileName(this.ArchiveFullFilePath);

    public string ArchiveFullFilePath { get; set; }

    public string FullTargetDir { get; set; }

    public string ExtractedFilesLogPath => Path.Combine(this.installationSetArchives.InstallationSet.RootDirectory, Helper.SubFolderInstSetInfo);

    public IExtractionStateInternal ExtractionState => this.extractionState;

    IExtractionState IArchive.ExtractionState => this.extractionState;

    public ulong UncompressedSize => Helper.CalculateArchiveContentSpace(ArchiveFileHandle.Factor(this).ShowContentOfArchive());

    public bool IsInstalled()
    {
      return File.Exists(this.ArchiveFullFilePath);
    }

    /// <summary>
    ///   An extracted archive is out of date when its product's version is not the extracted one.
    /// </summary>
    public bool IsOutOfDate()
    {
      return this.extractionState.IsExtracted() && !Equals(this.extractionState.ExtractedVersion, this.Version);
    }

    public bool RefreshArchiveProperties()
    {
      return Helper.ReadExtractionStateFromFile(this);
    }

    public bool IsExtractable()
    {
      return ArchiveFileHandle.Factor(this).IsExtractable();
    }

    public bool RemoveExtracted(bool force = false)
    {
      return this.RemoveExtracted(out _, force);
    }

    /// <summary>
    ///   Deletes the files that the archive's log lists, and the log; without <paramref name="force"/>
    ///   only when the archive's version is not the logged one.
    /// </summary>
    public bool RemoveExtracted(out ConcurrentBag<Exception> failedFilePathsToRemove, bool force = false)
    {
      failedFilePathsToRemove = Directory.Exists(this.ExtractedFilesLogPath)
        ? DeleteLogContentFiles.FactorDeleteHandle().DeleteFileContent(Helper.SelectBestMatchingFile(this), force)
        : null;
      failedFilePathsToRemove = failedFilePathsToRemove ?? new ConcurrentBag<Exception>();
      this.RefreshArchiveProperties();
      return failedFilePathsToRemove.IsEmpty;
    }
  }
}
