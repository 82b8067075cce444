/*
 * Removes files extracted from encrypted archives, driven by the encrypted .dsal logs that record
 * what each extraction wrote. DeleteFolderContent runs DeleteFileContent for every .dsal file in a
 * folder. DeleteFileContent decrypts and deserializes one log, decides whether its content is
 * outdated, and calls RemoveFiles. RemoveFiles deletes the listed files, then prunes empty
 * subdirectories of the extraction root through RemoveUnusedDirectories. A static path registry
 * keeps two callers in this process from handling the same log at once, and a second static lock
 * serializes all removal. Deletion failures are collected as exceptions, while errors reading or
 * deserializing a log propagate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using torneTec.ArchiveLogSchema;
using File = System.IO.File;

namespace torneTec.InstallationSetArchive
{
    /// <summary>
    /// The DeleteLogContentFiles facilitates removing extracted content from the file system depending on the logfiles of the products.
    /// </summary>
    public class DeleteLogContentFiles : IDeleteLogContentFiles
    {
        /// <summary>
        /// Log paths currently being processed. It is static, so all instances share it, and it is
        /// only touched under CurrentLogFilePathAdjustment.
        /// </summary>
        private static readonly List<string> LogFilePaths = new List<string>();

        /// <summary>
        /// Guards LogFilePaths. It is separate from LockObj, so registering a path never waits for
        /// a running deletion pass.
        /// </summary>
        private static readonly object CurrentLogFilePathAdjustment = new object();

        /// <summary>
        /// Serializes RemoveFiles across all instances and threads, so one deletion pass runs at a
        /// time.
        /// </summary>
        private static readonly object LockObj = new object();

        /// <summary>
        /// The constructor is private, so this is how a handler is obtained. Each call returns a
        /// new instance, but every instance shares the static registry and locks.
        /// </summary>
        public static IDeleteLogContentFiles FactorDeleteHandle()
        {
            return new DeleteLogContentFiles();
        }

        private DeleteLogContentFiles()
        {
        }

        /// <summary>
        /// Lets the class call its own explicitly implemented interface methods.
        /// </summary>
        private IDeleteLogContentFiles Instance => this;

        ConcurrentBag<Exception> IDeleteLogContentFiles.DeleteFolderContent(string folder, bool forceDeleteIfSameVersion)
        {
            var result = new ConcurrentBag<Exception>();
            if (Directory.Exists(folder))
            {
                // Only the top level of the folder is scanned, not its subfolders.
                var files = Directory.GetFiles(folder, "*.dsal");
                foreach (var logFile in files)
                {
                    var input = Instance.DeleteFileContent(logFile, forceDeleteIfSameVersion);
                    // Null means the log was skipped because it is already in progress or missing;
                    // this is not counted as a failure.
                    if (input == null)
                    {
                        continue;
                    }

                    foreach (var innerEx in input)
                    {
                        result.Add(innerEx);
                    }
                }
            }

            return result;
        }

        ConcurrentBag<Exception> IDeleteLogContentFiles.DeleteFileContent(string logFilePath, bool forceDeleteIfSameVersion)
        {
            // The path is registered here and released in the finally block, so a concurrent call
            // for the same path returns null instead of deleting in parallel. A missing file is
            // also rejected here, with the same message.
            lock (CurrentLogFilePathAdjustment)
            {
                if (!LogFilePaths.Contains(logFilePath) && File.Exists(logFilePath))
                {
                    LogFilePaths.Add(logFilePath);
                }
                else
                {
                    Logger.Instance.LogError($"Another process already works with the logFilePath '{logFilePath}'");
                    return null;
                }
            }
            
            var result = new ConcurrentBag<Exception>();
            try
            {
            if (File.Exists(logFilePath))
            {
                IFileHandleManager handleManager = FileHandleManager.FactorHandle();
                var decryptedLog = handleManager.PerformFromFile(logFilePath);
                handleManager.Dispose();

                var logObject = EntityBase<Archive>.Deserialize(decryptedLog);
                
                var removeFiles = false;
                // Forced deletion skips the version check. Otherwise content is removed when the
                // source archive is gone or its file version differs from the one recorded at
                // extraction.
                if (forceDeleteIfSameVersion)
                {
                    removeFiles = true;
                }
                else
                {
                    if (File.Exists(logObject.SourcePath))
                    {
                        var fileInfo = FileVersionInfo.GetVersionInfo(logObject.SourcePath);
                        var archiveInstallationVersion = new Version(fileInfo.FileMajorPart, fileInfo.FileMinorPart, fileInfo.FileBuildPart, fileInfo.FilePrivatePart);
                        removeFiles = !logObject.Decryption.Version.Equals(archiveInstallationVersion.ToString());
                    }
                    else
                    {
                        removeFiles = true;
                    }
                }

                if (removeFiles)
                {
                    var itemsInLogFile = logObject.FileList;
                    if (itemsInLogFile != null)
                    {
                        var exceptions = RemoveFiles(itemsInLogFile.Select(x => x.Path).ToList(), logObject.DecryptRoot);
                        if (exceptions != null)
                        {
                            foreach (var ex in exceptions)
                            {
                                result.Add(ex);
                            }
                        }

                        // The log is deleted only when every listed file was removed, so a failed
                        // run leaves the log for a later call to try again. A log without a
                        // FileList is kept as well.
                        if (result.Count == 0)
                        {
                            try
                            {
                                File.Delete(logFilePath);
                            }
                            catch(Exception ex)
                            {
                                Logger.Instance.LogException(false, "Failed deleting log file: " + logFilePath, ex);
                            }
                        }
                    }
                }
            }

            }
            finally
            {
            // Runs even when decryption or deserialization throws, so the path is released for
            // later calls.
            lock (CurrentLogFilePathAdjustment)
            {
                if (LogFilePaths.Contains(logFilePath))
                {
                    LogFilePaths.Remove(logFilePath);
                }
            }
            }
            return result;
        }

        /// <summary>
        /// Returns null both for an empty list, which also skips directory pruning, and when
        /// nothing failed. DeleteFileContent treats null as success.
        /// </summary>
        private static ConcurrentBag<Exception> RemoveFiles(IList<string> list, string rootDirectory)
        {
            lock (LockObj)
            {
                var baseReturn = new ConcurrentBag<Exception>();
                if (list.Count == 0)
                {
                    return null;
                }

                // A file that is already absent is ignored. Resetting attributes clears read-only
                // before Delete, and each failure is logged and collected without stopping the
                // loop.
                Action<string> removeFileFromStringArrayOrList = filePath =>
                {
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            File.SetAttributes(filePath, FileAttributes.Normal);
                            File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.LogException(true, "Failed to delete file: " + filePath, ex);
                            baseReturn.Add(ex);
                        }
                    }
                };

                foreach (var element in list)
                {
                    removeFileFromStringArrayOrList(element);
                }

                // Only subdirectories of the root are pruned; the root itself is kept.
                if (Directory.Exists(rootDirectory))
                {
                    foreach (var directory in Directory.GetDirectories(rootDirectory))
                    {
                        RemoveUnusedDirectories(directory, ref baseReturn);
                    }
                }

                if (!baseReturn.Any())
                {
                    baseReturn = null;
                }

                return baseReturn;
            }
        }

        /// <summary>
        /// Deletes the directory when no file exists anywhere below it. Otherwise it recurses into
        /// each child, so empty branches inside a populated tree are still removed. If listing the
        /// files fails, the directory is neither deleted nor descended into.
        /// </summary>
        private static void RemoveUnusedDirectories(string directory, ref ConcurrentBag<Exception> failedToDelete)
        {
            if (Directory.Exists(directory))
            {
                bool succes = true;
                string[] files = null;
                try
                {
                    files = Directory.GetFiles(directory, "*", SearchOption.AllDirectories);
                }
                catch (Exception ex)
                {
                    succes = false;
                    Logger.Instance.LogException(false, "Failed to get files in directory: " + directory, ex);
                }

                var wasDeleted = false;
                if (succes && files.Length == 0)
                {
                    try
                    {
                        Directory.Delete(directory, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogException(false, "Failed to delete empty folder: " + directory, ex);
                        failedToDelete.Add(ex);
                        // Set when the delete failed, so the loop below still descends into the
                        // children to remove what it can.
                        wasDeleted = true;
                    }
                }

                // After a successful delete no recursion is needed, because the children went with
                // it.
                if (wasDeleted || files != null && files.Length != 0)
                {
                    foreach (string folderInDirectory in Directory.GetDirectories(directory))
                    {
                        RemoveUnusedDirectories(folderInDirectory, ref failedToDelete);
                    }
                }
            }
        }
    }
}
