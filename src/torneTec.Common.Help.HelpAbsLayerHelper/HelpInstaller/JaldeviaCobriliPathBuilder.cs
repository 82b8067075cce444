/*
 * Works out, once in the constructor, where the Jaldevia/Cobrili help storage and the installed
 * help application live. Three steps run in order: folders and master helpset files are derived
 * from the public profile folder. Next, the help installation directory is read from the command
 * registered under the protocol key in the registry, and the database update file path is derived
 * from that directory. Each step catches and logs its own exceptions, so any path that could not
 * be resolved stays null. The logger may be null, since every log call is null-conditional.
 */
using System;

using System.IO;
using System.Linq;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Microsoft.Win32;

namespace torneTec.Common.Help.HelpInstaller
{
    /// <summary>
    /// Class to build Jaldevia and Cobrili paths
    /// </summary>
    public class JaldeviaCobriliPathBuilder
    {
        /// <summary>
        /// Path to media folder
        /// </summary>
        public string MediaFolder
        {
            // Set only by BuildPaths; null if the public profile folder could not be resolved.
            get;
            private set;
        }

        /// <summary>
        /// Path to master helpset index file
        /// </summary>
        public string MasterHelpsetIndexFile
        {
            get;
            private set;
        }

        /// <summary>
        /// Path to installed master helpset version file
        /// </summary>
        public string InstalledMasterHelpsetVersionFile
        {
            // Set only when the resources folder exists and holds a *.version file; null
            // otherwise.
            get;
            private set;
        }

        /// <summary>
        /// Installation directory of torneTecHelp
        /// </summary>
        public string InstallationDirectoryTornetecHelp
        {
            // Set only when the registry command yields an existing directory.
            get;
            private set;
        }

        /// <summary>
        /// Path to database update file
        /// </summary>
        public string PathToDatabaseUpdateFile
        {
            get;
            private set;
        }

        /// <summary>
        /// Path to logs folder
        /// </summary>
        public string LogsFolder
        {
            // Unlike the other paths, this one has a public setter, so callers can replace the
            // value BuildPaths computed.
            get;
            set;
        }

        /// <summary>
        /// Path resources folder
        /// </summary>
        /// <value>
        /// The resources folder.
        /// </value>
        private string ResourcesFolder
        {
            get;
            set;
        }

        private const string FolderNameJaldevia = "Jaldevia";
        private const string FolderNameCobrili = "Cobrili";
        private const string FolderNameHelpSetStorage = "HelpSetStorage";
        private const string FolderNameMediaFolder = "dSPACEPDF";
        private const string FolderNameMasterHelpsetName = "torneTecHelp";
        private const string FolderNameMasterApp = "MasterApp";
        private const string FolderNameResources = "resources";
        private const string FolderNameLogs = "logs";

        private const string FileNameIndexHtml = "index.html";
        /// <summary>
        /// Registry.GetValue takes the full key path including the hive name. The empty value name
        /// passed below reads the key's default value, and a missing key or value gives null.
        /// </summary>
        private const string RegistryKeyPathTornetecHelpProtocol = @"HKEY_CLASSES_ROOT\dspacehelp\Shell\open\command";
        private const string DatabaseUpdateFilename = "CobriliDatabaseUpdate.xml";

        private readonly ILogger logger;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="logger"></param>
        public JaldeviaCobriliPathBuilder(ILogger logger)
        {
            // Order matters: BuildPathToDatabaseUpdateFile reads
            // InstallationDirectoryTornetecHelp, which only the previous call sets.
            this.logger = logger;
            BuildPaths();
            ReadInstallationDirectoryTornetecHelp();
            BuildPathToDatabaseUpdateFile();
        }

