/*
 * Defines the bootstrapper's command line options and the one-time routine that reads and checks
 * them. ParseCommandLine first stores a default instance, then lets CommandLineParser bind the
 * arguments into a new instance through the property setters below, several of which normalize
 * values or throw on empty input. It then logs the options and applies rules about which options
 * may be combined. Any failure is logged, usually also written to the console, and makes the
 * method return false. The result is exposed through the static ClOptions and IsInitialized
 * properties, and the method can be called only once.
 */
using System;
using CommandLine;
using torneTec.SetupGen.Helpers;

namespace torneTec.SetupGen.Bootstrapper.CommandLineOptions
{
    /// <summary>
    /// Holds the options bound by CommandLineParser. The string options default to an empty string,
    /// except pipe1 and pipe2, which start as null, so the Length checks in ParseCommandLine are
    /// safe for the others.
    /// </summary>
    public class CmdLineOptions
    {
        private string repair = string.Empty;
        private string modify = string.Empty;
        private string uninstall = string.Empty;
        private string searchPath = string.Empty;
        private string msiSearchPath = string.Empty;
        /// <summary>
        /// pipe1 and pipe2 stay null unless given, and ParseCommandLine neither logs nor checks
        /// them.
        /// </summary>
        private string pipe1;
        private string pipe2;
        private string loadFileName = string.Empty;
        private string logFolder = string.Empty;

        /// <summary>
        /// Set to true by using install command line option.
        /// </summary>
        [Option("install", HelpText="Install this setup. Requires either --all or at least one selected feature.")]
        public bool Install
        {
            get;
            set;
        }

        /// <summary>
        /// ParseCommandLine logs this flag when it is true, but none of its combination rules reads
        /// it.
        /// </summary>
        [Option("test", HelpText="")]
        public bool Test
        {
            get;
            set;
        }

        /// <summary>
        /// Set by using repair command line option.
        /// </summary>
        [Option("repair", HelpText="\"ProductCode\"\r\nRepair the setup with the given main product code.")]
        public string Repair
        {
            get
            {
                return repair;
            }
            set
            {
                // The empty check runs before any normalizing, so an empty --repair argument
                // throws instead of becoming the two-character string "{}".
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("A product code is required for the --repair option.");
                }

                // Missing braces are added before validation. Example: "1234...-..." becomes
                // "{1234...-...}".
                if (!value.StartsWith("{"))
                {
                    value = "{" + value;
                }

                if (!value.EndsWith("}"))
                {
                    value += "}";
                }

                Guid guid;
                // A value that fails IsGuid throws, so repair only ever holds the empty default or
                // a braced string that IsGuid accepted.
                if (!torneTec.SetupGen.Helpers.MsiGuid.MsiGuid.IsGuid(value, out guid))
                {
                    throw new Exception("Invalid GUID in command line: " + value);
                }

                repair = value;
            }
        }

