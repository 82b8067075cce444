namespace torneTec.Common.Help.HelpInstaller
{
    /// <summary>
    /// Class containing arguments definitions
    /// </summary>
    public class Arguments
    {
        /// <summary>
        /// Enum defining the sub-parameters for --action
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// Action to install
            /// </summary>
            Install,
            /// <summary>
            /// Action to repair
            /// </summary>
            Repair,
            /// <summary>
            /// Action to uninstall
            /// </summary>
            Uninstall,
            /// <summary>
            /// Action to final delete
            /// </summary>
            FinalDelete,
            Add,
            Copy,
            Delete,
            Restore,
            Validate,
            uninstall = Uninstall
        }

        /// <summary>
        /// Enum defining the sub-parameters for --mode
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Mode unknown
            /// </summary>
            Unknown,
            /// <summary>
            /// Mode sync
            /// </summary>
            Sync,
            /// <summary>
            /// Mode async
            /// </summary>
            Async,
            SingleUsage = Async,
            NoSingleUsage = Sync,
            User = Sync
        }

        /// <summary>
        /// Definition of the minimum arguments count in the commandline.
        /// </summary>
        public const int MinCountArguments = 1;

        /// <summary>
        /// Definition of the maximum arguments count in the commandline.
        /// </summary>
        public const int MaxCountArguments = 6;

        /// <summary>
        /// Definition of the required start character.
        /// </summary>
        public const string StartCharacter = "--";

        /// <summary>
        /// Definition of the argument value delimiter.
        /// </summary>
        public const string ArgumentValueDelimiter = " ";

        /// <summary>
        /// Definition of the required value enclose character.
        /// </summary>
        public const string ValueEncloseCharacter = "\"";

        /// <summary>
        /// The parameter "action" to specify the mode.
        /// </summary>
        public const string ActionType = "action";

        /// <summary>
        /// The correct argument to install the help desk.
        /// </summary>
        public const string SubActionInstall = "install";

        /// <summary>
        /// The correct argument to uninstall the help desk.
        /// </summary>
        public const string SubActionUninstall = "uninstall";

        /// <summary>
        /// The correct argument to repair the help desk.
        /// </summary>
        public const string SubActionRepair = "repair";

        /// <summary>
        /// The correct argument for to final deletion of the help desk.
        /// </summary>
        /// <remarks>
        /// This argument is only visible for backwards compatibility.
        /// </remarks>
        public const string SubActionFinalDelete = "finaldelete";

        /// <summary>
        /// The parameter "mode" to specify the mode.
        /// </summary>
        public const string ModeType = "mode";

        /// <summary>
        /// The correct argument in unknown mode
        /// </summary>
        public const string SubModeUnknown = "unknown";

        /// <summary>
        /// The argument to sync mode.
        /// </summary>
        public const string SubModeSync = "sync";

        /// <summary>
        /// The argument to async mode.
        /// </summary>
        public const string SubModeAsync = "async";

        /// <summary>
        /// The argument for enabling the autostart
        /// </summary>
        public const string EnableAutostart = "enableautostart";

        /// <summary>
        /// The argument for disabling the autostart
        /// </summary>
        public const string DisableAutostart = "disableautostart";

        /// <summary>
        /// The argument for autostart
        /// </summary>
        public const string Autostart = "autostart";

        /// <summary>
        /// The argument for helpset path
        /// </summary>
        public const string HelpSetPath = "helpsetpath";

        /// <summary>
        /// The argument for explicit overwrite
        /// </summary>
        public const string OverwriteHelpSet = "overwritehelpset";

        /// <summary>
        /// The argument for log file
        /// </summary>
        public const string LogFile = "logfile";

        /// <summary>
        /// The argument to activate quiet mode to hide console window
        /// </summary>
        public const string Quiet = "quiet";

        /// <summary>
        /// The argument to activate Cobrili process to show progress dialog
        /// </summary>
        public const string CobriliProgressDialogShown = "cobriliprogressdialogshown";

        /// <summary>
        /// The argument for Cobrili log file
        /// </summary>
        public const string CobriliLogfile = "cobrililogfile";

        /// <summary>
        /// The argument to enable the default log directory
        /// </summary>
        public const string EnableDefaultLogDir = "enabledefaultlogdir";

        /// <summary>
        /// The argument to disable the default log directory
        /// </summary>
        public const string DisableDefaultLogDir = "disabledefaultlogdir";

        /// <summary>
        /// The argument for filetype
        /// </summary>
        public const string FileType = "filetype";

        /// <summary>
        /// The argument for release
        /// </summary>
        public const string Release = "release";

        /// <summary>
        /// The argument for language
        /// </summary>
        public const string Language = "language";

        /// <summary>
        /// The argument for externalid
        /// </summary>
        public const string ExternalId = "externalid";

        /// <summary>
        /// The argument for timeout
        /// </summary>
        public const string Timeout = "timeout";

        /// <summary>
        /// The argument for jobid
        /// </summary>
        public const string JobId = "jobid";
    }
}
