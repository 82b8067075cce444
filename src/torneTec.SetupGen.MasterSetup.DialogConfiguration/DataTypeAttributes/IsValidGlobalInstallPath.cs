/*
 * Validates the global installation target directory as a DataAnnotations attribute on a field or
 * property. IsValid first refuses any change of the directory while the session state is not None,
 * unless the config-only command-line state is set. It then hands the path to CheckValid, which
 * runs its checks in a fixed order and stops at the first failure. On failure, CheckValid either
 * records a resource key in ErrorMessageResourceName and ErrorMessageResourceType or writes the
 * final text straight into ErrorMessage. IsValid then resolves any resource key into ErrorMessage
 * text itself. The constructor reads the release configuration from the MasterSetupSession
 * singleton, so the session must be loaded before this attribute is created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.Properties;
using torneTec.SetupGen.MasterSetup.Helper.FileSystem;
using torneTec.SetupGen.MasterSetup.Main.Session;

namespace torneTec.SetupGen.MasterSetup.DialogConfiguration.DataTypeAttributes
{
    /// <summary>
    /// AllowMultiple lets one member carry this attribute more than once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class IsValidGlobalInstallPath : DataTypeAttribute
    {
        /// <summary>
        /// Path segments that are rejected in the exclusive-session check; List.Contains matches
        /// them exactly and case-sensitively.
        /// </summary>
        private List<string> ListUnspportedWords;

        /// <summary>
        /// Runs when the attribute is instantiated, so InstallSession and its release config must
        /// already exist and UnSupportedTargetDirWords must be non-null or Split throws.
        /// </summary>
        public IsValidGlobalInstallPath() : base(DataType.Text)
        {
            string UnSupportedTargetDirWords = MasterSetupSession.Instance.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.UnSupportedTargetDirWords;
            ListUnspportedWords = UnSupportedTargetDirWords.Split(';').ToList();
        }

        public override bool IsValid(object value)
        {
            // Stays false on every exception path, so a thrown error always yields an invalid
            // result.
            bool blIsValid = false;
            // Cleared on each call so text from an earlier validation does not survive; the null
            // test further down also relies on it to see whether CheckValid already wrote a final
            // message.
            ErrorMessage = null;

            try
            {
                // A null value goes to the outer catch and produces the formatted "undefined
                // error" message instead of a resource lookup.
                if (value == null)
                {
                    throw new ArgumentException(Resources.IsValidPath_IsValid_No_valid_path_assigned);
                }

                // A value that is not a string makes this cast throw, and the outer catch reports
                // it.
                string stdPath = ((string)value);

                // If not in maintenance mode (or configonly) and if installation will be changed at all, path could not be changed
                if (!MsCmdLineStates.Configonly && MasterSetupSession.Instance.SessionState != InstallStateEnum.None)
                {
                    // Passes when the entered path equals either the stored x64 or the stored x86
                    // target, ignoring case; for example, stored "C:\Apps" accepts "c:\apps". The
                    // path is still checked by CheckValid afterwards.
                    if (!stdPath.Equals(MasterSetupSession.Instance.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64, StringComparison.OrdinalIgnoreCase) && !stdPath.Equals(MasterSetupSession.Instance.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86, StringComparison.OrdinalIgnoreCase))
                    {
                        // In maintenance mode, on should not be able to change the directory
                        ErrorMessage = Resources.IsValidPath_IsValid_Installation_path_cannot_be_changed_in_Maintenance_mode;
                        // Returns before CheckValid, so no resource key is set and this message
                        // stands on its own.
                        return false;
                    }
                }

                // CheckValid sets a resource key or a direct ErrorMessage on failure, and can
                // throw (for example InvalidDataException), which the outer catch turns into a
                // message.
                blIsValid = CheckValid(stdPath);

                // if check was NOT successfully AND we have no error information yet:
                if (ErrorMessage == null && !blIsValid)
                {
                    // if resource is available: use resource type
                    if (!string.IsNullOrEmpty(ErrorMessageResourceName))
                    {
                        try
                        {
                            // The key is always looked up in this assembly's Resources, whatever
                            // ErrorMessageResourceType says. Name and type are then cleared,
                            // because ValidationAttribute refuses to format a message when both
                            // ErrorMessage and a resource name are set.
                            ErrorMessage = Resources.ResourceManager.GetString(ErrorMessageResourceName);
                            ErrorMessageResourceName = null;
                            ErrorMessageResourceType = null;

                            if (string.IsNullOrEmpty(ErrorMessage))
                            {
                                // GetString returns null for a key it doesn't know, so an unknown
                                // key still leads to readable text.
                                ErrorMessage = "Invalid path";
                            }
                        }
                        catch (Exception)
                        {
                            ErrorMessage = "Invalid path";
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Resource fields are cleared here for the same reason, leaving ErrorMessage as
                // the only source; the text includes the path and the exception's message.
                ErrorMessageResourceName = null;
                ErrorMessageResourceType = null;
                ErrorMessage = string.Format(Resources.IsValidPath_IsValid_Undefined_error_validating_path___0_, (string)value, e.Message);
            }

            return blIsValid;
        }

        // Check if the given directory is ok
        private bool CheckValid(string path)
        {
            // check if Path is mounted drive in form of '\??\Volume{1e5b2b44-e88d-4a04-8abf-d41e630a5e09}\StartDirectory\'
            // if so: not allowed
            if (path.StartsWith(@"\??\Volume"))
            {
                // Volume-GUID style paths are rejected before any parsing, because the Uri and
                // drive checks below would not treat them as a normal drive.
                ErrorMessageResourceName = @"MountedDrivesNotAllowed";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            // Decides whether both drive checks are skipped; a UNC path such as
            // "\\server\share\dir" has no local drive to inspect.
            bool isUncPath;
            try
            {
                // "C:\Apps" parses as a file URI with IsUnc false; text that Uri cannot parse
                // throws and is treated as not UNC.
                Uri uri = new Uri(path);
                isUncPath = uri.IsUnc;
            }
            catch (Exception)
            {
                isUncPath = false;
            }


            // only check drive if Path is NOT Unc:
            if (!isUncPath)
            {
                // Problems can occur if download/installation will take place on mapped networkdrive
                // e.g. "Q:\SetupCenter19_0"

                try
                {
                    //get Root path
                    string rootPath = Path.GetPathRoot(path);
                    // A null root is turned into an exception so that it takes the same "root does
                    // not exist" route as other failures.
                    if (rootPath == null)
                    {
                        throw new ArgumentException();
                    }

                    // A relative path such as "Apps" has an empty root, which makes DriveInfo
                    // throw, so it ends in the catch below.
                    DriveInfo driveInfo = new DriveInfo(rootPath);

                    // Check if drive is ready
                    if (!driveInfo.IsReady)
                    {
                        // Reading DriveType or space on a drive that is not ready could fail, so
                        // readiness is checked first; an empty card reader, for example, stops
                        // here.
                        ErrorMessageResourceName = @"DriveNotReady";
                        ErrorMessageResourceType = typeof(Resources);
                        return false;
                    }


                    // Check if specified drive is usuable as install drive
                    // It is allowed to download and install on NTFS, VFAT and FAT32 drives
                    // Not allowed to donload or install on CDROM or network drives
                    if (driveInfo.DriveType == DriveType.CDRom)
                    {
                        // CDRom and Network get specific messages, tested before the general rule.
                        ErrorMessageResourceName = @"Installation_on_CDROM_not_allowed";
                        ErrorMessageResourceType = typeof(Resources);
                        return false;
                    }
                    else if (driveInfo.DriveType == DriveType.Network)
                    {
                        ErrorMessageResourceName = @"Installation_on_NETWORK_not_allowed";
                        ErrorMessageResourceType = typeof(Resources);
                        return false;
                    }
                    else if (driveInfo.DriveType != DriveType.Fixed)
                    {
                        // Every remaining non-Fixed type (Removable, Ram, Unknown,
                        // NoRootDirectory) falls into this generic local-drive message.
                        ErrorMessageResourceName = @"Installation_ONLY_on_LocalDrive_alowed";
                        ErrorMessageResourceType = typeof(Resources);
                        return false;
                    }
                }
                catch (Exception)
                {
                    // Any exception while getting the root or reading DriveInfo is reported as a
                    // missing root.
                    ErrorMessageResourceType = typeof(Resources);
                    ErrorMessageResourceName = @"The_specified_root_does_not_exist";
                    return false;
                }

            } // if (!isUncPath)



            // Path has to be valid
            var blInvalidChars = Path.GetInvalidFileNameChars().Any(curChr => path.IndexOf(curChr) > 0 && curChr != '\\' && curChr != ':' && curChr != Path.DirectorySeparatorChar);

            // IndexOf greater than zero ignores an invalid character at position 0, and the
            // backslash, colon and this system's separator are excluded because a full path needs them.
            if (blInvalidChars)
            {
                // For example, "C:\My|App" has '|' at index 5, which is greater than zero, so it
                // is rejected.
                ErrorMessageResourceType = typeof(Resources);
                ErrorMessageResourceName = @"The_path_contains_invalid_characters";
                return false;
            }

            string pathRooted;

            // GetFullPath throws an ArgumentException if Path is an empty string
            // Exception.Message property contains the following message: The given path's format is not supported
            // GetFullPath throws an ArgumentException if Path contains a colon not at position 1
            // GetFullPath throws SecurityException if user doesn't have appropriate permissions
            // GetFullPath throws NotSupportedException if Path contains a colon not at position 1
            // GetFullPath throws PathTooLongException if path length is too long (> 32767)
            try
            {
                // Normalizes the path, for example "C:\Apps\..\Tools" becomes "C:\Tools"; the
                // result is compared with the input further down.
                pathRooted = Path.GetFullPath(path);
            }
            catch (ArgumentException)
            {
                // Every ArgumentException maps to this single message, whatever its cause.
                ErrorMessageResourceType = typeof(Resources);
                ErrorMessageResourceName = @"The_path_is_a_zero_length_string";
                return false;
            }
            catch (SecurityException)
            {
                ErrorMessageResourceType = typeof(Resources);
                ErrorMessageResourceName = @"You_does_not_have_the_required_permissions_to_access_the_path";
                return false;
            }
            catch (NotSupportedException)
            {
                ErrorMessageResourceType = typeof(Resources);
                ErrorMessageResourceName = @"The_path_contains_a_colon_that_is_not_part_of_a_volume_identifier";
                return false;
            }
            catch (PathTooLongException)
            {
                ErrorMessageResourceType = typeof(Resources);
                ErrorMessageResourceName = @"The_specified_path_exceed_the_system_defined_maximum_length";
                return false;
            }


            // only check drive if Path is NOT Unc:
            if (!isUncPath)
            {
                // Check Directory
                try
                {
                    // test if rootPath are included in given path AFTER rooting
                    var directoryInfo = new DirectoryInfo(Path.GetPathRoot(path));
                    // Checks that the root of the path as entered exists as a directory; any
                    // exception is treated the same way.
                    if (!directoryInfo.Exists)
                    {
                        ErrorMessageResourceType = typeof(Resources);
                        ErrorMessageResourceName = @"The_specified_root_does_not_exist";
                        return false;
                    }
                }
                catch (Exception)
                {
                    ErrorMessageResourceType = typeof(Resources);
                    ErrorMessageResourceName = @"The_specified_root_does_not_exist";
                    return false;
                }

            } // if (!isUncPath) Check Directory

            // Requires the input to already be in its full, normalized form, with only case
            // allowed to differ. "C:\Apps\..\Tools" and "C:/Apps" both normalize to different text
            // and are rejected.
            if (!pathRooted.Equals(path, StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceType = typeof(Resources);
                ErrorMessageResourceName = @"The_global_installation_path_has_to_be_a_valid_windows_path";
                return false;

            }

            // Everything inside this block (regex, unsupported words, length limits) applies only
            // when the session is exclusive.
            if (MasterSetupSession.Instance.IsExclusive)             // for mixed only the x86 path has to be checking, CheckValid will be called twice
            {
                if (MasterSetupSession.Instance.InstallSession == null)
                {
                    // This exception leaves CheckValid and is reported through IsValid's outer
                    // catch as an undefined error.
                    throw new InvalidDataException(Resources.IsValidPath_IsValid_DVDInfo_xml_not_found_);
                }

                int maxAllowedLength;
                try
                {
                    // A match that takes longer than 100 ms throws RegexMatchTimeoutException,
                    // which is reported as invalid characters.
                    var matchTimeout = TimeSpan.FromMilliseconds(100);
                    // Requires a drive letter (none on a system rooted at '/') followed by segments
                    // that each start and end with a letter, digit, or one of _ ~ - ( ); spaces and
                    // dots only inside a segment. E.g. "C:\My App" passes, "C:\App." fails.
                    const string regScrBaseDir = @"^([a-zA-Z]:|(?=/))([\\/]([a-zA-Z0-9_~\-\(\)]|[a-zA-Z0-9_~\-\(\)][a-zA-Z0-9_ .~\-\(\)]*[a-zA-Z0-9_~\-\(\)])*)+$";
                    var regScrBaseDirectory = new Regex(regScrBaseDir, RegexOptions.Compiled, matchTimeout);
                    if (!regScrBaseDirectory.IsMatch(path))
                    {
                        ErrorMessageResourceName = @"The_path_contains_invalid_characters";
                        ErrorMessageResourceType = typeof(Resources);
                        return false;
                    }
                }
                catch (RegexMatchTimeoutException)
                {
                    ErrorMessageResourceName = @"The_path_contains_invalid_characters";
                    return false;
                }
                catch (Exception exp)
                {
                    // The exception text becomes the resource key; IsValid looks it up and falls
                    // back to "Invalid path" when no resource has that name.
                    ErrorMessageResourceName = exp.Message;
                    return false;
                }

                // Check for Unsupported Words from DvdInfo.cfg - Config File
                if (path.Split('\\', Path.DirectorySeparatorChar).ToList().Any(strPathpart =>
                {
                    // Each segment is compared exactly, so if the list holds "Temp", "C:\Temp\App"
                    // is rejected but "C:\temp\App" passes; the drive segment "C:" is compared
                    // too.
                    return ListUnspportedWords.Contains(strPathpart);
                }))
                {
                    ErrorMessageResourceType = typeof(Resources);
                    ErrorMessageResourceName = @"The_path_contains_invalid_words";
                    return false;
                }

                // Save Max Path length Test
                int.TryParse(MasterSetupSession.Instance.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MaxPathLength, out maxAllowedLength);

                // If MaxPathLength is not a number, TryParse leaves maxAllowedLength at 0, so any
                // non-empty path fails here. With "100", a 101-character path fails.
                if (path.Length > maxAllowedLength)
                {
                    // The message is built from the raw config string and set directly; resource
                    // fields are cleared so IsValid keeps this text.
                    string strErrorString = string.Format(Resources.IsValidGlobalInstallPath_CheckValid_Path_too_long, MasterSetupSession.Instance.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MaxPathLength);
                    ErrorMessageResourceName = null;
                    ErrorMessageResourceType = null;
                    ErrorMessage = strErrorString;
                    return false;
                }


                // This prefix match is case-sensitive, unlike the system-folder checks below.
                if (path.StartsWith(DsTargetSystemInformations.Instance.ProgramFilesFolderPath64 + "\\"))
                {
                    // we also need space for "(x86)" +1 for the separator
                    if (path.Length > maxAllowedLength - (5 + 1))
                    {
                        string strErrorString2 = string.Format(Resources.IsValidGlobalInstallPath_CheckValid_Pathx86_too_long, MasterSetupSession.Instance.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.MaxPathLength);
                        ErrorMessageResourceName = null;
                        ErrorMessageResourceType = null;
                        ErrorMessage = strErrorString2;
                        return false;
                    }
                }




            } // if (MasterSetupSession.Instance.IsExclusive)


            // Maybe the InstallationPath contains some systemdirectories -> INVALID!!
            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.System), StringComparison.OrdinalIgnoreCase))
            {
                // Each folder check rejects the folder itself or anything below it, ignoring case;
                // adding "\\" to the prefix keeps "C:\Windows2" from matching "C:\Windows".
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.SystemX86) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.CDBurning) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.CDBurning), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Startup), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.Windows) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Windows), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            // Uses the parent of the user profile, for example the folder holding every profile,
            // so the whole profiles tree is blocked, not only the current user's.
            if (path.StartsWith((Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)).FullName + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)).FullName, StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.History) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.History), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.Fonts) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            if (path.StartsWith((Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\"), StringComparison.OrdinalIgnoreCase) || path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringComparison.OrdinalIgnoreCase))
            {
                ErrorMessageResourceName = @"Invalid_destination_folder_for_installation";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }



            // The path is rejected when PathFileName.HasFileWithThisName returns true.
            if (PathFileName.HasFileWithThisName(path))
            {
                ErrorMessageResourceName = @"A_file_with_this_name_exists_";
                ErrorMessageResourceType = typeof(Resources);
                return false;
            }

            // Reached only after every check has passed; ErrorMessage stays null and IsValid
            // returns true.
            return true;

        }


    }
}
