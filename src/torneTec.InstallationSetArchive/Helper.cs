/*
 * Parses an archive's packed file list, and locates and reads the encrypted .dsal log that records
 * an archive's extraction. A file list is split into "||"-separated entries of four '|'-separated
 * fields, from which names and summed sizes are read. The log name comes from stable hashes of the
 * archive path and product name plus the version's hash. SelectBestMatchingFile looks for that
 * name and falls back to prefix matches. ReadExtractionStateFromFile decrypts and deserializes the
 * log and copies it into the archive's ExtractionState, marking it not extracted on any failure.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using torneTec.ArchiveLogSchema;
using File = System.IO.File;


namespace torneTec.InstallationSetArchive
{
    internal static class Helper
    {
        internal const char NullTerminator = '\0';

        internal const string LogExt = ".dsal";

        private static readonly object DeSerializeLocker = new object();

        /// <summary>
        /// Relative path of two segments, InstallationSet then Info, joined with the platform
        /// separator.
        /// </summary>
        internal static string SubFolderInstSetInfo => Path.Combine("InstallationSet", "Info");

        /// <summary>
        /// Entries are produced lazily; the first field of each valid entry is yielded.
        /// </summary>
        internal static IEnumerable<string> FileListArchiveNamesOnly(string archiveContentString)
        {
            IEnumerable<string> theList = FileListArchive(archiveContentString);
            foreach (var archive in theList)
            {
                // file name is always first index!
                yield return archive.Split('|')[0];
            }
        }

        /// <summary>
        /// Sums the third field of each valid entry as a byte count and skips values that do not
        /// parse as an unsigned 64-bit number. Example: "a|10|200|t||b|5|x|t" adds 200, skips x and
        /// returns 200.
        /// </summary>
        internal static ulong CalculateArchiveContentSpace(string archiveContentString)
        {
            var fileList = FileListArchive(archiveContentString).ToList().AsReadOnly();
            ulong summedUpBytes = 0;
            foreach (var archiveContent in fileList)
            {
                var properties = archiveContent.Split('|');
                if (properties.Length >= 3)
                {
                    // Fileze_In_Bytes is always second index!
                    try
                    {
                        summedUpBytes += Convert.ToUInt64(properties[2]);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return summedUpBytes;
        }

        /// <summary>
        /// Tries the exact built name first, then the first file starting with
        /// "&lt;archiveHash&gt;_&lt;productHash&gt;", then one starting with "&lt;archiveHash&gt;",
        /// in directory listing order. Failing all three, it uses the built name itself, so the
        /// result is never null but may not exist.
        /// </summary>
        internal static string SelectBestMatchingFile(IArchiveInternal archiveInternal)
        {
            string logFileName = BuildLogFileName(archiveInternal);
            var logFileDirectory = archiveInternal.ExtractedFilesLogPath;
            var logFiles = Directory.GetFiles(logFileDirectory, $"*{LogExt}");
            var correctLogFileName = logFiles.FirstOrDefault(file => file != null && Path.GetFileName(file).Equals(logFileName));
            // reset logFileName, safe first part of it to compare with this (if file was not found)
            if (correctLogFileName == null)
            {
                // The built name always contains two underscores, so indexes 0 and 1 exist.
                string firstLogFileNamePart = logFileName.Split('_')[0];
                var twoLogFileNameParts = firstLogFileNamePart + "_" + logFileName.Split('_')[1];
                correctLogFileName = logFiles.FirstOrDefault(file => file != null && Path.GetFileName(file).StartsWith(twoLogFileNameParts)) ??
                    logFiles.FirstOrDefault(file => file != null && Path.GetFileName(file).StartsWith(firstLogFileNamePart));
            }

            var result = Path.Combine(logFileDirectory, correctLogFileName ?? logFileName);
            return result;
        }

        private static string BuildLogFileName(IArchiveInternal archiveInternal)
        {
            // logfile name has the schema
            // fileAndDirectoryName + product.UniqueName + version.ToString() + .dsal
            int hashCodeArchive = StableHashCode(archiveInternal.ArchiveFullFilePath);
            int hashCodeProduct = StableHashCode(archiveInternal.ProductUniqueName);
            // A null version yields "0". Example: archive hash -12, product hash 34 and a null
            // version give "-12_34_0.dsal".
            string version = archiveInternal.Version == null ? "0" : archiveInternal.Version.GetHashCode().ToString(CultureInfo.InvariantCulture);
            string hashCodeFileName = hashCodeArchive.ToString(CultureInfo.InvariantCulture) + "_" + hashCodeProduct.ToString(CultureInfo.InvariantCulture) + "_" + version + LogExt;
            return hashCodeFileName;
        }

        /// <summary>
        /// A string hash that is the same in every process, so every process builds the same log
        /// file name for the same archive.
        /// </summary>
        private static int StableHashCode(string text)
        {
            // Two djb2-style chains (hash * 33 xor char) start at 5381, one over even-index and
            // one over odd-index characters, and are mixed at the end. Arithmetic wraps silently
            // in the default unchecked context. Null text throws at text.Length.
            int hash1 = 5381;
            int hash2 = hash1;
            for (int i = 0; i < text.Length; i += 2)
            {
                hash1 = ((hash1 << 5) + hash1) ^ text[i];
                if (i + 1 < text.Length)
                {
                    hash2 = ((hash2 << 5) + hash2) ^ text[i + 1];
                }
            }

            return hash1 + (hash2 * 1566083941);
        }

        /// <summary>
        /// Splitting on "||" with RemoveEmptyEntries drops empty gaps. Entries without exactly
        /// three '|' are skipped silently, so malformed parts never reach the name or size readers.
        /// </summary>
        private static IEnumerable<string> FileListArchive(string archiveContentString)
        {
            var stringSeparators = new[] { "||" };
            IEnumerable<string> result = archiveContentString.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            foreach (var file in result)
            {
                var countPipes = file.Count(splitChar => splitChar.Equals('|'));
                // check if proper content is there;
                // FileName | Size_In_Bytes | LastModifiedTime (number of "|" operators is 3)
                if (countPipes == 3)
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// Returns true when the log was read and applied, and also when no log file exists, in
        /// which case the state is set to not extracted. Every failure returns false and marks the
        /// archive not extracted, except a null archive, which returns false without touching any
        /// state.
        /// </summary>
        internal static bool ReadExtractionStateFromFile(IArchiveInternal correspondingArchive)
        {
            bool success = true;

            if(correspondingArchive == null)
            {
                Logger.Instance.LogError("The archive instance is null. Unable to read any extraction information.");
                return false;
            }

            var fileName = Path.GetFileName(correspondingArchive.ArchiveFullFilePath);
            if (!string.IsNullOrWhiteSpace(fileName) && Directory.Exists(correspondingArchive.ExtractedFilesLogPath))
            {
                string logfileName = Helper.SelectBestMatchingFile(correspondingArchive);
                
                if (logfileName != null)
                {
                    var decryptedLog = string.Empty;
                    if (File.Exists(logfileName))
                    {
                        try
                        {
                            using (IFileHandleManager handleManager = FileHandleManager.FactorHandle())
                            {
                                decryptedLog = handleManager.PerformFromFile(logfileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.LogException(true, "Cannot decrypt logfile: " + logfileName, ex);
                            // decryptedLog stays empty here, so the block below also logs that no
                            // content was found.
                            success = false;
                        }

                        // Deserialization runs under a static lock, so parallel callers such as
                        // Initializer's product loop deserialize one log at a time.
                        lock (Helper.DeSerializeLocker)
                        {
                            if (!string.IsNullOrWhiteSpace(decryptedLog))
                            {
                                try
                                {
                                    var logObject = EntityBase<Archive>.Deserialize(decryptedLog);
                                    if (logObject != null)
                                    {
                                        Logger.Instance.LogInfo($"Update extraction state from logfile for archive: {correspondingArchive.Name}");
                                        // The recorded version string must parse as a Version and
                                        // FileList must be non-null. Otherwise the exception is
                                        // caught below and the archive is marked not extracted.
                                        correspondingArchive.ExtractionState.UpdateExtractionState(logObject.Decryption.State, logObject.Decryption.DateTime, new Version(logObject.Decryption.Version), logObject.FileList.Select(x => x.Path).ToList());
                                    }
                                }
                                catch(Exception ex)
                                {
                                    Logger.Instance.LogException(true, "Failed to update ExtractionState from logfile.", ex);
                                    success = false;
                                }
                            }
                            else
                            {
                                Logger.Instance.LogError("No content found in logfile :" + logfileName);
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        correspondingArchive.ExtractionState.SetToNotExtracted();
                    }
                }
                else
                {
                    Logger.Instance.LogInfo($"Failed to find the best matching logfile name.");
                    success = false;
                }
            }
            else
            {
                Logger.Instance.LogInfo($"Archive source path or logfile directory do not exist to read extraction state.");
                success = false;
            }

            if (!success)
            {
                correspondingArchive.ExtractionState.SetToNotExtracted();
            }

            return success;
        }
    }
}
