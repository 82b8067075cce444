/*
 * Carries the HelpInstaller command-line options and turns them back into arguments. The
 * CommandLine library fills the properties from their Option attributes, whose long names come
 * from the Arguments constants and whose one-letter names are given here. All options are optional
 * at parse time, and the bool options are switches that take no value. FileTypeEnum and the Has*
 * properties have no attribute, so parsing never sets them. ToCommandLineArgumentsArray rebuilds a
 * flag list from the current values, and ToCommandLineArgumentsString joins that list into one
 * line.
 */
using CommandLine;

namespace torneTec.Common.Help.HelpInstaller
{
    /// <summary>
    /// Class to parse HelpInstaller options.
    /// </summary>
    public class HelpInstallerOptions
    {
        /// <summary>
        /// Activate quiet mode to hide console window.
        /// </summary>
        [Option('q', Arguments.Quiet, Required = false,
            HelpText = "Activate quiet mode to hide console window.")]
        public bool Quiet { get; set; }

        /// <summary>
        /// The installers actions {install|uninstall}.
        /// </summary>
        [Option('a', Arguments.ActionType, Required = false, HelpText = "The HelpInstaller actions: {install|repair|uninstall}")]
        public Arguments.Action Action { get; set; }

        /// <summary>
        /// The installers modes {sync|async}.
        /// </summary>
        [Option('m', Arguments.ModeType, Required = false, HelpText = "The HelpInstaller modes: {sync|async}")]
        public Arguments.Mode Mode { get; set; }

        /// <summary>
        /// Activate autostart parameter for HelpInstallerHandler.
        /// </summary>
        [Option('t', Arguments.Autostart, Required = false, HelpText = "The HelpInstallerHandler autostart mode.")]
        public bool Autostart { get; set; }

        /// <summary>
        /// Enable autostart.
        /// </summary>
        [Option('e', Arguments.EnableAutostart, Required = false, HelpText = "Enables the HelpInstallerHandler autostart.")]
        public bool EnableAutostart { get; set; }

        /// <summary>
        /// Disable autostart.
        /// </summary>
        [Option('d', Arguments.DisableAutostart, Required = false, HelpText = "Disables the HelpInstallerHandler autostart.")]
        public bool DisableAutostart { get; set; }

        /// <summary>
        /// The path to the helpset.
        /// </summary>
        [Option('h', Arguments.HelpSetPath, Required = false, HelpText = "The path to the helpset.")]
        public string HelpSetPath { get; set; }

        /// <summary>
        /// The path to the log file.
        /// </summary>
        [Option('l', Arguments.LogFile, Required = false, HelpText = "Enables logging and sets the path to the log file.")]
        public string LogFile { get; set; }

        /// <summary>
        /// Show Cobrili progress dialog.
        /// </summary>
        [Option('p', Arguments.CobriliProgressDialogShown, Required = false, HelpText = "Shows the Cobrili progress dialog.")]
        public bool CobriliProgressDialogShown { get; set; }

        /// <summary>
        /// The path to the Cobrili log file.
        /// </summary>
        [Option('c', Arguments.CobriliLogfile, Required = false, HelpText = "Enables Cobrili logging and sets the path to the log file.")]
        public string CobriliLogfile { get; set; }

        /// <summary>
        /// Overwrites helpsets on import explicitly.
        /// </summary>
        [Option('o', Arguments.OverwriteHelpSet, Required = false, HelpText = "Overwrites helpsets on import explicitly.")]
        public bool OverwriteHelpSet { get; set; }

        /// <summary>
        /// Default log directory.
        /// </summary>
        [Option('f', Arguments.EnableDefaultLogDir, Required = false, HelpText = "Enables the default log directory.")]
        public string EnableDefaultLogDir { get; set; }

        /// <summary>
        /// Disabled default log directory.
        /// </summary>
        [Option('r', Arguments.DisableDefaultLogDir, Required = false, HelpText = "Disables the default log directory.")]
        public bool DisableDefaultLogDir { get; set; }

        /// <summary>
        /// File type.
        /// </summary>
        [Option('y', Arguments.FileType, Required = false, HelpText = "Sets the file type.")]
        public string FileType { get; set; }

        /// <summary>
        /// File type as enum.
        /// </summary>
        public FileTypeEnum.FileTypes FileTypeEnum { get; set; }

        /// <summary>
        /// The release.
        /// </summary>
        [Option('s', Arguments.Release, Required = false, HelpText = "Sets the release.")]
        public string Release { get; set; }

        /// <summary>
        /// Determines whether help installer options has release.
        /// </summary>
        public bool HasRelease => !string.IsNullOrEmpty(this.Release);

        /// <summary>
        /// The language.
        /// </summary>
        [Option('g', Arguments.Language, Required = false, HelpText = "Sets the language.")]
        public string Language { get; set; }

        /// <summary>
        /// Determines whether help installer options has language.
        /// </summary>
        public bool HasLanguage => !string.IsNullOrEmpty(this.Language);

        /// <summary>
        /// The external identifier.
        /// </summary>
        [Option('i', Arguments.ExternalId, Required = false, HelpText = "Sets the external id.")]
        public string ExternalId { get; set; }

        /// <summary>
        /// Determines whether help installer options has external identifier.
        /// </summary>
        public bool HasExternalId => !string.IsNullOrEmpty(this.ExternalId);

        /// <summary>
        /// The timeout.
        /// </summary>
        [Option('u', Arguments.Timeout, Required = false, HelpText = "Sets the timeout in seconds.")]
        public string Timeout { get; set; }

        /// <summary>
        /// The job identifier.
        /// </summary>
        [Option('j', Arguments.JobId, Required = false, HelpText = "Sets the job id.")]
        public string JobId { get; set; }

