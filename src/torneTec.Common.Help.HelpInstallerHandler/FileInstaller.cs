/*
 * Installs or removes a single help-set file under a media folder, sorted by release and language.
 * Initialize must run first: it takes the release code from a year-letter pattern in the
 * configured help-set path and the language from a "jpn" segment anywhere in that path, and stores
 * both in fields. Execute then reads the configured action and either copies the file into
 * MediaFolder\release\language\filename or deletes it from there. It reports the outcome to the
 * logger and the console. Failures inside the resolve, copy and delete steps are caught, logged
 * and turned into false.
 */
namespace torneTec.Common.Help.HelpInstallerHandler
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;

    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
    using torneTec.Common.Help.HelpInstaller;
    using torneTec.Common.Help.HelpInstallerHandler.Interfaces;

    using static torneTec.Common.Help.HelpInstallerHandler.Helper.Enums;

    using Action = torneTec.Common.Help.HelpInstaller.Arguments.Action;

    /// <summary>
    /// The help-set path and action are read from the configurator on every use; only the release
    /// and language are kept between Initialize and Execute.
    /// </summary>
    public class FileInstaller : IFileInstaller
    {
        #region Fields

        private readonly ILogger logger;
        private readonly JaldeviaCobriliPathBuilder jaldeviaCobriliPathBuilder;
        private readonly IHelpInstallerConfigurator helpInstallerConfigurator;

        /// <summary>
        /// Used when the path has no recognizable release code or resolving it throws.
        /// </summary>
        private const string DefaultRelease = "RLS2017-B";
        /// <summary>
        /// Compared against the lower-cased help-set path, so "JPN" or "Jpn" also selects Japanese,
        /// and it can match in any part of the path, the file name included.
        /// </summary>
        private const string JapaneseFolderNameSegment = "jpn";

        /// <summary>
        /// Set by Initialize and read when CopyFile and DeleteFile build the destination path;
        /// before Initialize, release is null and language is English, the enum's first value.
        /// </summary>
        private Language language;
        private string release;

        #endregion Fields

        #region Constructors

        public FileInstaller(ILogger logger, IHelpInstallerConfigurator helpInstallerConfigurator, JaldeviaCobriliPathBuilder jaldeviaCobriliPathBuilder)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.helpInstallerConfigurator = helpInstallerConfigurator ?? throw new ArgumentNullException(nameof(helpInstallerConfigurator));
            this.jaldeviaCobriliPathBuilder = jaldeviaCobriliPathBuilder ?? throw new ArgumentNullException(nameof(jaldeviaCobriliPathBuilder));
        }

        #endregion Constructors

        #region Methods

        public bool Initialize()
        {
            // Short-circuits: if ResolveRelease returns false, ResolveLanguage is skipped and
            // language keeps its prior value, English on a fresh instance. Returns false only when
            // one of the steps caught an exception.
            return this.ResolveRelease() && this.ResolveLanguage();
        }

        private bool ResolveRelease()
        {
            // Set first so release is never left null, even if reading the options throws before a
            // match is tried.
            this.release = DefaultRelease;

            try
            {
                // Finds the first "20", two digits, a hyphen and one upper-case letter; for
                // "D:\Help\2019-A\jpn\guide.chm" the match is "2019-A" and release becomes
                // "RLS2019-A". A lower-case letter, as in "2019-a", does not match.
                var regEx = new Regex(@"20\d{2}-[A-Z]{1}"); // e.g. "2017-B" or "2017-A"
                // Regex.Match throws on a null path, which the catch turns into the default
                // release and a false result.
                var match = regEx.Match(this.helpInstallerConfigurator.HelpInstallerOptions.HelpSetPath);
                if (match.Success)
                {
                    this.release = ("RLS" + match.Value);
                    this.logger.Log("Recognized release name in file path.", MessageType.Debug);
                }
                else
                {
                    this.logger.Log("Unable to recognize release name in file path. Using default.", MessageType.Warning);
                    this.release = DefaultRelease;
                }

                this.logger.Log("Release name is: " + this.release, MessageType.Debug);
                return true;
            }
            catch (Exception ex)
            {
                this.logger.Log($"Error while trying to resolve release: {ex}", MessageType.Warning);
                this.release = DefaultRelease;
                this.logger.Log("Using default release: RLS2017-B", MessageType.Debug);
            }

            // Reached only from the catch: the default release is in place, but false tells
            // Initialize that resolving failed.
            return false;
        }

        private bool ResolveLanguage()
        {
            try
            {
                this.language = Language.English;

                // A null help-set path throws at ToLower and lands in the catch, leaving English
                // and returning false.
                if (this.helpInstallerConfigurator.HelpInstallerOptions.HelpSetPath.ToLower().Contains(JapaneseFolderNameSegment))
                {
                    this.logger.Log("Recognized name for japanese folder segment in filepath.", MessageType.Debug);
                    this.language = Language.Japanese;
                }

                this.logger.Log($"Language is: {this.language}", MessageType.Debug);
                return true;
            }
            catch (Exception ex)
            {
                this.logger.Log($"Error while trying to resolve language: {ex}.", MessageType.Warning);
                this.language = Language.English;
                this.logger.Log("Using english as default language", MessageType.Debug);
            }

            return false;
        }

        /// <summary>
        /// Needs a successful Initialize first; otherwise release is null, Path.Combine throws
        /// inside the copy or delete, and the result is false.
        /// </summary>
        public bool Execute()
        {
            this.logger.Log("Action: " + this.helpInstallerConfigurator.HelpInstallerOptions.Action, MessageType.Debug);

            bool result;

            switch (this.helpInstallerConfigurator.HelpInstallerOptions.Action)
            {
                case Action.Copy:
                    result = this.CopyFile();
                    break;

                // Restore performs the same copy as Copy: the file at the configured path goes
                // into the media folder.
                case Action.Restore:
                    result = this.CopyFile();
                    break;

                case Action.Delete:
                    result = this.DeleteFile();
                    break;

                // Any other action reports failure without touching the file system.
                default:
                    result = false;
                    this.logger.Log($"Unable to determine file action.", MessageType.Warning);
                    break;
            }

            if (result)
            {
                var successmsg = "Execution success on: " + this.helpInstallerConfigurator.HelpInstallerOptions.ToCommandLineArgumentsString();
                this.logger.Log(successmsg, MessageType.Debug);
                // The console line names the action and only the file name, e.g. "Success: Copy
                // guide.chm".
                Console.WriteLine($"Success: {this.helpInstallerConfigurator.HelpInstallerOptions.Action} {Path.GetFileName(this.helpInstallerConfigurator.HelpInstallerOptions.HelpSetPath)}");
            }
            else
            {
                var failmsg = "Execution failed on: " + this.helpInstallerConfigurator.HelpInstallerOptions.ToCommandLineArgumentsString();
                this.logger.Log(failmsg, MessageType.Error);
                Console.WriteLine($"Failed: {this.helpInstallerConfigurator.HelpInstallerOptions.Action} {Path.GetFileName(this.helpInstallerConfigurator.HelpInstallerOptions.HelpSetPath)}");
            }

            return result;
        }

        /// <summary>
        /// Copies the configured file into MediaFolder\release\language-folder\filename, creating
        /// missing directories; success means a file exists at the destination afterwards.
        /// overwrite only matters when a file is already there.
        /// </summary>
        private bool CopyFile(bool overwrite = true)
        {
            try
            {
                string sourcefile = this.helpInstallerConfigurator.HelpInstallerOptions.HelpSetPath;
                var filename = Path.GetFileName(sourcefile);
                // A path ending in a directory separator has no file name to name the destination
                // after.
                if (string.IsNullOrWhiteSpace(filename))
                {
                    this.logger.Log("Unable to build destination file path.", MessageType.Warning);
                    return false;
                }

                // Example: MediaFolder "M:\Media", release "RLS2019-A", Japanese and file
                // "guide.chm" give "M:\Media\RLS2019-A\ja\guide.chm".
                var destinationFile = Path.Combine(this.jaldeviaCobriliPathBuilder.MediaFolder, this.release, this.GetLanguageFolderName(), filename);
                var destinationFilePath = Path.GetDirectoryName(destinationFile);

                if (string.IsNullOrEmpty(destinationFilePath))
                {
                    this.logger.Log("Unable to resolve destination file path.", MessageType.Warning);
                    return false;
                }

                if (!Directory.Exists(destinationFilePath))
                {
                    this.logger.Log("Destination file path does not exist.", MessageType.Debug);
                    // CreateDirectory also creates every missing parent, so the release and
                    // language levels appear in one call.
                    Directory.CreateDirectory(destinationFilePath);
                    this.logger.Log("Destination file path created: " + destinationFilePath, MessageType.Debug);
                }

                // Copy file to destinations
                if (File.Exists(destinationFile))
                {
                    this.logger.Log("File exists at: " + destinationFile, MessageType.Debug);
                    // With overwrite false, File.Copy throws IOException for an existing file and
                    // the catch returns false.
                    File.Copy(sourcefile, destinationFile, overwrite);
                    this.logger.Log("Copied and overwrote file.", MessageType.Debug);
                }
                else
                {
                    this.logger.Log("File does not exist at: " + destinationFile, MessageType.Debug);
                    File.Copy(sourcefile, destinationFile);
                    this.logger.Log("Copied file.", MessageType.Debug);
                }

                // Checks existence, not content, so any file present at the destination counts as
                // success.
                return File.Exists(destinationFile);
            }
            catch (Exception ex)
            {
                this.logger.Log($"Unable to copy file: {ex}", MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// Targets the same destination CopyFile would write; success means no file is there
        /// afterwards, so a file that was already absent also counts as success.
        /// </summary>
        private bool DeleteFile()
        {
            try
            {
                var sourcefile = this.helpInstallerConfigurator.HelpInstallerOptions.HelpSetPath;
                string filename = Path.GetFileName(sourcefile);
                if (string.IsNullOrWhiteSpace(filename))
                {
                    this.logger.Log("Unable to build destination file path.", MessageType.Warning);
                    // With no file name in the path, the method reports success without deleting
                    // anything.
                    return true;
                }

                var destinationFile = Path.Combine(this.jaldeviaCobriliPathBuilder.MediaFolder, this.release, this.GetLanguageFolderName(), filename);

                if (File.Exists(destinationFile))
                {
                    this.logger.Log("File does exist at: " + destinationFile, MessageType.Debug);
                    // A read-only or locked file makes File.Delete throw, and the catch returns
                    // false.
                    File.Delete(destinationFile);
                    if (!File.Exists(destinationFile))
                    {
                        this.logger.Log("File deleted.", MessageType.Debug);
                    }
                    else
                    {
                        this.logger.Log("File was not deleted!", MessageType.Warning);
                    }
                }
                else
                {
                    this.logger.Log("Unable to delete. File does not exist at: " + destinationFile, MessageType.Warning);
                }

                return !File.Exists(destinationFile);
            }
            catch (Exception ex)
            {
                this.logger.Log($"Unable to delete file: {ex}", MessageType.Error);
            }

            return false;
        }

        /// <summary>
        /// Maps the resolved language to the destination's folder name: English to "en", Japanese
        /// to "ja"; any other value falls back to "en".
        /// </summary>
        private string GetLanguageFolderName()
        {
            switch (this.language)
            {
                case Language.English:
                    return "en";

                case Language.Japanese:
                    return "ja";
            }

            return "en";
        }

        #endregion Methods
    }
}
