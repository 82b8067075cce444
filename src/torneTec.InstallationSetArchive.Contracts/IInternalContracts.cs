using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using torneTec.InstallationSetArchive.Advanced;
using torneTec.SessionManagerInterfaces;

namespace torneTec.InstallationSetArchive
{
    /// <summary>
    /// The archive as the API itself sees it: its paths are set once it is created, and its
    /// extraction state can be changed.
    /// </summary>
    internal interface IArchiveInternal : IArchiveAdvanced
    {
        new string ArchiveFullFilePath { get; set; }

        new string FullTargetDir { get; set; }

        /// <summary>
        /// The folder of the archive's <c>.dsal</c> extraction log.
        /// </summary>
        string ExtractedFilesLogPath { get; }

        new IExtractionStateInternal ExtractionState { get; }
    }

    internal interface IExtractionStateInternal : IExtractionState
    {
        void UpdateExtractionState(bool isArchiveDecrypted, DateTime extractionTime, Version extractedArchiveVersion, IList<string> extractedFilePaths);

        void SetToNotExtracted();
    }

    internal interface IInstallationSetArchivesInternal : IInstallationSetArchivesAdvanced
    {
        IInstallationSet InstallationSet { get; }

        void AddArchive(IArchiveInternal archive);
    }

    /// <summary>
    /// Reads and writes the DES-encrypted extraction log.
    /// </summary>
    internal interface IFileHandleManager : IDisposable
    {
        string PerformFromFile(string val1);

        bool PerformToFile(string val1, string val2);
    }

    /// <summary>
    /// Removes the files that extraction logs list; the failures come back, null for a log that
    /// was skipped.
    /// </summary>
    public interface IDeleteLogContentFiles
    {
        ConcurrentBag<Exception> DeleteFolderContent(string folder, bool forceDeleteIfSameVersion);

        ConcurrentBag<Exception> DeleteFileContent(string logFilePath, bool forceDeleteIfSameVersion);
    }

    /// <summary>
    /// The calls of the native decryption library.
    /// </summary>
    internal interface IWibuWrapper
    {
        int ShowContents(string path, out string outputBuffer, out string errorstring);

        int ExtractFilesDisk(string path, string dest, bool overwrite, out string errorstring);

        int ExtractFilesRam(string path, out byte[] buffer, out string errorstring);

        bool IsExtractable(string sourcepath);

        bool RegisterFunction(Action<int, int> action);

        bool UnregisterFunction();
    }
}

namespace torneTec.InstallationSetArchive.Advanced
{
    internal interface IExtractionResultInternal : IExtractionResult
    {
        void ProvideExtractedFiles(IEnumerable<string> filePaths);

        void ProvideException(Exception exception);
    }

    internal interface IExtractionResultCollectionInternal : IExtractionResultCollection
    {
        new void Add(IArchive archive, IExtractionResult result);
    }
}