        /// <summary>
        /// Builds paths
        /// </summary>
        private void BuildPaths()
        {
            try
            {
                // Paths are rooted at the parent of the common desktop folder, i.e. the public
                // user profile folder. If any step fails, the properties stay null.
                // Mono on Linux has no common desktop folder; there the user's desktop folder stands in.
                var commonDesktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                // If both folder lookups return empty strings, DirectoryInfo throws and the catch
                // below logs it, leaving every path null.
                var parentOfUserDesktopFolder = new DirectoryInfo(commonDesktopFolder.Length > 0 ? commonDesktopFolder : Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)).Parent;

                if (parentOfUserDesktopFolder == null)
                {
                    this.logger?.Log("Unable to resolve path to users desktop folder.", MessageType.Error);
                    return;
                }

                if (string.IsNullOrEmpty(parentOfUserDesktopFolder.FullName))
                {
                    this.logger?.Log("Unable to resolve path to users public folder.", MessageType.Error);
                    return;
                }

                // Example: a common desktop of C:\Users\Public\Desktop gives the parent
                // C:\Users\Public, so every path built below starts with
                // C:\Users\Public\Jaldevia\Cobrili\HelpSetStorage.
                this.MediaFolder = Path.Combine(parentOfUserDesktopFolder.FullName, FolderNameJaldevia,
                     FolderNameCobrili, FolderNameHelpSetStorage, FolderNameMediaFolder);

                if (string.IsNullOrEmpty(this.MediaFolder))
                {
                    this.logger?.Log("Unable to find media folder at: " + this.MediaFolder + ".", MessageType.Error);
                }

                this.MasterHelpsetIndexFile = Path.Combine(parentOfUserDesktopFolder.FullName, FolderNameJaldevia,
                    FolderNameCobrili, FolderNameHelpSetStorage, FolderNameMasterHelpsetName, FolderNameMasterApp, FileNameIndexHtml);

                if (string.IsNullOrEmpty(this.MasterHelpsetIndexFile))
                {
                    this.logger?.Log("Unable to find master helpset file at: " + this.MasterHelpsetIndexFile + ".", MessageType.Error);
                }

                this.ResourcesFolder = Path.Combine(parentOfUserDesktopFolder.FullName, FolderNameJaldevia,
                    FolderNameCobrili, FolderNameHelpSetStorage, FolderNameMasterHelpsetName, FolderNameResources);

                this.LogsFolder = Path.Combine(parentOfUserDesktopFolder.FullName, FolderNameJaldevia,
                    FolderNameCobrili, FolderNameHelpSetStorage, FolderNameMasterHelpsetName, FolderNameLogs);

                // The version file is searched only when the resources folder exists. If several
                // *.version files are present, the first one the directory listing returns is
                // used, and .NET does not guarantee that order.
                if (Directory.Exists(this.ResourcesFolder))
                {
                    var files = new DirectoryInfo(this.ResourcesFolder).GetFiles("*.version").ToList();
                    var versionFile = files.FirstOrDefault();
                    if (versionFile == null)
                    {
                        this.logger?.Log("Unable to find master helpset version file at: " + this.ResourcesFolder + ".",
                            MessageType.Warning);
                    }
                    else
                    {
                        this.InstalledMasterHelpsetVersionFile = Path.GetFullPath(versionFile.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Properties set before the failure keep their values; the rest stay null.
                this.logger?.Log($"Error while trying to build paths: {ex}.", MessageType.Error);
            }
        }

        /// <summary>
        /// Reads installation directory of torneTecHelp.
        /// </summary>
        private void ReadInstallationDirectoryTornetecHelp()
        {
            try
            {
                object registryEntry = Registry.GetValue(RegistryKeyPathTornetecHelpProtocol, string.Empty, null);
                var registry = registryEntry?.ToString();

                if (string.IsNullOrEmpty(registry))
                {
                    this.logger?.Log("Unable to read torneTecHelp protocol (" + RegistryKeyPathTornetecHelpProtocol + ") from registry.", MessageType.Warning);
                    return;
                }

                // A quoted command string yields the executable path between its first pair of quotes.
                // An unquoted value is treated as a plain path.
                var executablePath = registry.StartsWith("\"") ? registry.Split('"')[1] : registry;
                // Example: a command of "C:\Help\App.exe" "%1" splits on quotes into "",
                // C:\Help\App.exe, a space, %1 and "". Element 1 is the executable, so the
                // directory is C:\Help.
                var directory = Path.GetDirectoryName(executablePath);

                // GetDirectoryName returns null for a root path, and Directory.Exists gives false
                // for null, so that case is also logged and left unset.
                if (!Directory.Exists(directory))
                {
                    this.logger?.Log("Unable to find torneTecHelp installation directory at " + directory, MessageType.Warning);
                    return;
                }

                this.InstallationDirectoryTornetecHelp = directory;
            }
            catch (Exception ex)
            {
                this.logger?.Log($"Unable to read directory: {ex}.", MessageType.Warning);
            }
        }

        /// <summary>
        /// Builds the path to database update file.
        /// </summary>
        private void BuildPathToDatabaseUpdateFile()
        {
            try
            {
                string finalDatabaseUpdateFilePath = null;

                // Without an installation directory the path stays null; the file's existence is
                // not checked either way.
                if (this.InstallationDirectoryTornetecHelp != null)
                {
                    finalDatabaseUpdateFilePath = Path.Combine(this.InstallationDirectoryTornetecHelp, DatabaseUpdateFilename);
                }

                this.PathToDatabaseUpdateFile = finalDatabaseUpdateFilePath;
            }
            catch (Exception ex)
            {
                this.logger?.Log("Unable to build path to database update file: " + ex, MessageType.Warning);
            }
        }
    }
}
