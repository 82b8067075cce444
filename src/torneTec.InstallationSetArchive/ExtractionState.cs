/*
 * Holds the extraction status of one archive: whether it is extracted, when, which version and
 * which files. Internal code fills it through UpdateExtractionState, for example from a decrypted
 * log file, or clears it with SetToNotExtracted. Public readers use the properties, which throw
 * unless the state is extracted. SetToNotExtracted only clears the flag, so older values stay
 * stored but become unreadable.
 */
using System;
using System.Collections.Generic;

using torneTec.InstallationSetArchive.Exceptions;
using torneTec.InstallationSetArchive.Properties;

namespace torneTec.InstallationSetArchive
{
    /// <summary>
    /// Represents the extraction state of an archive object.
    /// </summary>
    internal sealed class ExtractionState : IExtractionStateInternal, IExtractionState
    {
        /// <summary>
        /// Used only to name the archive in log messages.
        /// </summary>
        private readonly IArchive archive;

        private bool isExtracted;
        private DateTime extractionDateTime;
        private Version extractedVersion;
        private IList<string> extractedFiles;

        /// <inheritdoc cref="IExtractionState.ExtractionDateTime"/>
        public DateTime ExtractionDateTime
        {
            // Each getter logs an error and throws DSDecryptAPIException wrapping
            // InvalidOperationException when not extracted, so callers should check IsExtracted
            // first.
            get
            {
                if (IsExtracted())
                {
                    return extractionDateTime;
                }

                Logger.Instance.LogError("ExtractionDateTime cannot be read because archive is not extracted.");
                throw new DSDecryptAPIException(new InvalidOperationException(string.Format(Resources.Exception_NoExtractedDateTimeExceptionDefaultMessage, IsExtracted())));
            }
        }

        /// <inheritdoc cref="IExtractionState.ExtractedVersion"/>
        public Version ExtractedVersion
        {
            get
            {
                if (IsExtracted())
                {
                    return extractedVersion;
                }

                Logger.Instance.LogError("ExtractedVersion cannot be read because archive is not extracted.");
                throw new DSDecryptAPIException(new InvalidOperationException(string.Format(Resources.Exception_NoExtractedVersionExceptionDefaultMessage, IsExtracted())));
            }
        }

        /// <inheritdoc cref="IExtractionState.ExtractedFiles"/>
        public IList<string> ExtractedFiles
        {
            get
            {
                if (IsExtracted())
                {
                    // Returns the same list instance that UpdateExtractionState received.
                    return extractedFiles;
                }

                Logger.Instance.LogError("ExtractedFiles cannot be read because archive is not extracted.");
                throw new DSDecryptAPIException(new InvalidOperationException(string.Format(Resources.Exception_NoExtractedFilesExceptionDefaultMessage, IsExtracted())));
            }
        }

        internal ExtractionState(IArchive archive)
        {
            this.archive = archive;
        }

        /// <inheritdoc cref="IExtractionState.IsExtracted"/>
        public bool IsExtracted()
        {
            return isExtracted;
        }

        /// <summary>
        /// Overwrites every field at once. Passing false for isArchiveDecrypted still stores the
        /// other values but hides them behind the throwing getters. A null file list is accepted,
        /// since the log line uses ?.Count.
        /// </summary>
        void IExtractionStateInternal.UpdateExtractionState(bool isArchiveDecrypted, DateTime extractionTime, Version extractedArchiveVersion, IList<string> extractedFilePaths)
        {
            isExtracted = isArchiveDecrypted;
            extractionDateTime = extractionTime;
            extractedVersion = extractedArchiveVersion;
            extractedFiles = extractedFilePaths;

            Logger.Instance.LogInfo($"Extraction state updated for archive '{archive.Name}': DateTime '{extractionDateTime}'; Version '{extractedVersion}'; Files count '{extractedFiles?.Count}'");
        }

        void IExtractionStateInternal.SetToNotExtracted()
        {
            isExtracted = false;
        }
    }
}