        /// <summary>
        /// Converts to command line arguments array.
        /// </summary>
        public string[] ToCommandLineArgumentsArray()
        {
            try
            {
                // Builds a fixed array of 31 slots, one per flag and one per value, each value
                // slot right after its flag. An option that is unset, false or empty leaves its
                // slots as empty strings rather than shrinking the array. Action and Mode are
                // always emitted because an enum's ToString never returns an empty string; with
                // defaults they give "--action Install" and "--mode Unknown". For values with
                // several names, such as Mode.Sync (also NoSingleUsage and User), .NET does not
                // specify which name ToString returns. FileTypeEnum is not written out, only
                // FileType.
                return new[]
                {
                string.IsNullOrEmpty(this.Action.ToString()) ? string.Empty : Arguments.StartCharacter + Arguments.ActionType,
                    string.IsNullOrEmpty(this.Action.ToString()) ? string.Empty : this.Action.ToString(),
                string.IsNullOrEmpty(this.Mode.ToString()) ? string.Empty : Arguments.StartCharacter + Arguments.ModeType,
                string.IsNullOrEmpty(this.Mode.ToString()) ? string.Empty : this.Mode.ToString(),
                this.Autostart ? Arguments.StartCharacter + Arguments.Autostart : string.Empty,
                this.EnableAutostart ? Arguments.StartCharacter +Arguments.EnableAutostart : string.Empty,
                this.DisableAutostart ? Arguments.StartCharacter + Arguments.DisableAutostart : string.Empty,
                string.IsNullOrEmpty(this.HelpSetPath) ? string.Empty : Arguments.StartCharacter + Arguments.HelpSetPath,
                string.IsNullOrEmpty(this.HelpSetPath) ? string.Empty : this.HelpSetPath,
                string.IsNullOrEmpty(this.JobId) ? string.Empty : Arguments.StartCharacter + Arguments.JobId,
                string.IsNullOrEmpty(this.JobId) ? string.Empty : this.JobId,
                string.IsNullOrEmpty(this.LogFile) ? string.Empty : Arguments.StartCharacter + Arguments.LogFile,
                string.IsNullOrEmpty(this.LogFile) ? string.Empty : this.LogFile,
                this.CobriliProgressDialogShown ? Arguments.StartCharacter + Arguments.CobriliProgressDialogShown : string.Empty,
                string.IsNullOrEmpty(this.CobriliLogfile) ? string.Empty : Arguments.StartCharacter + Arguments.CobriliLogfile,
                string.IsNullOrEmpty(this.CobriliLogfile) ? string.Empty : this.CobriliLogfile,
                this.OverwriteHelpSet ? Arguments.StartCharacter + Arguments.OverwriteHelpSet : string.Empty,
                string.IsNullOrEmpty(this.EnableDefaultLogDir) ? string.Empty : Arguments.StartCharacter + Arguments.EnableDefaultLogDir,
                string.IsNullOrEmpty(this.EnableDefaultLogDir) ? string.Empty : this.EnableDefaultLogDir,
                this.DisableDefaultLogDir ? Arguments.StartCharacter + Arguments.DisableDefaultLogDir : string.Empty,
                string.IsNullOrEmpty(this.FileType) ? string.Empty : Arguments.StartCharacter + Arguments.FileType,
                string.IsNullOrEmpty(this.FileType) ? string.Empty : this.FileType,
                string.IsNullOrEmpty(this.Language) ? string.Empty : Arguments.StartCharacter + Arguments.Language,
                string.IsNullOrEmpty(this.Language) ? string.Empty : this.Language,
                string.IsNullOrEmpty(this.ExternalId) ? string.Empty : Arguments.StartCharacter + Arguments.ExternalId,
                string.IsNullOrEmpty(this.ExternalId) ?string.Empty : this.ExternalId,
                string.IsNullOrEmpty(this.Release) ? string.Empty : Arguments.StartCharacter + Arguments.Release,
                string.IsNullOrEmpty(this.Release) ? string.Empty : this.Release,
                string.IsNullOrEmpty(this.Timeout) ? string.Empty : Arguments.StartCharacter + Arguments.Timeout,
                string.IsNullOrEmpty(this.Timeout) ? string.Empty : this.Timeout,
                this.Quiet ? Arguments.StartCharacter + Arguments.Quiet : string.Empty
                };
            }
            catch
            {
                // Any exception yields null instead of an array; ToCommandLineArgumentsString
                // checks for this.
                return null;
            }
        }

        /// <summary>
        /// Converts to command line arguments string.
        /// </summary>
        public string ToCommandLineArgumentsString()
        {
            try
            {
                var cmdLine = string.Empty;

                var cmdArray = this.ToCommandLineArgumentsArray();

                // A null array from a failed build gives an empty string, not null.
                if (cmdArray == null)
                {
                    return cmdLine;
                }

                if (cmdArray.Length == 0)
                {
                    return cmdLine;
                }

                // Empty slots are skipped, so unset options leave no gaps, and every kept entry is
                // followed by one space, which leaves a trailing space. Example: Action Repair,
                // Mode Unknown and Quiet set, all else unset, gives "--action Repair --mode
                // Unknown --quiet ".
                foreach (var entry in cmdArray)
                {
                    if (string.IsNullOrEmpty(entry))
                    {
                        continue;
                    }
                    // Values are appended as they are, without ValueEncloseCharacter. A value
                    // containing a space, such as a path, is one array entry but reads as two
                    // words in this string.
                    cmdLine += entry + " ";
                }

                return cmdLine;
            }
            catch
            {
                // Unlike the empty string returned for a null array, an exception here returns
                // null, so callers meet both cases.
                return null;
            }
        }
    }
}
