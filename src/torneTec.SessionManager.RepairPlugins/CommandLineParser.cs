namespace torneTec.SessionManager.RepairPlugins
{
    using System;
    using System.Text.RegularExpressions;
    using torneTec.SessionManager.Logging;

    /// <summary>
    /// Parses the command line parameter. 
    /// </summary>
    internal class CommandLineParser
    {
        /// <summary>
        /// The command line parameters.
        /// </summary>
        private readonly string[] args;

        /// <summary>
        /// The execute command regular expression.
        /// </summary>
        private readonly Regex patternCommandExecute = new Regex("^[/-]Command:execute");

        /// <summary>
        /// The execute with original file copy command regular expression.
        /// </summary>
        private readonly Regex patternCommandExecuteCopyOriginal = new Regex("^[/-]Command:executeCopyOriginal");

        /// <summary>
        /// The no execute with original file copy command regular expression.
        /// </summary>
        private readonly Regex patternCommandNoExecuteCopyOriginal = new Regex("^[/-]Command:noExecuteCopyOriginal");

        /// <summary>
        /// The info command regular expression.
        /// </summary>
        private readonly Regex patternCommandInfo = new Regex("^[/-]Command:info");

        /// <summary>
        /// The log file path regular expression.
        /// </summary>
        private readonly Regex patternLogFilePath = new Regex("^[/-]LogFilePath:");

        /// <summary>
        /// The help command regular expression.
        /// </summary>
        private readonly Regex patternHelp = new Regex("^[/-]Help");

        /// <summary>
        /// The version command regular expression.
        /// </summary>
        private readonly Regex patternVersion = new Regex("^[/-]Version");

        /// <summary>
        /// Only stores the arguments; nothing is examined until Parse is called, and all Requested
        /// properties stay false until then.
        /// </summary>
        internal CommandLineParser(string[] args)
        {
            this.args = args;
        }

        /// <summary>
        /// Gets a value indicating whether a <c>Command:*</c> has been requested.
        /// </summary>
        /// <value><c>true</c> if a Command had been requested, otherwise <c>false</c>.</value>
        private bool CommandRequested
        {
            // True once any of the four mutually exclusive commands has been seen; used to reject
            // a second command during parsing.
            get
            {
                return this.CommandExecuteRequested || this.CommandExecuteCopyOriginalRequested
                       || this.CommandNoExecuteCopyOriginalRequested || this.CommandInfoRequested;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a <c>Command:execute</c> has been requested.
        /// </summary>
        /// <value><c>true</c> if a Command:execute had been requested, otherwise <c>false</c>.</value>
        internal bool CommandExecuteRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a <c>Command:executeCopyOriginal</c> has been requested.
        /// </summary>
        /// <value><c>true</c> if a Command:executeCopyOriginal had been requested, otherwise <c>false</c>.</value>
        internal bool CommandExecuteCopyOriginalRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a <c>Command:noExecuteCopyOriginal</c> has been requested.
        /// </summary>
        /// <value><c>true</c> if a Command:noExecuteCopyOriginal had been requested, otherwise <c>false</c>.</value>
        internal bool CommandNoExecuteCopyOriginalRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a <c>Command:info</c> has been requested.
        /// </summary>
        /// <value><c>true</c> if a Command:info had been requested, otherwise <c>false</c>.</value>
        internal bool CommandInfoRequested { get; private set; }

        /// <summary>
        /// Gets the log file path as specified by the logfile command argument.
        /// </summary>
        /// <value>The log file path value, or <c>null</c> (<c>Nothing</c> in Visual Basic) if such an argument was not specified. </value>
        internal string LogFilePath { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a valid logfile command argument was specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if a valid logfile command argument was specified, otherwise <c>false</c>.
        /// </value>
        internal bool LogFilePathRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a <c>Version</c> command argument has been specified.
        /// </summary>
        /// <value>
        /// <c>true</c> if a <c>Version</c> command argument has been specified, otherwise <c>false</c>.
        /// </value>
        internal bool VersionRequested { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a <c>Help</c> command argument has been specified or
        /// no argument have been specified at all.
        /// </summary>
        /// <value>
        /// <c>true</c> if no arguments are specified or a <c>Help</c> command argument has
        /// been specified, otherwise <c>false</c>.
        /// </value>
        internal bool HelpRequested { get; private set; }

        /// <summary>
        /// Gets a <see cref="string"/> object containing more information about errors
        /// that occurred during <see cref="CommandLineParser.Parse"/> operation.
        /// </summary>
        /// <value>
        /// A <c>string</c> containing more information about <see cref="CommandLineParser.Parse"/> errors.
        /// </value>
        internal string ParseError { get; private set; }

        /// <summary>
        /// Parses the writing command-line parameter.
        /// </summary>
        /// <returns>True on success, otherwise False.</returns>
        internal bool Parse()
        {
            // Stays true unless an unknown option breaks the loop or an exception is caught; Help,
            // Version and LogFilePath may repeat freely, with a later LogFilePath overwriting an
            // earlier one.
            bool parseSuccess = true;
            
            try
            {
                // No arguments at all is treated as a request for help rather than as an error, so
                // Parse returns true.
                if (this.args == null || this.args.Length == 0)
                {
                    this.HelpRequested = true;
                }
                else
                {
                    // Iterate over all command line arguments and parse them. 
                    foreach (string argument in this.args)
                    {
                        // The executeCopyOriginal pattern must be tested before the execute
                        // pattern, because "^[/-]Command:execute" also matches
                        // "-Command:executeCopyOriginal"; swapping the order would set
                        // CommandExecuteRequested for that argument instead.
                        if (this.patternCommandExecuteCopyOriginal.IsMatch(argument))
                        {
                            // A second Command argument throws, and the catch below turns that
                            // into a parse failure with a generic ParseError, so the caller never
                            // sees which two commands clashed.
                            if (this.CommandRequested)
                            {
                                throw new Exception("Only one command allowed.");
                            }

                            this.CommandExecuteCopyOriginalRequested = true;
                        }
                        else if (this.patternCommandExecute.IsMatch(argument))
                        {
                            if (this.CommandRequested)
                            {
                                throw new Exception("Only one command allowed.");
                            }

                            this.CommandExecuteRequested = true;
                        }
                        else if (this.patternCommandNoExecuteCopyOriginal.IsMatch(argument))
                        {
                            if (this.CommandRequested)
                            {
                                throw new Exception("Only one command allowed.");
                            }

                            this.CommandNoExecuteCopyOriginalRequested = true;
                        }
                        else if (this.patternCommandInfo.IsMatch(argument))
                        {
                            if (this.CommandRequested)
                            {
                                throw new Exception("Only one command allowed.");
                            }

                            this.CommandInfoRequested = true;
                        }
                        else if (this.patternLogFilePath.IsMatch(argument))
                        {
                            // The prefix length is taken from "-LogFilePath:", which has the same
                            // length as "/LogFilePath:", so both switch characters yield the text
                            // after the colon; for "-LogFilePath:C:\x.log" the result is
                            // "C:\x.log".
                            this.LogFilePath = argument.Substring("-LogFilePath:".Length);
                            this.LogFilePathRequested = true;
                        }
                        else if (this.patternHelp.IsMatch(argument))
                        {
                            this.HelpRequested = true;
                        }
                        else if (this.patternVersion.IsMatch(argument))
                        {
                            this.VersionRequested = true;
                        }
                        else
                        {
                            // An unknown option stops parsing at the first bad argument; options
                            // already matched stay set, but Parse returns false and the caller
                            // exits with the syntax error code.
                            LogItemServer logItemServer = LogItemServer.Instance;
                            string message = string.Format("Unknown command line option: '{0}'", argument);
                            logItemServer.LogError("An error occurred at method torneTec.SessionManager.RepairPlugins.CommandLineParser.Parse: " + message);
                            this.ParseError = message;
                            parseSuccess = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception, including the "Only one command allowed." check, ends up here
                // with this fixed message, and the exception detail goes to the log only.
                this.ParseError = "Failed parsing command line arguments.";
                parseSuccess = false;

                LogItemServer.Instance.LogException(true, "Failed parsing command line arguments.", exception);
            }

            return parseSuccess;
        }
    }
}
