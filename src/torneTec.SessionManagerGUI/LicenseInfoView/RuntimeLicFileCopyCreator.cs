using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.AccessControl;
using System.Security.Principal;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Builds temporary copies of license files, so that reading or unpacking them never touches
    /// the user's original file.
    /// </summary>
    internal static class RuntimeLicFileCopyCreator
    {
        private const string TempDir = "TempForRenewAndAdd";
        private const string WorkingFile = "license.dsp";

        /// <summary>
        /// Create a temporary license folder structure and thereby create a copy of the 
        /// license file. Unpack license file if it is packed in a .zip or .piz file. 
        /// </summary>
        /// <param name="filePath">Path to input file, maybe .dsp, .zip or .piz file</param>
        /// <param name="workingCopy">copy of dsp file on success</param>
        /// <returns>success of operation(creating copy)</returns>
        internal static bool PrepareWorkingCopy(string filePath,
                                                out string workingCopy)
        {
            try
            {
                var file = new FileInfo(filePath);

                // create temp location: {Session Manager Temp folder}\TempForRenewAndAdd
                DirectoryInfo tempFolder = ApplicationState.Instance.DemandSessionManagerTempFolder();

                string pathTemp = Path.Combine(tempFolder.FullName, TempDir);

                DirectoryInfo tempDir = new DirectoryInfo(pathTemp);
                // Any earlier run's folder is wiped first. If that fails, the old content stays
                // and is reused.
                if (tempDir.Exists)
                {
                    // descend recursive remove all
                    try
                    {

                    OS.SystemService.AddModifyRightForEveryone(tempDir);
                    tempDir.Delete(true);
                    }
                    catch (Exception)
                    {
                        // don't worry if it didn't work - write should still work for the folder that already is there for us
                    }
                }
                tempDir.Create();

                OS.SystemService.AddModifyRightForEveryone(tempDir);
                // create random folder accessible only by the current user
                string randomName = Path.GetRandomFileName();
                // A new random folder per call keeps separate copies apart, and the ACL limits it
                // to the current user.
                DirectoryInfo randomDir;
                try
                {
                    randomDir = tempDir.CreateSubdirectory(randomName, CreateCurrentUserOnlySecurity());
                }
                catch (Exception exc) when (exc is PlatformNotSupportedException || exc is NotSupportedException || exc is NotImplementedException)
                {
                    // No access control on this file system (as SystemService.AddModifyRightForEveryone handles it).
                    randomDir = tempDir.CreateSubdirectory(randomName);
                }

                // copy licencse file to temp location
                FileInfo newFile = file.CopyTo(Path.Combine(randomDir.FullName, file.Name), true);

                // if zip unpack, else use dsp
                switch (newFile.Extension.ToLower())
                {
                    case ".zip": return PrepareZip(newFile, false, out workingCopy);

                    case ".piz": return PrepareZip(newFile, true, out workingCopy);

                    case ".dsp": return PrepareDspFile(newFile, out workingCopy);

                    default:
                        {
                            workingCopy = string.Empty;
                            return false;
                        }
                }
            }
            catch (Exception)
            {
                workingCopy = string.Empty;
                return false;
            }
            
        }

        private static DirectorySecurity CreateCurrentUserOnlySecurity()
        {
            var security = new DirectorySecurity();
            // Turns off inheritance and drops inherited rules, so only the rule added below
            // applies.
            security.SetAccessRuleProtection(true, false);
            security.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow));
            return security;
        }

        private static bool PrepareZip(FileInfo file, bool pizFile, out string workingCopy)
        {
            string zipFilePath;
            if (pizFile)
            {
                string renamed = Path.GetFileNameWithoutExtension(file.FullName) + ".zip";
                renamed = Path.Combine(file.Directory.FullName, renamed);
                // ZipFile accepts the .piz file once it is renamed to .zip; the rename happens
                // inside the temp copy only.
                file.MoveTo(renamed);
                zipFilePath = renamed;
            }
            else
            {
                zipFilePath = file.FullName;
            }

            // unzip file 
            try
            {
                using (var archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Read))
                {
                    // Extracting throws if an entry already exists, for example a second copy of
                    // license.dsp. The error is logged, and the file lookup below still decides
                    // the outcome.
                    archive.ExtractToDirectory(file.Directory.FullName);
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to unzip the keystoreitem.", e, true);
            }

            // Only a top-level license.dsp is accepted; exactly one must exist.
            var dspFiles = file.Directory.GetFiles(WorkingFile);
            if (dspFiles.Length == 1)
            {
                return PrepareDspFile(dspFiles[0], out workingCopy);
            }
            else
            {
                workingCopy = string.Empty;
                return false;
            }
        }

        private static bool PrepareDspFile(FileInfo file, out string workingCopy)
        {
            workingCopy = string.Empty;
            bool success = false;
            // The file is accepted only when it is named license.dsp (in any case) and parses
            // without error.
            if (Path.GetFileName(file.FullName).ToLower() == WorkingFile)
            {
                var accessor = new RuntimeLicenseFileAccessor();
                if (accessor.TryLoad(file.FullName))
                {
                    workingCopy = file.FullName;
                    return true;
                }
            }
            return success;
        }
    }
}