        [Option("modify", HelpText="\"ProductCode\"\r\nModify the setup with the given product code.")]
        public string Modify
        {
            get
            {
                return modify;
            }
            set
            {
                // Unlike Repair, no braces are added and no GUID check is made, so any non-empty
                // text is stored exactly as given.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("A product code is required for the --modify option.");
                }

                modify = value;
            }
        }

        /// <summary>
        /// Set by using uninstall command line option.
        /// </summary>
        [Option("uninstall", HelpText="\"ProductCode\"\r\nUninstall the setup with the given main product code.")]
        public string Uninstall
        {
            get
            {
                return uninstall;
            }
            set
            {
                // As with Modify, any non-empty text is stored unchanged, with no brace handling
                // and no GUID check.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("A product code is required for the --uninstall option.");
                }

                uninstall = value;
            }
        }

        /// <summary>
        /// Like --test, this flag is only logged when true and takes part in no combination rule in
        /// ParseCommandLine.
        /// </summary>
        [Option("force", HelpText="")]
        public bool Force
        {
            get;
            set;
        }

        /// <summary>
        /// Set by using searchpath command line option.
        /// </summary>
        [Option("searchpath", HelpText="\"path\"\r\nSet the path where Setup will search for needed common MSI files like redistributables or GR setups.")]
        public string SearchPath
        {
            get
            {
                return searchPath;
            }
            set
            {
                // Remove leading and trailing '"' chars from network path names.
                searchPath = value;
                // Only a value that both starts and ends with a quote is unquoted. The two
                // Substring calls drop the first character and then the last one.
                if (searchPath.StartsWith("\"") && searchPath.EndsWith("\""))
                {
                    searchPath = searchPath.Substring(1, searchPath.Length - 1);
                    searchPath = searchPath.Substring(0, searchPath.Length - 1);
                }

                // Unquoting happens first, so EndWithPathSeperator gets the path without its
                // quotes; a value that is not quoted on both ends goes to this call unchanged.
                searchPath = Filesystem.EndWithPathSeperator(searchPath);
            }
        }

        /// <summary>
        /// Set by using msisearchpath command line option.
        /// </summary>
        [Option("msisearchpath", HelpText="\"path\"\r\nSet the path where Setup will search for the product msi files.")]
        public string MsiSearchPath
        {
            get
            {
                return msiSearchPath;
            }
            set
            {
                // Remove leading and trailing '"' chars from network path names.
                msiSearchPath = value;
                // Same unquoting as SearchPath. Example: the 10-character value "C:\Setup" with
                // its quotes becomes C:\Setup" after the first Substring and C:\Setup after the
                // second.
                if (msiSearchPath.StartsWith("\"") && msiSearchPath.EndsWith("\""))
                {
                    msiSearchPath = msiSearchPath.Substring(1, msiSearchPath.Length - 1);
                    msiSearchPath = msiSearchPath.Substring(0, msiSearchPath.Length - 1);
                }

                msiSearchPath = Filesystem.EndWithPathSeperator(msiSearchPath);
            }
        }

        
        /// <summary>
        /// ParseCommandLine logs this flag only when it is true; nothing else in this class reads
        /// it.
        /// </summary>
        [Option("nogui", HelpText = "Will be ignored.")]
        public bool NoGui
        {
            get;
            set;
        }

        /// <summary>
        /// Set by using noreboot command line option.
        /// </summary>
        [Option("noreboot", HelpText="Will be ignored.")]
        public bool NoReboot
        {
            get;
            set;
        }

        /// <summary>
        /// Besides the regular log line, ParseCommandLine adds one info message when this is set;
        /// no validation rule depends on it.
        /// </summary>
        [Option("ignorependingreboot", HelpText="Using --ignorependingreboot disables the torneTec Setup check for pending restart.")]
        public bool IgnorePendingReboot
        {
            get;
            set;
        }

        /// <summary>
        /// ParseCommandLine accepts --all only together with both --install and --cascaded, and
        /// never with --load, --repair or --uninstall; for example "--install --all --cascaded"
        /// passes.
        /// </summary>
        [Option("all", HelpText="Install all allowed features. This command affects the setup as a full installation. Requires one of --install or --modify and --cascaded.")]
        public bool All
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true with cascaded setups.
        /// </summary>
        [Option("cascaded", HelpText="Runs a cascaded setup. Only use in SetupDB!")]
        public bool Cascaded
        {
            get;
            set;
        }

        /// <summary>
        /// Like --nogui and --noreboot, this is logged only when true and read nowhere else in this
        /// class.
        /// </summary>
        [Option("deletefolder", HelpText = "Will be ignored.")]
        public bool DeleteFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true with verbose msi log.
        /// </summary>
        [Option("verbose", HelpText="Ceates a verbose msi-log.")]
        public bool Verbose
        {
            get;
            set;
        }

        /// <summary>
        /// Set by using load command line option.
        /// </summary>
        [Option("load", HelpText="\"filename\"\r\nLoad the needed properties from the specified file. ")]
        public string LoadFileName
        {
            get
            {
                return loadFileName;
            }
            set
            {
                // Only emptiness is checked here; whether --load fits the other options is decided
                // later in ParseCommandLine.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("A filename is required for the --load option.");
                }

                loadFileName = value;
            }
        }


        /// <summary>
        /// Copy the logfiles to the specified directory. 
        /// </summary>
        /// <value>
        /// The Path for the logfiles.
        /// </value>
        [Option("logfolder", HelpText="\"logfolder\"\r\nCopy the logfiles to the specified directory. ")]
        public string Logfolder
        {
            get
            {
                return logFolder;
            }
            set
            {
                // Only emptiness is checked here; the directory name, its characters, its support
                // and write access are checked later in ParseCommandLine through
                // ValidateLogFilePath.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("A directory is required for the --logfile option.");
                }

                logFolder = value;
            }
        }

        /// <summary>
        /// Set by using pipe1 command line option.
        /// </summary>
        [Option("pipe1", HelpText = "\"pipe1\"\r\nReserved for anonymous pipe communication.")]
        public string Pipe1
        {
            get
            {
                return pipe1;
            }
            // No validation or normalizing is done, so whatever the parser binds, including null,
            // is stored.
            set
            {
                pipe1 = value;
            }
        }

        /// <summary>
        /// Set by using pipe2 command line option.
        /// </summary>
        [Option("pipe2", HelpText = "\"pipe2\"\r\nReserved for anonymous pipe communication.")]
        public string Pipe2
        {
            get
            {
                return pipe2;
            }
            set
            {
                pipe2 = value;
            }
        }
        
        /// <summary>
        /// Gets the command line options read by ParseCommandLine.
        /// </summary>
        public static CmdLineOptions ClOptions
        {
            // Null until ParseCommandLine runs; after that it is non-null even when parsing
            // failed, because a default instance is stored first.
            get;
            private set;
        }

        /// <summary>
        /// Is true when ParseCommandLine was called.
        /// </summary>
        public static bool IsInitialized
        {
            // Never reset to false, so the state set by the first call stays for the life of the
            // process.
            get;
            private set;
        }


        /// <summary>
        /// Reads the command line parameters from the Bootstrapper Command Line and initializes the Object.
        /// </summary>
        public static bool ParseCommandLine(string[] args)
        {
            // Parsing may run only once. IsInitialized is set before parsing, so a failed parse
            // also blocks a second call.
            if (IsInitialized)
            {
                throw new InvalidOperationException("The ParseCommandLine method can't be called twice.");
            }

            IsInitialized = true;

            // Storing a default instance before parsing means ClOptions is usable, with empty
            // strings and false flags, even if parsing fails or throws.
            ClOptions = new CmdLineOptions();

            try
            {
                // A result other than Parsed means CommandLineParser rejected the arguments; it
                // reports exceptions thrown by the property setters as errors too.
                var parserResult = Parser.Default.ParseArguments<CmdLineOptions>(args);
                // On success the parser's own instance, built through the setters above, replaces
                // the default one; on failure the default stays.
                parserResult.WithParsed(options => ClOptions = options);
                if (parserResult.Tag != ParserResultType.Parsed)
                {
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("Command line error!");
                    // PreMsiErrorLevel_3 is set to -100 here and on the missing-command, missing
                    // --load/--all and log folder failures; the catch block and the later
                    // combination checks return false without changing it.
                    Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Only this path echoes the exception message and one level of inner exception to
                // the console; the full stack trace goes to the log only.
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(@"Error while parsing the command line parameters: ""{0}""", ex.Message);
                Console.WriteLine(string.Format("Error parsing command line parameters! Reason: {0}", ex.Message));
                if (ex.InnerException != null)
                {
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(string.Format("InnerMessage: {0}", ex.InnerException.Message));
                    Console.WriteLine(string.Format("InnerMessage: {0}", ex.InnerException.Message));
                }

                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("Stack trace: {0}", Tornetec.SetupGen.Logging.Logger.Instance.GetFullStackTrace(ex));
                return false;
            }

            // Every option except pipe1 and pipe2 is logged, and the --nogui, --all, --test,
            // --force, --noreboot and --deletefolder lines appear only when the flag is true.
            // Logging runs before the combination checks, so rejected command lines are still
            // recorded.
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("ParseCommandLine:");
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--install                    <{0}>", ClOptions.Install));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--repair                     <{0}>", ClOptions.Repair));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--modify                     <{0}>", ClOptions.Modify));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--uninstall                  <{0}>", ClOptions.Uninstall));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--searchpath                 <{0}>", ClOptions.SearchPath));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--msisearchpath              <{0}>", ClOptions.MsiSearchPath));
            if (ClOptions.NoGui)
            {
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--nogui (will be ignored)    <{0}>", ClOptions.NoGui));
            }

            if (ClOptions.All)
            {
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--all                        <{0}>", ClOptions.All));
            }

            if (ClOptions.Test)
            {
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--test                       <{0}>", ClOptions.Test));
            }

            if (ClOptions.Force)
            {
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--force                      <{0}>", ClOptions.Force));
            }

            if (ClOptions.NoReboot)
            {
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--noreboot (will be ignored)  <{0}>", ClOptions.NoReboot));
            }

            if (ClOptions.DeleteFolder)
            {
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--deletefolder (will be ignored)  <{0}>", ClOptions.DeleteFolder));
            }

            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--cascaded                   <{0}>", ClOptions.Cascaded));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--verbose                    <{0}>", ClOptions.Verbose));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--ignorependingreboot        <{0}>", ClOptions.IgnorePendingReboot));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--load                       <{0}>", ClOptions.LoadFileName));
            Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage(string.Format("--logfolder                  <{0}>", ClOptions.Logfolder));




            // At least one of --load or --all is required.
            if (string.IsNullOrEmpty(ClOptions.Uninstall) &&
                string.IsNullOrEmpty(ClOptions.Repair) &&
                !ClOptions.All &&
                string.IsNullOrEmpty(ClOptions.LoadFileName))
            {
                // Reached when none of --uninstall, --repair, --all or --load is set; for example
                // "--install" alone or "--modify {X}" alone ends here.
                Console.WriteLine("At least the parameter is reqired: --load or --all");
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("At least one of the parameter is reqired: --load or --all");
                Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                return false;
            }

            // Check if logfolder exists and has write access for the user
            if (!string.IsNullOrEmpty(ClOptions.Logfolder))
            {
                // Check if the path contains no syntax error

                DataStores.Helpers.PathCheckFlags flags = new DataStores.Helpers.PathCheckFlags();
                // The value from new is overwritten, so only CHECK_READWRITEACESS is passed to the
                // validator.
                flags = DataStores.Helpers.PathCheckFlags.CHECK_READWRITEACESS;
                // Codes 1 to 4 are treated as errors; any other return value passes.
                int errorcode = DataStores.Helpers.ValidateLogFilePath(ClOptions.Logfolder, flags);

                // Each error case prints to the console, logs the same text, sets
                // PreMsiErrorLevel_3 and returns false, so the File.Exists test below runs only
                // for other codes.
                switch (errorcode)
                {
                    case 1:
                        {
                            Console.WriteLine(string.Format("The option --logfolder contains an invalid directory name: \"{0}\"", ClOptions.Logfolder));
                            Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(string.Format("The option --logfolder contains an invalid directory name: \"{0}\"", ClOptions.Logfolder));
                            Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                            return false;

                        }
                    case 2:
                        {
                            Console.WriteLine(string.Format("The option --logfolder contains a path with invalid characters: \"{0}\"", ClOptions.Logfolder));
                            Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(string.Format("The option --logfolder contains a path with invalid characters: \"{0}\"", ClOptions.Logfolder));
                            Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                            return false;
                        }
                    case 3:
                        {
                            Console.WriteLine(string.Format("The option --logfolder contains a path that is not supported: \"{0}\"", ClOptions.Logfolder));
                            Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(string.Format("The option --logfolder contains a path that is not supported: \"{0}\"", ClOptions.Logfolder));
                            Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                            return false;
                        }
                    case 4:
                        {
                            Console.WriteLine(string.Format("The option --logfolder contains a path with no write acess: \"{0}\"", ClOptions.Logfolder));
                            Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(string.Format("The option --logfolder contains a path with no write acess: \"{0}\"", ClOptions.Logfolder));
                            Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                            return false;
                        }
                }


                // Check if the path contains an existing File
                if (System.IO.File.Exists(ClOptions.Logfolder))
                {
                    // Path exists
                    Console.WriteLine(string.Format("The option --logfolder contains a path with an existing file name: \"{0}\"", ClOptions.Logfolder));
                    // The log folder must not name an existing file; a directory or a path that
                    // does not exist yet passes this test.
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage(string.Format("The option --logfolder contains a path with an existing file name: \"{0}\"", ClOptions.Logfolder));
                    Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                    return false;
                }

            }

            // At least one of uninstall, modify, repair or install is required when --all, a search path or --load is specified.
            if (!ClOptions.Install && (0 == ClOptions.Uninstall.Length) &&
                (0 == ClOptions.Modify.Length) &&
                (0 == ClOptions.Repair.Length))
            {
                // Because the earlier check already demands one of --uninstall, --repair, --all or
                // --load, reaching this block means --all or --load is set, so this inner test
                // holds whenever the outer one does.
                if (ClOptions.All ||
                    (0 != ClOptions.SearchPath.Length) ||
                    (0 != ClOptions.MsiSearchPath.Length) ||
                    (0 != ClOptions.LoadFileName.Length))
                {
                    Console.WriteLine("You must specify a command (--install, --uninstall, --modify, --repair).");
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("You must specify a command (--install, --uninstall, --modify, --repair).");
                    Bootstrapper.ErrorStates.ErrorState.PreMsiErrorLevel_3 = -100;
                    return false;
                }
            }

            // --all option can only be used together with --install.
            if (ClOptions.All && (!ClOptions.Install))
            {
                // --all without --install is rejected here; this check and the next one log at
                // fatal level and set no error level.
                Console.WriteLine("The --all option can only be used together with the --install option.");
                Tornetec.SetupGen.Logging.Logger.Instance.LogFatalMessage("The --all option can only be used together with the --install or --modify option.");
                return false;
            }

            // --all option can only be used together with --cascaded.
            if (ClOptions.All && (!ClOptions.Cascaded))
            {
                // Together with the previous check, --all needs both --install and --cascaded.
                Console.WriteLine("The --all option can only be used together with the --cascaded option.");
                Tornetec.SetupGen.Logging.Logger.Instance.LogFatalMessage("The --all option can only be used together with the --cascaded option.");
                return false;
            }

            // --load option can only be used together with --install or --modify.
            if ((0 != ClOptions.LoadFileName.Length) && (!ClOptions.Install) && (0 == ClOptions.Modify.Length))
            {
                // --load passes with --install or with a non-empty --modify; for example "--modify
                // {X} --load file" passes this check.
                Console.WriteLine("The option --load can only be used together with --install or --modify.");
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("The option --load can only be used together with --install or --modify.");
                return false;
            }

            // --repair option can not be used with --all or --load
            if (!string.IsNullOrEmpty(ClOptions.Repair))
            {
                if (ClOptions.All)
                {
                    // A repair with --all reaches this line only if --install and --cascaded are
                    // also set, because the earlier --all checks reject the other cases first.
                    Console.WriteLine("The parameter --repair  can not be used with --all");
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("The parameter --repair can not be used with --all");
                    return false;
                }

                if (!string.IsNullOrEmpty(ClOptions.LoadFileName))
                {
                    // Reaching this needs --install or --modify as well, because the --load check
                    // above runs first.
                    Console.WriteLine("The parameter --repair  can not be used with --load");
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("The parameter --repair can not be used with --load");
                    return false;
                }
            }

            // --uninstall option can not be used with --all or --load
            if (!string.IsNullOrEmpty(ClOptions.Uninstall))
            {
                if (ClOptions.All)
                {
                    // As with --repair, --uninstall with --all gets here only when --install and
                    // --cascaded are also given.
                    Console.WriteLine("The parameter --uninstall  can not be used with --all");
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("The parameter --uninstall can not be used with --all");
                    return false;
                }

                if (!string.IsNullOrEmpty(ClOptions.LoadFileName))
                {
                    // Reaching this needs --install or --modify too, since the --load check above
                    // rejects the other cases.
                    Console.WriteLine("The parameter --uninstall  can not be used with --load");
                    Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("The parameter --uninstall can not be used with --load");
                    return false;
                }
            }

            // --load option not be used with --all 
            if (!string.IsNullOrEmpty(ClOptions.LoadFileName) && ClOptions.All)
            {
                // --all with --load passes the earlier --all checks only when --install and
                // --cascaded are present; the pair is still rejected here.
                Console.WriteLine("The parameter --load option can not be used with --all");
                Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("The parameter --load  can not be used with --all");
                return false;
            }

            // --ignorependingreboot is used
            if (ClOptions.IgnorePendingReboot)
            {
                // This message is informational only and does not change the return value.
                Tornetec.SetupGen.Logging.Logger.Instance.LogInfoMessage("Using --ignorependingreboot disables the torneTec Setup check for pending restart!");
            }

            // true means binding succeeded and every combination rule passed; ClOptions now holds
            // the parser's instance.
            return true;
        }
    }
}
