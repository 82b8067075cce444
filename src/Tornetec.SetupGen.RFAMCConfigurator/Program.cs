/*
 * Adds a file name as a line to a UTF-16 text file named RFAMCCFG.dat in a directory given on the
 * command line, or removes it from that file. Main parses the arguments with CmdArgParser and
 * picks a log folder from an HKLM registry value or the tmp folder. It then checks cfg and f, sets
 * DeleteMode from del or r, and calls InsertIntoTextFile or RemoveFromTextFile on the path built
 * by ConstructConfigFileName. Progress goes through LogMessage to RFAMCCollector.log unless NoLog
 * is set, and each rejected input or failure sets its own exit code from 1 to 5.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;

namespace Tornetec.SetupGen.RFAMCConfigurator
{
    /// <summary>
    /// This program inserts a file name into, or removes it from, the RFAMC
    /// configuration file in a given directory.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Set when a del or r key is present and selects removal instead of insertion; Main resets
        /// it to false before parsing.
        /// </summary>
        private static bool DeleteMode { get; set; }

        /// <summary>
        /// The log file
        /// </summary>
        private static string LogFileName { get; set; }

        /// <summary>
        /// While true, LogMessage and the logging half of Usage return without writing; it stays
        /// false when the log folder already exists.
        /// </summary>
        private static bool NoLog { get; set; }

        /// <summary>
        /// Returns the registry key to the log path.
        /// </summary>
        private static string LogKey => "Software\\torneTec\\Tools\\Install";

        /// <summary>
        /// Returns the name of the registry value for the log file.
        /// </summary>
        private static string LogValueName => "TempLogDir";

        public static void Main(string[] args)
        {
            // Keys lose their leading "-", "--" or "/", so "-cfg:C:\dir" gives key "cfg" with the
            // list ["C:\dir"]; Hashtable lookups are case-sensitive, so "-CFG" does not match
            // "cfg".
            CmdArgParser cmdArgs = new CmdArgParser(args);
            DeleteMode = false;

            // The process-level tmp variable is preferred; Path.GetTempPath is used only when it
            // is unset or empty.
            string tempDir = Environment.GetEnvironmentVariable("tmp", EnvironmentVariableTarget.Process);
            if (string.IsNullOrEmpty(tempDir))
            {
                tempDir = Path.GetTempPath();
            }

            string tmpDir = string.Empty;
            try
            {
                // A missing key yields null through the null-conditionals, and a missing value
                // leaves tmpDir null, so both fall back to a torneTecInstaller folder under
                // tempDir.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(LogKey);
                tmpDir = key?.GetValue(LogValueName)?.ToString();
                key?.Close();
                if (tmpDir == null)
                {
                    tmpDir = Path.Combine(tempDir, "torneTecInstaller");
                }
            }
            catch (SecurityException)
            {
                // These handlers build the folder from the tmp variable directly instead of from
                // tempDir.
                tmpDir = Environment.GetEnvironmentVariable("tmp", EnvironmentVariableTarget.Process);
                tmpDir = Path.Combine(tmpDir, "torneTecInstaller");
            }
            catch (ObjectDisposedException)
            {
                tmpDir = Environment.GetEnvironmentVariable("tmp", EnvironmentVariableTarget.Process);
                tmpDir = Path.Combine(tmpDir, "torneTecInstaller");
            }
            catch (IOException)
            {
                tmpDir = Environment.GetEnvironmentVariable("tmp", EnvironmentVariableTarget.Process);
                tmpDir = Path.Combine(tmpDir, "torneTecInstaller");
            }
            catch (UnauthorizedAccessException)
            {
                tmpDir = Environment.GetEnvironmentVariable("tmp", EnvironmentVariableTarget.Process);
                tmpDir = Path.Combine(tmpDir, "torneTecInstaller");
            }

            // Ensure the log folder exists
            if (!string.IsNullOrEmpty(tmpDir))
            {
                if (!Directory.Exists(tmpDir))
                {
                    try
                    {
                        // NoLog is raised before the attempt and cleared only after success, so
                        // any of the catches below leaves logging off for the rest of the run.
                        NoLog = true;
                        Directory.CreateDirectory(tmpDir);
                        NoLog = false;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        Console.Error.WriteLine(string.Format("The user is not allowed to create the directory '{0}'", tmpDir));
                        NoLog = true;
                    }
                    catch (IOException iOException)
                    {
                        Console.Error.WriteLine(iOException.Message);
                        NoLog = true;
                    }
                    catch (ArgumentException argumentException)
                    {
                        Console.Error.WriteLine(argumentException.Message);
                        NoLog = true;
                    }
                    catch (NotSupportedException notSupportedException)
                    {
                        Console.Error.WriteLine(notSupportedException.Message);
                        NoLog = true;
                    }
                }
            }

            // If the registry value was an empty string, tmpDir stays empty and the log becomes
            // "RFAMCCollector.log" relative to the current directory.
            LogFileName = Path.Combine(tmpDir, "RFAMCCollector.log");
            string cmdLine;

            // The version line, then the raw arguments, then an empty separator line open each
            // run's log entries.
            LogFileVersion();
            cmdLine = "Command Line Arguments: " + string.Join(" ", args);
            LogMessage(cmdLine);
            LogMessage(string.Empty);
            // Help is checked before any validation, so "-h" alone prints usage and leaves the
            // exit code at 0.
            if ((cmdArgs["h"] != null) || (cmdArgs["help"] != null) || (cmdArgs["?"] != null))
            {
                Usage();
                return;
            }
            // An absent key makes the indexer return null, and the null-conditional turns that
            // into null, giving exit code 1.
            if (cmdArgs["cfg"]?[0] == null)
            {
                Usage();
                LogMessage("Missing or incorrect parameter cfg.");
                Environment.ExitCode = 1;
                return;
            }
            if (cmdArgs["f"]?[0] == null)
            {
                Usage();
                LogMessage("Missing or incorrect parameter f.");
                Environment.ExitCode = 2;
                return;
            }
            // "-f:" splits into an empty value, so the key exists but this check rejects it with
            // exit code 3.
            if (string.IsNullOrEmpty(cmdArgs["f"][0].ToString()))
            {
                Usage();
                LogMessage("The value of the file name parameter must not be empty.");
                Environment.ExitCode = 3;
                return;
            }
            // Only the key's presence matters; "-del" with no value is stored with an empty list
            // and still enables removal.
            if ((cmdArgs["del"] != null) || (cmdArgs["r"] != null))
            {
                DeleteMode = true;
            }

            // Ensure the config path exists
            if (!DeleteMode)
            {
                string configFile = cmdArgs["cfg"][0].ToString();

                // The directory is created only when inserting; in delete mode a missing directory
                // shows up below as exit code 4.
                DirectoryInfo configDirectory = new DirectoryInfo(configFile);
                if (!configDirectory.Exists)
                {
                    configDirectory.Create();
                    LogMessage("Created directory " + configDirectory.FullName);
                }
            }

            try
            {
                // The same cfg value is turned into the file path for both modes.
                string configFile = ConstructConfigFileName(cmdArgs["cfg"][0].ToString());

                if (!DeleteMode)
                {
                    LogMessage(string.Format("Adding '{0}' to configuration file '{1}'", cmdArgs["f"][0], configFile));
                    InsertIntoTextFile(configFile, cmdArgs["f"][0].ToString());
                }
                else
                {
                    LogMessage(string.Format("Removing {0} from configuration file '{1}'", cmdArgs["f"][0], configFile));

                    // RemoveFromTextFile would return silently on a missing file, so this check is
                    // what reports it, and the early return skips the "Finished." lines.
                    if (!File.Exists(configFile))
                    {
                        LogMessage(string.Format("The configuration file '{0}' does not exist.", configFile));
                        Environment.ExitCode = 4;
                        return;
                    }

                    RemoveFromTextFile(configFile, cmdArgs["f"][0].ToString());
                }
            }
            catch (IOException ex)
            {
                if (ex.InnerException != null)
                {
                    LogMessage(ex.InnerException.Message);
                }
                LogMessage(ex.Message);
                Environment.ExitCode = 5;
            }

            LogMessage("Finished.");
            Console.WriteLine("Finished.");
        }

        /// <summary>
        /// Usage always goes to the console and is copied to the log only when logging is on.
        /// </summary>
        private static void Usage()
        {
            Console.WriteLine("(c) 2018, torneTec GmbH. All rights reserved.");
            Console.WriteLine("Usage:");
            Console.WriteLine("RFAMCConfigurator [-h, -help, -?] displays this usage message.");
            Console.WriteLine("RFAMCConfigurator -cfg:<configfiledirectory> -f:<filename> inserts the filename into the config file in the given directory.");
            Console.WriteLine("RFAMCConfigurator -[del,r] -cfg:<configfiledirectory> -f:<filename> removes the filename from the config file in the given directory.");

            if (NoLog) return;

            LogMessage("(c) 2018, torneTec GmbH. All rights reserved.");
            LogMessage("Usage:");
            LogMessage("RFAMCConfigurator [-h, -help, -?] displays this usage message.");
            LogMessage("RFAMCConfigurator -cfg:<configfiledirectory> -f:<filename> inserts the filename into the config file in the given directory.");
            LogMessage("RFAMCConfigurator -[del,r] -cfg:<configfiledirectory> -f:<filename> removes the filename from the config file in the given directory.");
        }

        /// <summary>
        /// Constructs the config file name from given directory.
        /// </summary>
        /// <param name="configDirectory"></param>
        /// <returns></returns>
        private static string ConstructConfigFileName(string configDirectory)
        {
            // Strips embedded newline sequences, so "C:\cfg" followed by a line break becomes
            // "C:\cfg\RFAMCCFG.dat".
            string result = configDirectory;
            result = result.Replace(Environment.NewLine, string.Empty);

            return Path.Combine(result, "RFAMCCFG.dat");
        }

        /// <summary>
        /// If the file name is not found, it will be inserted into the text file.
        /// If the text file does not exist, it will be created.
        /// </summary>
        /// <param name="configFile"></param>
        /// <param name="fileName"></param>
        private static void InsertIntoTextFile(string configFile, string fileName)
        {
            // The file is read and written as UTF-16 (Encoding.Unicode), so every line read here
            // compares against text written the same way.
            if (File.Exists(configFile))
            {
                // This is a case-insensitive whole-line match, so "abc" does not count as present
                // when the file contains only "abcdef".
                bool found = File.ReadLines(configFile, Encoding.Unicode).Any(line => string.Equals(line, fileName, StringComparison.CurrentCultureIgnoreCase));
                // An existing match ends the call without writing, so repeated inserts of the same
                // name add one line only.
                if (found) return;

                TextWriter writer = new StreamWriter(configFile, true, Encoding.Unicode);
                writer.WriteLine(fileName);
                writer.Close();
            }
            else
            {
                // FileMode.Create makes a new file holding just this one line.
                using (StreamWriter write = new StreamWriter(File.Open(configFile, FileMode.Create), Encoding.Unicode))
                {
                    write.WriteLine(fileName);
                    write.Close();
                }
            }
        }

        /// <summary>
        /// Removes all lines from a configuration file which equal fileName.
        /// </summary>
        /// <param name="configFile">The name of the configuration file.</param>
        /// <param name="fileName">The text of the lines that shall be removed.</param>
        private static void RemoveFromTextFile(string configFile, string fileName)
        {
            if (!File.Exists(configFile)) return;

            // GetTempFileName creates an empty file in the user's temp folder that receives the
            // filtered lines.
            string tempFileName = Path.GetTempFileName();

            // Removal uses the same whole-line match as insertion, so every line equal to fileName,
            // in any letter case, is removed and a longer name that starts with it stays.
            IEnumerable<string> lines = File.ReadLines(configFile, Encoding.Unicode).Where(l => !string.Equals(l, fileName, StringComparison.CurrentCultureIgnoreCase));
            // The lazy query is consumed here, so the config file is read while the temp file is
            // written; the original is deleted only after the filtered copy is complete.
            File.WriteAllLines(tempFileName, lines, Encoding.Unicode);

            File.Delete(configFile);
            // The temp file is moved into place under the config file's name.
            File.Move(tempFileName, configFile);
        }


        /// <summary>
        /// Every error is caught and written to standard error, so logging never stops the run or
        /// changes the exit code.
        /// </summary>
        private static void LogMessage(string msg)
        {
            try
            {
                if (NoLog) return;

                if (File.Exists(LogFileName))
                {
                    // A read-only log would make the append below fail, so that single flag is
                    // cleared first and the other attributes are kept.
                    FileAttributes attribs = File.GetAttributes(LogFileName);
                    if ((attribs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        attribs = RemoveAttribute(attribs, FileAttributes.ReadOnly);
                        File.SetAttributes(LogFileName, attribs);
                    }
                }
                using (StreamWriter write = new StreamWriter(LogFileName, true, Encoding.Unicode))
                {
                    // The "G" format uses the current culture's short date and long time before
                    // the message.
                    string logStr = string.Format("{0:G} {1}", DateTime.Now, msg);
                    try
                    {
                        write.WriteLine(logStr);
                    }
                    catch (IOException iOException)
                    {
                        Console.Error.WriteLine(iOException.Message);
                    }
                    write.Close();
                }
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                Console.Error.WriteLine(unauthorizedAccessException.Message);
            }
            catch (IOException iOException)
            {
                Console.Error.WriteLine(iOException.Message);
            }
            catch (ArgumentException argumentException)
            {
                Console.Error.WriteLine(argumentException.Message);
            }
            catch (SecurityException securityException)
            {
                Console.Error.WriteLine(securityException.Message);
            }
        }

        /// <summary>
        /// Logs the executing assembly's file name and its file version, separated by a tab, as the
        /// first line of each run.
        /// </summary>
        private static void LogFileVersion()
        {
            // Get the path and file name of our assembly
            var assemblyFile = Assembly.GetExecutingAssembly();

            // Use the file name to load some version information.
            var verInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyFile.Location);

            FileInfo fileInfo = new FileInfo(assemblyFile.Location);

            string diagMsg = string.Format("Name: {0}\tVersion: {1}", fileInfo.Name, verInfo.FileVersion);
            LogMessage(diagMsg);
        }

        /// <summary>
        /// Masks out the given flags, for example ReadOnly|Archive (1|32 = 33) &amp; ~1 gives 32,
        /// leaving Archive set.
        /// </summary>
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }
    }
}
