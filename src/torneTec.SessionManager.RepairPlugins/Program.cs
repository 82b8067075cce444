/*
 * Main parses the arguments with CommandLineParser, can point the log server at an extra log file,
 * and prints version or usage on request. For a command, it builds a session manager and finds
 * solution installation sets whose plugin assembly has a file major version below 2. The info
 * command only lists those files. The other commands first copy each file to a ".old" backup, then
 * may overwrite the file with embedded resource bytes and may delete the backup. Solution roots
 * come from an XML file under the common application data folder and are cached in a static list
 * on first use, and the process exit code is 0, -1 or -2.
 */
namespace torneTec.SessionManager.RepairPlugins
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Xml.Linq;

    using torneTec.SessionManager.Logging;
    using torneTec.SessionManagerInterfaces;
    using torneTec.SessionManagerInterfaces.Enums;

    using Microsoft.Win32;

    /// <summary>
    /// The main application.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Return code reporting successful command execution.
        /// </summary>
        private const int Success = 0;

        /// <summary>
        /// Return code reporting command line syntax errors.
        /// </summary>
        private const int SyntaxError = -1;

        /// <summary>
        /// Return code reporting general errors.
        /// </summary>
        private const int Error = -2;

        /// <summary>
        /// List of paths of existing solutions.
        /// </summary>
        private static List<string> solutionPaths;

        /// <summary>
        /// Read from the entry assembly's file on every access, with no caching. Main uses it for
        /// logging and ConsoleWriter.WriteVersionInfo prints it.
        /// </summary>
        internal static string FileVersion
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
            }
        }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <value>The product version.</value>
        internal static string ProductVersion
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).ProductVersion;
            }
        }

        /// <summary>
        /// Filled lazily on first access, which happens in CollectFilesToBeReplaced, and later
        /// accesses reuse the cached list. If collection failed, the field is null again, so the
        /// next access calls CollectSolutionPaths again.
        /// </summary>
        private static List<string> SolutionPaths
        {
            get
            {
                if (solutionPaths == null)
                {
                    solutionPaths = CollectSolutionPaths();
                }

                return solutionPaths;
            }
        }

        /// <summary>
        /// Main method of the RepairPlugins application. Processes command line input and executes
        /// listing, copying, processing and deleting of files.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        /// <returns>Return value.</returns>
        protected static int Main(string[] args)
        {
            // Stays Success unless parsing fails or an exception reaches the outer catch. Failures
            // handled in the inner per-file catch do not change it.
            int retVal = Success;

            // Appends a space after each argument, e.g. ["-Command:info", "-Help"] becomes
            // "-Command:info -Help ". The result is used only in log lines.
            string commandLineArguments = string.Empty;
            foreach (string commandLineArgument in args)
            {
                commandLineArguments = commandLineArguments + commandLineArgument + " ";
            }

            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.Main: Start. Command line arguments = " + commandLineArguments);
            LogItemServer.Instance.LogInfo("RepairPlugins: ProductVersion = " + ProductVersion + ", FileVersion = " + FileVersion);
            try
            {
                CommandLineParser commandLineParser = new CommandLineParser(args);
                // On a parse failure nothing else runs: the parser's message is printed and -1 is
                // returned at once, so the end log line below is not written.
                if (!commandLineParser.Parse())
                {
                    ConsoleWriter.WriteText(commandLineParser.ParseError);
                    retVal = SyntaxError;
                    LogItemServer.Instance.LogError("An error occurred at method torneTec.SessionManager.RepairPlugins.Program.Main: " + "Method will return with exit code " + retVal + ".");
                    return retVal;
                }

                // Done before any command work, so the rest of the run is also written to the
                // extra file. The start and version lines are logged again so that this file has
                // them too.
                if (commandLineParser.LogFilePathRequested)
                {
                    LogItemServer.Instance.LogInfo("The LogFilePath will now be set to '" + commandLineParser.LogFilePath + "'.");
                    ((LogItemServer)LogItemServer.Instance).AdditionalLogFilePath = commandLineParser.LogFilePath;

                    LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.Main was called with these Command line arguments: " + commandLineArguments);
                    LogItemServer.Instance.LogInfo("RepairPlugins: ProductVersion = " + ProductVersion + ", FileVersion = " + FileVersion);
                }

                // Version, help and a command are not exclusive, because each flag is checked in
                // turn. One call can therefore print version and usage and then run a command.
                // With no arguments, the parser sets HelpRequested, so usage is printed.
                if (commandLineParser.VersionRequested)
                {
                    ConsoleWriter.WriteVersionInfo();
                }

                if (commandLineParser.HelpRequested)
                {
                    ConsoleWriter.WriteUsage();
                }

                // The parser accepts at most one of these four flags, so only one of the two
                // branches below runs.
                if (commandLineParser.CommandInfoRequested || commandLineParser.CommandExecuteRequested || commandLineParser.CommandExecuteCopyOriginalRequested || commandLineParser.CommandNoExecuteCopyOriginalRequested)
                {
                    // The file list is built the same way for every command; only what is done
                    // with it differs.
                    var sessionManager = CreateSesssionManager();
                    List<Tuple<FileInfo, byte[]>> filesToReplace = CollectFilesToBeReplaced(sessionManager);

                    if (commandLineParser.CommandInfoRequested)
                    {
                        if (filesToReplace.Count == 0)
                        {
                            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.Main (Command:info): There are no files to be replaced.");
                            ConsoleWriter.WriteText("There are no files to be replaced.");
                        }
                        else
                        {
                            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.Main (Command:info): The following files would be replaced with the appropriate command:");
                            ConsoleWriter.WriteText("No files will be replaced! The following files would be replaced with the appropriate command:");

                            foreach (var file in filesToReplace)
                            {
                                LogItemServer.Instance.LogInfo(file.Item1.FullName);
                                ConsoleWriter.WriteText(file.Item1.FullName);
                            }
                        }
                    }
                    else
                    {
                        if (filesToReplace.Count == 0)
                        {
                            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.Main: There are no files to be replaced.");
                            ConsoleWriter.WriteText("There are no files to be replaced.");
                        }
                        else
                        {
                            // execute replaces the file and deletes the backup, and
                            // executeCopyOriginal replaces it and keeps the backup.
                            // noExecuteCopyOriginal does neither, so only the ".old" copy is made.
                            bool isReplacement = commandLineParser.CommandExecuteRequested || commandLineParser.CommandExecuteCopyOriginalRequested;
                            bool isOriginalFileDeletion = commandLineParser.CommandExecuteRequested;

                            if (isReplacement)
                            {
                                LogItemServer.Instance.LogInfo("The following files will now be replaced:");
                                ConsoleWriter.WriteText("The following files will now be replaced:");

                                foreach (var file in filesToReplace)
                                {
                                    LogItemServer.Instance.LogInfo(file.Item1.FullName);
                                    ConsoleWriter.WriteText(file.Item1.FullName);
                                }
                            }

                            // Each file is handled separately. A failure inside the inner try is
                            // logged, the original is restored, and the loop moves on to the next
                            // file.
                            foreach (var file in filesToReplace)
                            {
                                ConsoleWriter.WriteText("Processing file " + file.Item1.FullName);
                                LogItemServer.Instance.LogInfo("Processing file " + file.Item1.FullName);

                                // For example, "...\SessionManagerPlugin.dll" is backed up as
                                // "...\SessionManagerPlugin.dll.old", and an existing backup is
                                // overwritten. The copy runs before the inner try, so if it
                                // throws, the outer catch ends the run with -2 and later files are
                                // not processed.
                                string destFileName = file.Item1.FullName + ".old";
                                file.Item1.CopyTo(destFileName, true);
                                LogItemServer.Instance.LogInfo("Copied file to " + destFileName);
                                FileInfo destFile = new FileInfo(destFileName);
                                // The backup is reported on the console only when it is kept. With
                                // execute it is logged here and then deleted below.
                                if (!isOriginalFileDeletion)
                                {
                                    ConsoleWriter.WriteText("Copied file to " + destFileName);
                                }

                                try
                                {
                                    if (isReplacement)
                                    {
                                        // Overwrites the plugin with the resource bytes paired
                                        // with it in CollectFilesToBeReplaced.
                                        File.WriteAllBytes(file.Item1.FullName, file.Item2);
                                        LogItemServer.Instance.LogInfo("Replaced file " + file.Item1.FullName);
                                    }

                                    // The deletion comes after the write, so the backup still
                                    // exists while the plugin is being overwritten.
                                    if (isOriginalFileDeletion)
                                    {
                                        LogItemServer.Instance.LogInfo("Deleting file " + destFile.FullName);
                                        ConsoleWriter.WriteText("Deleting file " + destFile.FullName);
                                        destFile.Delete();
                                        LogItemServer.Instance.LogInfo("Deleted file " + destFile.FullName);
                                        ConsoleWriter.WriteText("Deleted file " + destFile.FullName);
                                    }

                                    ConsoleWriter.WriteText("Processed file " + file.Item1.FullName);
                                    LogItemServer.Instance.LogInfo("Processed file " + file.Item1.FullName);
                                }
                                catch (Exception ex)
                                {
                                    LogItemServer.Instance.LogException(true, "An error occurred while processing file " + file.Item1.FullName, ex);

                                    LogItemServer.Instance.LogInfo("Trying to restore the original file.");
                                    // Copies the ".old" backup back over the plugin. This copy is
                                    // not inside any inner try, so if it throws, the outer catch
                                    // ends the run with -2.
                                    destFile.CopyTo(file.Item1.FullName, true);
                                    LogItemServer.Instance.LogInfo("Finished to restore the original file.");
                                    ConsoleWriter.WriteText("An error occurred. The original file will be kept.");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Catches any exception not handled per file, including those from session manager
                // creation or file collection, and sets the exit code to -2.
                LogItemServer.Instance.LogException(true, "An error occurred at method torneTec.SessionManager.RepairPlugins.Program.Main", exception);

                ConsoleWriter.WriteText("An error occurred. Program will exit now.");
                retVal = Error;
            }

            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.Main: End. Return value = " + retVal + ".");
            return retVal;
        }

        /// <summary>
        /// Initialize runs before the instance is returned, so CollectFilesToBeReplaced reads
        /// InstallationSets only after it has run.
        /// </summary>
        private static ISessionManager CreateSesssionManager()
        {
            ISessionManager sessionmanager = new InstallationSetServer();
            sessionmanager.Initialize();

            return sessionmanager;
        }

        /// <summary>
        /// Returns one pair per candidate: the plugin file and the bytes to write over it. A set
        /// qualifies only if it is of kind Solution and its RootDirectory is in SolutionPaths by
        /// exact, case-sensitive string match. Its plugin assembly must also exist at the fixed
        /// relative path and have a file major version below 2.
        /// </summary>
        private static List<Tuple<FileInfo, byte[]>> CollectFilesToBeReplaced(ISessionManager sessionManager)
        {
            var filesToBeReplaced = new List<Tuple<FileInfo, byte[]>>();

            foreach (IInstallationSet installationSet in sessionManager.InstallationSets)
            {
                if (installationSet.Type == InstallationSetKind.Solution && SolutionPaths.Contains(installationSet.RootDirectory))
                {
                    var pluginFilePath = installationSet.RootDirectory + "\\InstallationSet\\SessionManagerPlugins\\SessionManagerPlugin.dll";
                    if (File.Exists(pluginFilePath))
                    {
                        var fileVersionInfo = FileVersionInfo.GetVersionInfo(pluginFilePath);
                        if (fileVersionInfo.FileMajorPart < 2)
                        {
                            FileInfo pathInfo = new FileInfo(pluginFilePath);

                            filesToBeReplaced.Add(
                                new Tuple<FileInfo, byte[]>(
                                    pathInfo,
                                    Properties.Resources.Application_2_0_0_0));
                        }
                    }
                }
            }

            return filesToBeReplaced;
        }

        /// <summary>
        /// Reads the installation roots from CustomInstallationSets.xml. If the file is missing,
        /// the result is an empty list, so no set matches and nothing is replaced.
        /// </summary>
        private static List<string> CollectSolutionPaths()
        {
            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.CollectSolutionPaths: Start.");

            try
            {
                // Collection runs only while the field is still null, and the new list is assigned
                // to the field before it is filled.
                if (solutionPaths == null)
                {
                    solutionPaths = new List<string>();
                    var customInstallationSetsFile = InstallationSetServer.CommonApplicationDataFolder + @"\torneTec\CustomInstallationSets\CustomInstallationSets.xml";
                    if (File.Exists(customInstallationSetsFile))
                    {
                        var document = XElement.Load(customInstallationSetsFile);

                        // Only direct children of the root element named CustomInstallationSet are
                        // read. Each one needs an InstallationRoot attribute, otherwise reading
                        // Value throws and the catch below runs.
                        var solutions = document.Elements("CustomInstallationSet");

                        foreach (XElement solution in solutions)
                        {
                            var solutionPath = solution.Attribute("InstallationRoot").Value;

                            solutionPaths.Add(solutionPath);
                            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.CollectionSolutionPaths: Found solutions path '" + solutionPath + "'.");
                        }
                    }
                    else
                    {
                        LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.CollectSolutionPaths: No file CustomInstallationSets.xml found. No existing plugin will be modified.");
                    }
                }
            }
            catch (Exception exception)
            {
                // Discards the partly filled list, so the method returns null and the
                // SolutionPaths getter tries again on its next access.
                solutionPaths = null;
                LogItemServer.Instance.LogException(true, "An error occurred at method torneTec.SessionManager.RepairPlugins.Program.CollectSolutionPaths. No existing plugin will be modified.", exception);
            }

            LogItemServer.Instance.LogInfo("Method torneTec.SessionManager.RepairPlugins.Program.CollectSolutionPaths: End.");

            return solutionPaths;
        }
    }
}
