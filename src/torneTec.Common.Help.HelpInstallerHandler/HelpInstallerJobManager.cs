/*
 * Holds the handler's single queue of help-installer jobs, saves it to an XML file so pending jobs
 * survive a restart, and runs jobs one at a time. AddJob queues a job built from the options and
 * records a client callback for user-mode jobs. ProcessJobs peeks at the head job, parses its
 * stored command-line arguments again and hands them to a file installer or the shared
 * IHelpInstaller, then dequeues it and calls the callback. A stopwatch restarted on each add and
 * each processed job drives the idle timeout that NeedToShutdown checks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using CommandLine;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller;
using static torneTec.Common.Help.HelpInstaller.Arguments;
using static torneTec.Common.Help.HelpInstaller.FileTypeEnum;
using static torneTec.Common.Help.HelpInstallerHandler.Helper.Enums;
using torneTec.Common.Help.HelpInstallerHandler.Interfaces;
using Action = torneTec.Common.Help.HelpInstaller.Arguments.Action;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    public class HelpInstallerJobManager
    {
        /// <summary>
        /// Idle timeout in seconds, used when a job gives no timeout or one that does not parse.
        /// </summary>
        public const int TimeoutSecondsDefault = 300;

        /// <summary>
        /// Created on the first Instance read and reused by every later caller.
        /// </summary>
        private static HelpInstallerJobManager internalInstance;

        /// <summary>
        /// Starts when the singleton is built and restarts on each AddJob and each ProcessJobs pass
        /// that reaches a job, so it measures idle time since the last activity.
        /// </summary>
        private readonly Stopwatch timeoutStopwatch;

        /// <summary>
        ///     Path to job file.
        /// </summary>
        private readonly string pathToJobFile;

        private readonly JaldeviaCobriliPathBuilder jaldeviaCobriliPathBuilder;

        /// <summary>
        /// Set by the service host; when true, NeedToShutdown ends the loop as soon as the queue is
        /// empty.
        /// </summary>
        public bool AutostartMode;
        
        public static Controller Controller { get; set; }

        /// <summary>
        ///     Job queue
        /// </summary>
        public ConcurrentQueue<HelpInstallerJob> JobQueue { get; }

        /// <summary>
        ///     Callback dictionary for processing jobs
        /// </summary>
        private Dictionary<string, IOptionsServiceCallback> JobProcessingCallbackDictionary { get; }

        /// <summary>
        /// Overwritten by every AddJob, so the timeout of the newest job applies to the whole
        /// handler.
        /// </summary>
        private int timeoutSeconds = TimeoutSecondsDefault;

        public IHelpInstaller HelpInstallerHandler { get; set; }

        public static ILogger Logger { get; set; }

        /// <summary>
        /// Strictly greater: with 300 seconds, 300.0 elapsed is not yet reached but 300.1 is.
        /// </summary>
        public bool TimeoutReached => timeoutStopwatch.Elapsed.TotalSeconds > timeoutSeconds;

        /// <summary>
        /// Math.Round uses banker's rounding by default, so 300 - 12.4 gives 288 and 300 - 299.5
        /// gives 0; after expiry the value turns negative.
        /// </summary>
        public double TimeoutRemainingSeconds =>
            Math.Round(timeoutSeconds - timeoutStopwatch.Elapsed.TotalSeconds);

        /// <summary>
        ///     Gets the number of jobs
        /// </summary>
        public int JobCount => JobQueue.Count;

        /// <summary>
        ///     Private constructor for singleton class.
        /// </summary>
        private HelpInstallerJobManager()
        {
            // Starting here means the timeout counts from creation even if no job ever arrives.
            timeoutStopwatch = new Stopwatch();
            timeoutStopwatch.Start();

            JobQueue = new ConcurrentQueue<HelpInstallerJob>();
            JobProcessingCallbackDictionary = new Dictionary<string, IOptionsServiceCallback>();

            jaldeviaCobriliPathBuilder = new JaldeviaCobriliPathBuilder(Logger);

            try
            {
                // The installer is built from the database-update file and logs folder worked out
                // by the path builder; if this throws, the process exits with code 1.
                HelpInstallerHandler = new HelpInstaller(jaldeviaCobriliPathBuilder.PathToDatabaseUpdateFile,
                    jaldeviaCobriliPathBuilder.LogsFolder);
            }
            catch (Exception exception)
            {
                Logger.Log($"Unable to initialize Cobrili: {exception}", MessageType.Error);
                Controller.Exit(1);
            }

            pathToJobFile = BuildPathToJobFile();

            if (string.IsNullOrEmpty(pathToJobFile))
            {
                Logger.Log("Unable to find job file.", MessageType.Error);
            }
        }

        private static string BuildPathToJobFile()
        {
            // The job file sits in the default log directory under a fixed name, so every instance
            // and the static checks below find the same file.
            var defaultLogDir = new DefaultLogDirectoryManager(null, null).GetDefaultLogDirectory();

            defaultLogDir = Path.Combine(defaultLogDir, "HelpInstallerJobs.xml");
            return defaultLogDir;
        }

        /// <summary>
        ///     Checks, if the job file exists
        /// </summary>
        /// <returns>Returns true, if the job file exists</returns>
        public static bool JobFileExists()
        {
            // Static and free of the singleton, so it can be checked before Instance is built and
            // without the side effects of its constructor.
            var result = false;
            var pathToFile = BuildPathToJobFile();

            if (File.Exists(pathToFile))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        ///     Checks, if the job file has jobs
        /// </summary>
        /// <returns>Returns true, if the job file has jobs</returns>
        public static bool JobFileContainsJobs()
        {
            var result = false;
            var pathToFile = BuildPathToJobFile();

            if (File.Exists(pathToFile))
            {
                try
                {
                    // A file that cannot be loaded or parsed counts as having no jobs rather than
                    // throwing.
                    var document = XDocument.Load(pathToFile);
                    // The // axis matches Job elements at any depth, not just under the root.
                    var xElements = document.XPathSelectElements("//Job").ToList();
                    result = xElements.Any();
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            return result;
        }

        public static HelpInstallerJobManager Instance
        {
            get
            {
                // Not locked, so the first read must not race with another thread; Initialize
                // reads it first on the host thread.
                if (internalInstance == null)
                {
                    internalInstance = new HelpInstallerJobManager();
                }

                return internalInstance;
            }
        }

        /// <summary>
        ///     Deletes the job file
        /// </summary>
        public void DeleteJobFile()
        {
            try
            {
                // Failures are logged and swallowed, so shutdown goes on even if the file cannot
                // be removed.
                if (File.Exists(pathToJobFile))
                {
                    File.Delete(pathToJobFile);
                }
            }
            catch (Exception exception)
            {
                Logger.Log(exception, MessageType.Error);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the service has to be shut down or not
        /// </summary>
        public bool NeedToShutdown
        {
            get
            {
                // Queued jobs always keep the handler running, whatever the timeout says.
                if (JobQueue.Any())
                {
                    return false;
                }

                // Autostart mode shuts down on the first empty check; otherwise the idle timeout
                // decides, e.g. 300 seconds after the last activity.
                if (!JobQueue.Any() && AutostartMode)
                {
                    Logger.Log("All jobs processed and running in autostart mode: Shutting down.", MessageType.Info);
                    return true;
                }

                if (TimeoutReached)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        ///     Adds a job
        /// </summary>
        /// <param name="options">Options for the HelpInstaller</param>
        /// <param name="optionsServiceCallback">Callback function for HelpInstaller GUI</param>
        public void AddJob(HelpInstallerOptions options, IOptionsServiceCallback optionsServiceCallback)
        {
            try
            {
                // Read before the job is built so a bad timeout string falls back to 300 instead
                // of failing the add.
                timeoutSeconds = GetTimeout(options);

                // The arguments array is captured here, before the Validate substitution below, so
                // the stored job keeps the original options and Filepath stays empty.
                var job = new HelpInstallerJob(JobState.Initial, DateTime.Now, options.JobId,
                    options.HelpSetPath, options.ToCommandLineArgumentsArray());

                // A validate job with no help-set path gets the action name as its path, so the
                // log and console show "Validate Validate" instead of an empty file name.
                if (string.IsNullOrEmpty(options.HelpSetPath) && options.Action == Action.Validate)
                {
                    options.HelpSetPath = Action.Validate.ToString();
                }

                JobQueue.Enqueue(job);
                var jobCount = JobQueue.Count;

                var arguments = options.ToCommandLineArgumentsString();
                
                Logger.Log($"{jobCount} Jobs + new job: {arguments}", MessageType.Info);
                
                var action = options.Action;
                var filename = Path.GetFileName(options.HelpSetPath);
                
                Console.WriteLine($"New job: {action} {filename}");

                if (options.Mode == Mode.User)
                {
                    if (!(optionsServiceCallback is null))
                    {
                        // Dictionary.Add throws on a JobId that is already present; the job is
                        // then already queued, but the catch below skips the stopwatch restart.
                        JobProcessingCallbackDictionary.Add(job.JobId, optionsServiceCallback);
                        Logger.Log("Added callback for " + job.Filename + ": " + job.JobId, MessageType.Info);
                    }
                    else
                    {
                        Logger.Log("Skipped adding null callback for " + job.Filename + ": " + job.JobId, MessageType.Warn);
                    }
                }

                // Each new job resets the idle countdown to the full timeout.
                timeoutStopwatch.Restart();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, MessageType.Error);
            }
        }

        /// <summary>
        ///     Processes jobs
        /// </summary>
        public void ProcessJobs()
        {
            try
            {
                if (!JobQueue.Any())
                {
                    Logger.Log("No jobs to process.", MessageType.Info);
                    return;
                }

                // Saves the queue with the head job still in it, so a job that is running when the
                // process dies is read back on the next start.
                WriteJobFile();

                // Peeking instead of dequeuing keeps the job in the queue, and so in the file,
                // while it runs.
                if (!JobQueue.TryPeek(out var job))
                {
                    Logger.Log("Unable to peek job.", MessageType.Warn);
                    return;
                }

                timeoutStopwatch.Restart();

                // Enum values in the stored arguments match in any case; a failed parse yields
                // NotParsed, the cast gives null and the value is null.
                var helpInstallerOptions = (new Parser(s => s.CaseInsensitiveEnumValues = true).ParseArguments<HelpInstallerOptions>(job.Arguments) as Parsed<HelpInstallerOptions>)?.Value;
                var helpInstallerHandlerOptions = new HelpInstallerHandlerOptions();

                if (helpInstallerOptions == null)
                {
                    Logger.Log("Failed to parse job.", MessageType.Warn);
                    // The early return above leaves the job at the head of the queue, so the next
                    // pass retries it; a job that cannot be parsed is dropped so later jobs run.
                    JobQueue.TryDequeue(out _);
                    WriteJobFile();
                    return;
                }

                Logger.Log($"Successfully parsed job: {helpInstallerOptions.ToCommandLineArgumentsString()}",
                    MessageType.Info);

                var configurator =
                    new HelpInstallerConfigurator(Logger, helpInstallerHandlerOptions, helpInstallerOptions);
                var validConfiguration = configurator.ValidateConfiguration();

                if (validConfiguration)
                {
                    try
                    {
                        // When the help-set path has no file name, the action name is shown in its
                        // place.
                        var filename = string.IsNullOrEmpty(Path.GetFileName(configurator.HelpInstallerOptions.HelpSetPath))
                            ? configurator.HelpInstallerOptions.Action.ToString() : Path.GetFileName(configurator.HelpInstallerOptions.HelpSetPath);
                        
                        var message = $"Processing {filename} with parameters: " +
                                      Path.GetFileName(configurator.HelpInstallerOptions.ToCommandLineArgumentsString());
                        Logger.Log(message, MessageType.Info);
                        
                        Console.WriteLine($"Processing: {configurator.HelpInstallerOptions.Action} {filename}");

                        // The tray gets the action name with "ing" appended, the file name and the
                        // count that still includes this job.
                        Controller.TrayNotifier.SetCurrentHelpsetName(configurator.HelpInstallerOptions.Action + "ing", Path.GetFileName(configurator.HelpInstallerOptions.HelpSetPath), JobCount);

                        // License and Toolboxes file types go to the file installer; every other
                        // type goes to the shared help installer, which is given the configurator
                        // before Initialize and Execute.
                        if (configurator.HelpInstallerOptions.FileType == FileTypes.License.ToString() ||
                            configurator.HelpInstallerOptions.FileType == FileTypes.Toolboxes.ToString())
                        {
                            var fileInstaller =
                                new FileInstaller(Logger, configurator, jaldeviaCobriliPathBuilder);

                            if (fileInstaller.Initialize())
                            {
                                fileInstaller.Execute();
                            }
                            else
                            {
                                Logger.Log("Unable to initialize file installer.", MessageType.Error);
                            }
                        }
                        else
                        {
                            HelpInstallerHandler.HelpInstallerConfigurator = configurator;
                            HelpInstallerHandler.Initialize();
                            HelpInstallerHandler.Execute();
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failing job is only logged; it is still dequeued below so the queue
                        // moves on.
                        Logger.Log(
                            $"Unable to process job '{configurator.HelpInstallerOptions.HelpSetPath}'. Error: {exception}",
                            MessageType.Error);
                    }
                }
                else
                {
                    Logger.Log("Invalid configuration for: " + configurator.HelpInstallerOptions.HelpSetPath,
                        MessageType.Error);
                }

                // Runs whether the job succeeded, failed or had an invalid configuration, so every
                // job that parses is attempted exactly once.
                if (!JobQueue.TryDequeue(out job))
                {
                    Logger.Log("Unable to dequeue job.", MessageType.Warn);
                }
                else
                {
                    Logger.Log("Successfully dequeued job.", MessageType.Info);
                }

                // The options come from the configurator, so the user-mode check uses the parsed
                // arguments rather than the job record.
                CallbackHelpInstaller(configurator.HelpInstallerOptions, job);

                WriteJobFile();
                // Restarting after the job ends keeps a long job from using up the idle timeout.
                timeoutStopwatch.Restart();
            }
            catch (Exception exception)
            {
                Logger.Log(exception, MessageType.Error);
            }
        }

        private void CallbackHelpInstaller(HelpInstallerOptions options, HelpInstallerJob job)
        {
            try
            {
                // Only user-mode jobs registered a callback in AddJob, so others have nothing to
                // notify.
                if (options.Mode != Mode.User)
                {
                    return;
                }

                if (!JobProcessingCallbackDictionary.ContainsKey(job.JobId))
                {
                    Logger.Log("No callback key for: " + job.Filename, MessageType.Warn);
                    return;
                }

                var callbackService = JobProcessingCallbackDictionary[job.JobId];
                if (callbackService is null)
                {
                    Logger.Log("Callback for " + job.Filename + " is null.", MessageType.Warn);
                    return;
                }

                Logger.Log("Callback for " + job.Filename + ": " + job.JobId, MessageType.Info);
                // A failing client call is caught below and logged as a warning, so a missing
                // client does not stop job processing.
                callbackService.OptionsProcessedCallback();
            }
            catch (Exception exception)
            {
                Logger.Log("Callback failed: " + exception.Message, MessageType.Warn);
            }
        }

        /// <summary>
        ///     Reads the job XML file
        /// </summary>
        public void ReadJobFile()
        {
            try
            {
                XDocument document;

                // With no file yet, an empty root is written so later loads find a valid document,
                // and nothing is queued.
                if (!File.Exists(pathToJobFile))
                {
                    document = new XDocument();
                    document.Add(new XElement("HelpInstallerJobs"));
                    document.Save(pathToJobFile);
                    return;
                }

                document = XDocument.Load(pathToJobFile);

                var xElements = document.XPathSelectElements("//Job").ToList();
                foreach (var element in xElements)
                {
                    var state = element.Attribute("State")?.Value;
                    var added = element.Attribute("Added")?.Value;
                    var guid = element.Attribute("Guid")?.Value;
                    var file = element.Attribute("File")?.Value;
                    var arguments = element.Attribute("Arguments")?.Value;

                    // ReSharper disable once JoinDeclarationAndInitializer
                    var jobState = JobState.Initial;

                    if (!string.IsNullOrEmpty(state))
                    {
                        // Enum.Parse needs an exact member name here and throws otherwise, which
                        // stops reading the rest of the file.
                        jobState = (JobState) Enum.Parse(typeof(JobState), state);
                    }

                    // A missing or malformed Added value throws, so the loop stops and the file is
                    // not deleted.
                    var addedTime = DateTime.Parse(added);

                    if (!(arguments is null))
                    {
                        // Splitting on ";" with empty entries removed reverses WriteJobFile, e.g.
                        // "-a;b;" becomes ["-a", "b"].
                        var array = arguments.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries);

                        var job = new HelpInstallerJob(jobState, addedTime, guid, file, array);
                        JobQueue.Enqueue(job);
                    }
                    else
                    {
                        Logger.Log("Unable to read arguments from job file for: " + file, MessageType.Error);
                    }
                }

                // Loaded jobs now live only in memory until ProcessJobs writes the file again.
                File.Delete(pathToJobFile);

                Logger.Log(JobCount.ToString(), MessageType.Info);
                Logger.Log("Finished. Deleted job file.", MessageType.Info);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, MessageType.Error);
            }
        }

        /// <summary>
        ///     Writes the job XML file
        /// </summary>
        private void WriteJobFile()
        {
            try
            {
                // The file is always replaced whole with a snapshot of the current queue rather
                // than updated in place.
                if (File.Exists(pathToJobFile))
                {
                    File.Delete(pathToJobFile);
                }

                var document = new XDocument();
                document.Add(new XElement("HelpInstallerJobs"));

                // Enumerating a ConcurrentQueue walks a snapshot, so jobs added during the write
                // are not included and nothing throws.
                foreach (var job in JobQueue)
                {
                    var argumentsString = string.Empty;

                    // ReSharper disable once ForCanBeConvertedToForeach
                    for (var i = 0; i < job.Arguments.Length; i++)
                    {
                        // Empty arguments are dropped and each kept one is followed by ";", e.g.
                        // ["-a", "", "b"] becomes "-a;b;".
                        if (!string.IsNullOrEmpty(job.Arguments[i]))
                        {
                            argumentsString += job.Arguments[i] + ";";
                        }
                    }

                    var jobElement = new XElement("Job", new XAttribute("State", job.State),
                        new XAttribute("Added", job.Added), new XAttribute("Guid", job.JobId),
                        new XAttribute("File", job.Filepath), new XAttribute("Arguments", argumentsString));

                    // Root is the element added just above, so every job is written.
                    document.Root?.Add(jobElement);
                }

                Logger.Log(JobCount.ToString(), MessageType.Info);
                document.Save(pathToJobFile);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, MessageType.Error);
            }
        }

        private int GetTimeout(HelpInstallerOptions options)
        {
            try
            {
                // Empty or null gives 300; "60" gives 60; "abc" fails TryParse and also gives 300.
                if (string.IsNullOrEmpty(options.Timeout))
                {
                    return TimeoutSecondsDefault;
                }
                
                var success = int.TryParse(options.Timeout, out var value);

                if (success)
                {
                    return value;
                }

                return TimeoutSecondsDefault;
            }
            catch (Exception)
            {
                return TimeoutSecondsDefault;
            }
        }
    }
}
