/*
 * Drives the help installer handler process from start to exit. Run parses the command line and
 * picks a log file, creating one for autostart runs with pending jobs. It then lets only one
 * instance run, connects the shared job manager to this controller and logger, and signals
 * readiness through named events. Finally it starts the service host on a worker task and blocks
 * the main thread in the tray icon's message loop. Run, the single-instance check and the
 * unhandled-exception handler end the process through Exit: code 4 for bad arguments, 7 for a
 * second instance, 1 for an unhandled exception and 0 otherwise.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommandLine;
using CommandLine.Text;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpInstaller;
using torneTec.Common.Help.HelpInstallerHandler.Properties;
using Application = System.Windows.Forms.Application;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    public class Controller
    {
        private readonly string[] arguments;
        /// <summary>
        /// Being static, the mutex handle stays referenced for the whole process, so its name keeps
        /// existing for later instances to find.
        /// </summary>
        private static Mutex singleInstanceMutex;
        /// <summary>
        /// Named manual-reset event that starts unsignaled and is set in Run once startup has
        /// passed the single-instance check. Being manual-reset, it stays signaled for every
        /// process that opens the same name.
        /// </summary>
        private readonly EventWaitHandle handlerStartHandle;
        /// <summary>
        /// Assigned on the worker task started by Run, so it can still be null while other code
        /// runs.
        /// </summary>
        private HelpInstallerHandlerServiceHost helpInstallerHandlerServiceHost;

        public TrayNotifier TrayNotifier { get; private set; }

        [DllImport("kernel32.dll", EntryPoint = "AllocConsole")]
        private static extern bool AllocConsoleNative();

        // On Unix the process already writes to its terminal, so no console is needed there.
        private static bool AllocConsole() => Environment.OSVersion.Platform == PlatformID.Unix || AllocConsoleNative();

        public HelpInstallerHandlerOptions HelpInstallerHandlerOptions { get; private set; }

        public HelpAbsLayerHelper.Logging.ILogger Logger { get; private set; }

        public Controller(string[] arguments)
        {
            this.arguments = arguments;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            // Opens or creates the event under a fixed name that other processes must use too;
            // waiters block until Run sets it.
            this.handlerStartHandle = new EventWaitHandle(false, EventResetMode.ManualReset, "B741D4F2-086D-4472-BC8E-6EF9781F47B3");
        }

        public int Run()
        {
            var parserResult = new Parser().ParseArguments<HelpInstallerHandlerOptions>(arguments);
            // A failed parse leaves default options (not quiet, no log file, not autostart), so
            // the property is never null after this line.
            HelpInstallerHandlerOptions = (parserResult as Parsed<HelpInstallerHandlerOptions>)?.Value ?? new HelpInstallerHandlerOptions();
            // The help text is built for both outcomes: it is printed in full on a parse error,
            // and its first two lines are logged on success.
            var helpText = HelpText.AutoBuild(parserResult, h => h, e => e);
            if (parserResult.Tag == ParserResultType.Parsed)
            {
                if (!HelpInstallerHandlerOptions.Quiet)
                {
                    // A console window is only opened when --quiet was not given.
                    AllocConsole();
                }
            }
            else
            {
                // A parse error always opens a console, whatever the arguments asked for, so the
                // help text below is visible.
                AllocConsole();

                if (Logger != null)
                {
                    Logger.Log("Unable to parse command line arguments.", HelpAbsLayerHelper.Logging.MessageType.Info);
                    Logger.Log(string.Empty, HelpAbsLayerHelper.Logging.MessageType.Info);
                    Logger.Log(helpText, HelpAbsLayerHelper.Logging.MessageType.Info);
                }
                Console.WriteLine("Unable to parse command line arguments.");
                Console.WriteLine();
                Console.WriteLine(helpText);
                // Exit code 4 marks arguments that could not be parsed; Exit ends the process
                // here.
                return Exit(4);
            }

            // Must run before the logger is created, because it may fill in LogFile for autostart
            // runs with pending jobs.
            DetermineAutostartLogging(HelpInstallerHandlerOptions);

            Logger = new FileLogger(HelpInstallerHandlerOptions.LogFile);

            Logger.Log(string.Format("---------- HELPINSTALLERHANDLER SESSION START ({0}) ----------",
                Process.GetCurrentProcess().Id), HelpAbsLayerHelper.Logging.MessageType.Info);

            // Check if instance is running else start and set logger
            EnsureSingleInstance();
            // From here the static job manager logs to the same file and can reach this
            // controller; a second instance rejected by the check above never gets this far.
            HelpInstallerJobManager.Logger = Logger;
            HelpInstallerJobManager.Controller = this;
            HelpInstallerJobManager.Instance.HelpInstallerHandler.Logger = Logger;

            // logging 
            string argumentLine = string.Empty;
            // Builds a space-separated line with a trailing space, e.g. arguments "-q" and "-t"
            // give "-q -t ".
            arguments.ToList().ForEach(a => argumentLine += a + " ");
            Logger.Log("Command line arguments: " + argumentLine, HelpAbsLayerHelper.Logging.MessageType.Info);

            // Needs the help text to have at least two lines, because indexes 0 and 1 are read
            // below.
            var splittedHelpText = ((string)helpText).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            var helpTextUsage = splittedHelpText[0];
            var helpTextUsageDescription = splittedHelpText[1];
            Logger.Log(helpTextUsage, HelpAbsLayerHelper.Logging.MessageType.Info);
            Logger.Log(helpTextUsageDescription, HelpAbsLayerHelper.Logging.MessageType.Info);
            Logger.Log(string.Empty, HelpAbsLayerHelper.Logging.MessageType.Info);

            Console.WriteLine(helpTextUsage);
            Console.WriteLine(helpTextUsageDescription);
            Console.WriteLine();

            // ConfigLogging
            Logger.Log("Command line arguments: " + GetConfiguration(), HelpAbsLayerHelper.Logging.MessageType.Info);

            // Signal installer creation ready
            handlerStartHandle.Set();
            // Creates the named running marker event (manual reset) once startup has passed the
            // single-instance check and logging is set up.
            new EventSync(Resources.HelpInstallerHandlerRunningCookie).CreateEvent(true, EventResetMode.ManualReset);

            // Creation of WCF Service
            Task.Factory.StartNew(InitializeHelpInstallerHandler);

            // Config tray icon
            InitializeTrayIcon();

            // Reached only after the tray message loop ends; Exit then ends the process with 0.
            Environment.ExitCode = 0;
            return Exit(Environment.ExitCode);
        }

        /// <summary>
        /// Runs on a thread-pool task, so the service host is built while the main thread enters
        /// the message loop.
        /// </summary>
        private void InitializeHelpInstallerHandler()
        {
            helpInstallerHandlerServiceHost = new HelpInstallerHandlerServiceHost(this);
            helpInstallerHandlerServiceHost.Initialize();
        }

        private void InitializeTrayIcon()
        {
            TrayNotifier = new TrayNotifier(this);
            TrayNotifier.Initialize();
            // Blocks the calling main thread in a message loop until Application.Exit is called,
            // which Exit does.
            Application.Run();
        }

        /// <summary>
        /// Stops accepting jobs, logs the code and ends the process with it; the return statement
        /// is never reached. A second caller, such as the main thread whose message loop this call
        /// ends, waits at the lock, so it has no log file open while Mono ends the process.
        /// </summary>
        public int Exit(int exitCode)
        {
            Monitor.Enter(this);
            // Null when Exit runs before the worker task has built the host, e.g. on a parse
            // error.
            helpInstallerHandlerServiceHost?.SetReceiveReady(false);
            Environment.ExitCode = exitCode;
            Logger?.Log("Return code: " + Environment.ExitCode, HelpAbsLayerHelper.Logging.MessageType.Info);
            Logger?.Log(string.Format("---------- HELPINSTALLERHANDLER SESSION END ({0}) ----------", Process.GetCurrentProcess().Id), HelpAbsLayerHelper.Logging.MessageType.Info);
            Application.Exit();
            Environment.Exit(exitCode);
            return Environment.ExitCode;
        }

        /// <summary>
        /// Handles exceptions not caught on any thread: writes them to the console, logs them as
        /// fatal and ends with code 1.
        /// </summary>
        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            var ex = (Exception)e.ExceptionObject;

            Console.WriteLine(@"An unexpected error has occurred: " + ex);
            Logger.Log(ex, HelpAbsLayerHelper.Logging.MessageType.Fatal);

            Exit(1);
        }

        /// <summary>
        /// Example: LogFile "h.log" and Quiet true give "logfile: 'h.log', quiet: 'True'".
        /// </summary>
        private string GetConfiguration()
        {
            var configurationList = "logfile: '" + this.HelpInstallerHandlerOptions.LogFile + "', " +
                                    string.Format("{0}: '{1}'", "quiet", this.HelpInstallerHandlerOptions.Quiet);
            return configurationList;
        }

        /// <summary>
        /// Startup continues only when neither the named mutex nor the event marker exists. It then
        /// creates both and reopens the mutex to confirm the name is visible. It exits with code 7
        /// if that reopen fails or if either object already exists.
        /// </summary>
        private void EnsureSingleInstance()
        {
            // The Global\ prefix puts the Windows named mutex in the machine-wide namespace, so
            // instances in other user sessions see it too.
            const string namespaceSeperator = @"Global\";
            var singleInstanceMutexName = Settings.Default.HelpInstallerHandlerApplicationGuid;
            var mutexName = namespaceSeperator + singleInstanceMutexName;

            try
            {
                Logger.Log("Opening single instance mutex...", HelpAbsLayerHelper.Logging.MessageType.Info);
                // TryOpenExisting leaves the out field null when no mutex of that name exists.
                Mutex.TryOpenExisting(mutexName, MutexRights.FullControl, out singleInstanceMutex);
                // Mono keeps named mutexes inside the process; there the marker of a running
                // instance stands in for its mutex.
                var instanceMarker = new EventSync(singleInstanceMutexName);

                if (singleInstanceMutex == null && instanceMarker.AccessEvent() == null)
                {
                    instanceMarker.CreateEvent(true, EventResetMode.ManualReset);
                    Logger.Log("Single instance mutex is null. Creating initial: " + mutexName, HelpAbsLayerHelper.Logging.MessageType.Info);
                    // Not initially owned and never waited on here; only the existence of the name
                    // marks the running instance.
                    singleInstanceMutex = new Mutex(false, mutexName);

                    // Ensure created mutex
                    if (singleInstanceMutex != null)
                    {
                        // Replaces the field with a newly opened handle to the same name; success
                        // confirms that TryOpenExisting can see the name.
                        var success = Mutex.TryOpenExisting(mutexName, MutexRights.FullControl,
                            out singleInstanceMutex);

                        if (success)
                        {
                            Logger.Log("Initial single instance mutex created.", HelpAbsLayerHelper.Logging.MessageType.Info);
                        }
                        else
                        {
                            Logger.Log("Unable to open initial single instance mutex.", HelpAbsLayerHelper.Logging.MessageType.Fatal);
                            Exit(7);
                        }
                    }
                }
                else
                {
                    Logger.Log("Single instance mutex already exists. Another HelpInstallerHandler is running. Closing this instance.", HelpAbsLayerHelper.Logging.MessageType.Warning);
                    Exit(7);
                }
            }
            catch (AbandonedMutexException)
            {
                // Abandoned Mutex found
                Logger.Log("Aquired abandoned Mutex from another process.", HelpAbsLayerHelper.Logging.MessageType.Warning);
            }
            catch (Exception ex)
            {
                // Any other exception is logged, and startup continues as if the check had passed.
                Logger.Log(ex, HelpAbsLayerHelper.Logging.MessageType.Fatal);
            }
        }

        /// <summary>
        /// Sets LogFile only for autostart runs with pending jobs and no log file given; it never
        /// throws, because any failure leaves logging off.
        /// </summary>
        private static void DetermineAutostartLogging(HelpInstallerHandlerOptions options)
        {
            try
            {
                // If logfile is not null, logging is enabled. For normal process run this method will have no effect.
                if (!string.IsNullOrEmpty(options.LogFile))
                {
                    // An explicit --logfile always takes precedence.
                    return;
                }

                // Workaround to enable logging when HelpInstallerHandler has been started in autostart mode with pending jobs.
                if (options.Autostart && HelpInstallerJobManager.JobFileExists() && HelpInstallerJobManager.JobFileContainsJobs())
                {
                    var defaultLogDirectoryManager = new DefaultLogDirectoryManager(null, null);
                    var defaultLogDirectry = defaultLogDirectoryManager.GetDefaultLogDirectory();
                    if (string.IsNullOrEmpty(defaultLogDirectry))
                    {
                        // disable logging again
                        options.LogFile = null;
                        // Without a default log directory, logging stays off.
                        return;
                    }
                    // A new GUID per run keeps each autostart log separate, e.g. <default
                    // dir>\HIH_A_<guid>.log.
                    var fileName = string.Format("HIH_A_{0}.log", Guid.NewGuid());
                    var pathToLogFile = System.IO.Path.Combine(defaultLogDirectry, fileName);
                    options.LogFile = pathToLogFile;
                }

            }
            catch (Exception)
            {
                // A failure while checking jobs or the directory turns logging off instead of
                // stopping startup.
                options.LogFile = null;
            }
        }
    }
}
