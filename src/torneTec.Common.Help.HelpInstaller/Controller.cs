/*
 * Drives one run of the installer. It parses the command line, opens a console unless --quiet is
 * given, starts a file log, then takes one of two routes. Autostart and default-log-directory
 * requests go to their managers and set the exit code themselves. Otherwise HelpFileProcessor
 * checks the help file named in the options; if it is valid, HelpInstallerClient sends the options
 * to the handler process, starting the handler first when needed, with one retry after a failure.
 * Exit codes are 0 on success, 7 after a parse, autostart, log-directory or send failure, 9 on
 * idle timeout and 1 after an unhandled exception.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using CommandLine;
using CommandLine.Text;
using torneTec.Common.Help.HelpAbsLayerHelper.Controlling;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpInstaller
{
    public class Controller
    {
        /// <summary>
        /// The raw arguments are kept both for parsing and for the argument line written to the
        /// log.
        /// </summary>
        private readonly string[] arguments;

        /// <summary>
        /// Replaced by a default instance when parsing fails, so reads such as Options.Quiet never
        /// see null.
        /// </summary>
        public HelpInstallerOptions Options { get; private set; }

        /// <summary>
        /// Created only for valid arguments and stays null after a parse failure; Exit uses
        /// null-conditional calls for that case.
        /// </summary>
        public ILogger Logger { get; private set; }

        /// <summary>
        /// Created only on the help-file route; OnIdleTimeReached reads its Enabled flag.
        /// </summary>
        private IdleTimer HandlerResponseTimeoutTimer { get; set; }

        public Controller(string[] arguments)
        {
            this.arguments = arguments;
            // Subscribed in the constructor so an exception escaping anywhere in Run reaches the
            // handler that logs it and records exit code 1.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
        }

        public int Run()
        {
            // Enum option values match regardless of case, so a mode written in lower case is
            // still accepted.
            var parserResult = new Parser(s => s.CaseInsensitiveEnumValues = true).ParseArguments<HelpInstallerOptions>(arguments);
            Options = (parserResult as Parsed<HelpInstallerOptions>)?.Value ?? new HelpInstallerOptions();
            var helpText = HelpText.AutoBuild(parserResult, h => h, e => e);
            var argumentObjectCreated = false;
            if (parserResult.Tag == ParserResultType.Parsed)
            {
                // A console is allocated only without --quiet; both branches mark the arguments as
                // parsed.
                if (!Options.Quiet)
                {
                    AllocConsole();
                    argumentObjectCreated = true;
                }
                else
                {
                    argumentObjectCreated = true;
                }
            }
            else
            {
                // After a parse failure a console is always opened so the help text can be seen;
                // exit code 7 is set and no further processing runs.
                AllocConsole();
                Console.WriteLine("Unable to parse command line arguments.");
                Console.WriteLine();
                Console.WriteLine(helpText);
                Environment.ExitCode = 7;
            }

            if (argumentObjectCreated) // parsing valid
            {
                // Logging session start
                Logger = new FileLogger(Options.LogFile);
                // The process id in the start and end markers lets overlapping runs that write to
                // the same log file be told apart.
                Logger.Log(
                    $"---------- HELPINSTALLER SESSION START ({Process.GetCurrentProcess().Id}) ----------",
                    MessageType.Info);

                // Logging session env args
                var argumentLine = string.Empty;
                // Each argument gets a trailing space, e.g. ["add", "--quiet"] becomes "add
                // --quiet ".
                arguments.ToList().ForEach(a =>
                                           {
                                               argumentLine += a + " ";
                                           });
                Logger.Log($"Command line arguments: {argumentLine}", MessageType.Info);

                // Logging exe
                var helpTextString = helpText.ToString();
                var parts = helpTextString.Split(new[]
                                                 {
                                                     Environment.NewLine
                                                 }, StringSplitOptions.None);
                var firstLine = parts[0];
                var secondLine = parts[1];
                Logger.Log(firstLine, MessageType.Info);
                Logger.Log(secondLine, MessageType.Info);
                Logger.Log(string.Empty, MessageType.Info);

                Console.WriteLine(firstLine);
                Console.WriteLine(secondLine);
                Console.WriteLine();

                // A new GUID per run; it appears in the configuration log line and travels with
                // the Options object sent to the handler.
                Options.JobId = Guid.NewGuid().ToString();

                // Migrate modes
                if (!string.IsNullOrEmpty(Options.LogFile) && Options.LogFile.Contains("DSH_P_HI_"))
                {
                    // A log file name containing this marker forces SingleUsage, whatever mode was
                    // given.
                    Options.Mode = Arguments.Mode.SingleUsage;
                }

                var calledForHelpInstallerHandler = true; // -> default: when using commands: action, --helpsetpath, --logfile, --mode, --quiet

                // Unknown and any unlisted value become SingleUsage; NoSingleUsage and SingleUsage
                // are kept as given.
                switch (Options.Mode)
                {
                    case Arguments.Mode.Unknown:
                        Options.Mode =
                            Arguments.Mode
                                .SingleUsage;
                        break;

                    case Arguments.Mode.NoSingleUsage:
                        Options.Mode = Arguments.Mode.NoSingleUsage;
                        break;

                    case Arguments.Mode.SingleUsage:
                        Options.Mode = Arguments.Mode.SingleUsage;
                        break;

                    default:
                        Logger.Log("Unable to resolve Mode. Using default: async", MessageType.Warning);
                        Options.Mode = Arguments.Mode.SingleUsage;
                        break;
                }

                Logger.Log($"Configuration: {GetConfigurationListString()}", MessageType.Info);

                // Both autostart flags go to one ProcessArgument call, where enabling wins if both
                // are set.
                if (Options.EnableAutostart || Options.DisableAutostart)
                {
                    // Processing autostart argument
                    Logger.Log("Processing autostart argument...", MessageType.Info);
                    var autostart = new AutostartManager(Logger, Options);
                    var autostartSuccess = autostart.ProcessArgument();
                    Logger.Log($"Processing success: {autostartSuccess.ToString().ToLower()}", MessageType.Info);

                    Environment.ExitCode = autostartSuccess ? 0 : 7;
                    // Clearing the flag skips the help-file route. If autostart and log-directory
                    // requests are both present, both run and the exit code reflects the
                    // log-directory result.
                    calledForHelpInstallerHandler = false;
                }

                if (!string.IsNullOrEmpty(Options.EnableDefaultLogDir) || Options.DisableDefaultLogDir)
                {
                    // Processing default log directory argument
                    Logger.Log("Processing default logging directory argument...", MessageType.Info);
                    var defaultLogdirManager = new DefaultLogDirectoryManager(Logger, Options);
                    var logdirSuccess = defaultLogdirManager.ProcessArgument();
                    Logger.Log($"Processing success: {logdirSuccess.ToString().ToLower()}", MessageType.Info);

                    Environment.ExitCode = logdirSuccess ? 0 : 7;
                    calledForHelpInstallerHandler = false;
                }

                if (calledForHelpInstallerHandler)
                {
                    // Fail-safe timer to prevent zombie HelpInstaller exe
                    HandlerResponseTimeoutTimer = new IdleTimer(Logger, 600000);
                    // The timer is enabled here, but Start is called only before a wait loop
                    // below; OnIdleTimeReached does nothing while Enabled is false and otherwise
                    // ends the process with code 9.
                    HandlerResponseTimeoutTimer.TimeoutReached += OnIdleTimeReached;
                    HandlerResponseTimeoutTimer.Enabled = true;

                    // Help file handling
                    var helpFileProcessor = new FileHandling.HelpFileProcessor(Logger, Options);
                    // Process sets Valid and writes the detected file type into Options before
                    // they are sent.
                    helpFileProcessor.Process();

                    if (helpFileProcessor.Valid)
                    {
                        // Constructing the client builds its channel factory and opens the shared
                        // start-in-progress event. IsHandlerRunning waits on that event, up to 20
                        // seconds, before probing, so an installer that checks while another one
                        // is starting the handler waits for it.
                        var helpInstallerClient = new HelpInstallerClient(Logger, Options);
                        var success = false;

                        // Start HelpInstallerHandler
                        if (!helpInstallerClient.IsHandlerRunning())
                        {
                            Logger.Log("Handler not running. Starting initial Handler.", MessageType.Info);
                            // The start result is ignored; the receive-ready check below decides
                            // whether sending is attempted.
                            helpInstallerClient.StartHelpInstallerHandler();
                        }

                        // Checking receive ready
                        if (helpInstallerClient.IsHandlerReceiveReady())
                        {
                            Logger.Log(
                                $"Sending command line arguments: {Options.ToCommandLineArgumentsString()}",
                                MessageType.Info);
                            try
                            {
                                // In NoSingleUsage mode a successful send is followed by polling
                                // every 500 ms until the handler's callback clears
                                // NeedToWaitForOptionsProcessingByHandler, or until the handler
                                // stops running or is no longer receive ready.
                                success = helpInstallerClient.SendOptions(Options);
                                // Wait for Handler processing
                                if (success && Options.Mode == Arguments.Mode.NoSingleUsage)
                                {
                                    Logger.Log("Waiting for Handler processing...", MessageType.Info);
                                    // Nothing inside the loop bounds its length; a handler that
                                    // stays alive but never calls back ends the process through
                                    // OnIdleTimeReached.
                                    HandlerResponseTimeoutTimer.Start();
                                    while (helpInstallerClient.NeedToWaitForOptionsProcessingByHandler)
                                    {
                                        if (!helpInstallerClient.IsHandlerRunning(false))
                                        {
                                            Logger.Log("Handler is not running.", MessageType.Warning);
                                            break;
                                        }

                                        if (!helpInstallerClient.IsHandlerReceiveReady(false))
                                        {
                                            Logger.Log("Handler is not receive ready.", MessageType.Warning);
                                            break;
                                        }

                                        System.Threading.Thread.Sleep(500);
                                    }

                                    Logger.Log("Handler finished processing.", MessageType.Info);
                                }
                            }
                            catch (Exception exception)
                            {
                                // Exceptions from the send or the wait loop count as failure and
                                // lead to the retry below.
                                success = false;

                                Logger.Log("Unable to send arguments. Error: " + exception, MessageType.Warning);
                            }

                            if (success)
                            {
                                Logger.Log("Successfully sent command line arguments.", MessageType.Info);
                            }
                            else
                            {
                                Logger.Log("Failed to send command line arguments.", MessageType.Warning);
                            }
                        }
                        else
                        {
                            Logger.Log("Handler is not receive ready.", MessageType.Warning);
                        }

                        // First attempt failed. Retry
                        if (!helpInstallerClient.IsHandlerRunning())
                        {
                            Logger.Log("Handler is not running.", MessageType.Warning);
                        }

                        if (!success)
                        {
                            // The retry uses a fresh client, starts the handler if needed, then
                            // waits a fixed 10 seconds instead of checking receive readiness, so
                            // at least 20 seconds pass before the second send.
                            Logger.Log("First attempt failed. Retry in 10 seconds.", MessageType.Info);
                            System.Threading.Thread.Sleep(10000);

                            // A new client brings a new channel factory and channel; the first
                            // client's channel is not reused.
                            helpInstallerClient = new HelpInstallerClient(Logger, Options);

                            // Start HelpInstallerHandler if not running
                            if (!helpInstallerClient.IsHandlerRunning())
                            {
                                Logger.Log("Handler not running. Starting initial Handler.", MessageType.Info);
                                helpInstallerClient.StartHelpInstallerHandler();
                            }

                            // Ignore not receive ready
                            System.Threading.Thread.Sleep(10000);

                            Logger.Log(
                                $"Sending command line arguments: {Options.ToCommandLineArgumentsString()}",
                                MessageType.Info);
                            try
                            {
                                success = helpInstallerClient.SendOptions(Options);
                                // Wait for Handler processing
                                if (success && Options.Mode == Arguments.Mode.NoSingleUsage)
                                {
                                    Logger.Log("Waiting for Handler processing...", MessageType.Info);
                                    HandlerResponseTimeoutTimer.Start();
                                    while (helpInstallerClient.NeedToWaitForOptionsProcessingByHandler)
                                    {
                                        if (!helpInstallerClient.IsHandlerRunning(false))
                                        {
                                            Logger.Log("Handler is not running.", MessageType.Warning);
                                            break;
                                        }

                                        if (!helpInstallerClient.IsHandlerReceiveReady(false))
                                        {
                                            Logger.Log("Handler is not receive ready.", MessageType.Warning);
                                            break;
                                        }

                                        // The retry polls every 100 ms, against 500 ms in the
                                        // first attempt.
                                        System.Threading.Thread.Sleep(100);
                                    }

                                    Logger.Log("Handler finished processing.", MessageType.Info);
                                }
                            }
                            catch (Exception exception)
                            {
                                success = false;

                                Logger.Log("Unable to send arguments. Error: " + exception, MessageType.Warning);
                            }

                            if (success)
                            {
                                Logger.Log("Successfully sent command line arguments.", MessageType.Info);
                            }
                            else
                            {
                                Logger.Log("Failed to send command line arguments.", MessageType.Warning);
                            }

                            if (!helpInstallerClient.IsHandlerRunning())
                            {
                                Logger.Log("Handler is not running.", MessageType.Warning);
                            }

                            Logger.Log("Retry finished.", MessageType.Info);
                        }

                        // The exit code comes from the last attempt made, first or retry.
                        Environment.ExitCode = success ? 0 : 7;
                    }
                    else
                    {
                        // The exit code is not changed on this path.
                        Logger.Log("Invalid help file processing. Stopped processing.", MessageType.Info);
                    }
                }
            }

            // Every path except the idle timeout and an unhandled exception ends here.
            return Exit(Environment.ExitCode);
        }
        
        /// <summary>
        /// Records the code, logs it and the session end marker, and returns the code; it does not
        /// end the process, so callers either return the value or pass it to Environment.Exit.
        /// </summary>
        public int Exit(int exitCode)
        {
            Environment.ExitCode = exitCode;
            Logger?.Log("Return code: " + Environment.ExitCode, MessageType.Info);
            Logger?.Log(
                $"---------- HELPINSTALLER SESSION END ({Process.GetCurrentProcess().Id}) ----------",
                MessageType.Info);
            return Environment.ExitCode;
        }

        private void CurrentDomainUnhandledException(
            object sender,
            UnhandledExceptionEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // The exception is written to the console as well as to the log, since Logger may not
            // be the only visible output.
            var exception = (Exception)e.ExceptionObject;
            Console.WriteLine("An unexpected error has occurred: " + exception);
            Logger.Log(exception, MessageType.Error);
            // Sets exit code 1 and writes the session end marker.
            Exit(1);
        }

        private void OnIdleTimeReached(object sender, EventArgs e)
        {
            // Under a debugger the timeout is ignored, so pausing inside a wait loop does not end
            // the process.
            if (Debugger.IsAttached)
            {
                Logger.Log("Timeout reached while debugging. Ignoring time out.", MessageType.Info);
                return;
            }

            if (!HandlerResponseTimeoutTimer.Enabled)
            {
                return;
            }

            Logger.Log("Timed out while waiting for HelpInstallerHandler response.", MessageType.Warning);
            // Exit logs code 9 and returns it; Environment.Exit then ends the process at once from
            // the timer callback, leaving any wait loop unfinished.
            Environment.Exit(Exit(9));
        }

        /// <summary>
        /// Produces one log line with every option value, including the JobId assigned in Run and
        /// the mode after its normalisation.
        /// </summary>
        private string GetConfigurationListString()
        {
            return $"action: '{Options.Action}', " +
                   $"mode: '{Options.Mode}', " +
                   $"quiet: '{Options.Quiet}', " +
                   "jobid: '" + Options.JobId + "', " + "helpsetpath: '" + Options.HelpSetPath + "', " +
                   "logfile: '" + Options.LogFile + "', " + "cobrililogfile: '" + Options.CobriliLogfile + "', " +
                   $"cobriliprogressdialogshown: '{Options.CobriliProgressDialogShown}'";
        }

        /// <summary>
        /// The Win32 AllocConsole gives the process a new console and fails if one is already
        /// attached; Run ignores the result.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
        private static extern bool AllocConsoleNative();

        // On Unix the process already writes to its terminal, so no console is needed there.
        private static bool AllocConsole() => Environment.OSVersion.Platform == PlatformID.Unix || AllocConsoleNative();
    }
}
