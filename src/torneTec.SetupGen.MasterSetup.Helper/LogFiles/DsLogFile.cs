using System;
using System.IO;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Helper.LogFiles
{
    /// <summary>
    /// The log files of the master setup: where they are written, moved and copied to.
    /// </summary>
    public static class DsLogFile
    {
        /// <summary>
        /// The extra folder (--logfolder) that receives a copy of the logs at the end.
        /// </summary>
        public static string AdditionalLogPath { get; private set; }

        private static string finalLogDir;

        public static void InitLogfile(string file)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            Logger.Instance.LogFile = file;
        }

        /// <summary>
        /// Moves the log files of the folder into the final one; the log goes on there.
        /// </summary>
        public static void MoveLogFiles(string sourceDir, string targetDir)
        {
            Directory.CreateDirectory(targetDir);
            if (Directory.Exists(sourceDir) && !string.Equals(System.IO.Path.GetFullPath(sourceDir), System.IO.Path.GetFullPath(targetDir), StringComparison.OrdinalIgnoreCase))
            {
                foreach (string file in Directory.GetFiles(sourceDir, "*.log"))
                {
                    string target = System.IO.Path.Combine(targetDir, System.IO.Path.GetFileName(file));
                    File.Copy(file, target, true);
                    File.Delete(file);
                    if (string.Equals(Logger.Instance.LogFile, file, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.Instance.LogFile = target;
                    }
                }
            }

            finalLogDir = targetDir;
        }

        /// <summary>
        /// Notes the extra folder; the logs go to &lt;folder&gt;\&lt;execution time&gt;.
        /// </summary>
        public static void AddLogfilePath(string logDir, string additionalFolder, string executionTime)
        {
            finalLogDir = logDir;
            AdditionalLogPath = System.IO.Path.Combine(additionalFolder, executionTime ?? string.Empty);
            Directory.CreateDirectory(AdditionalLogPath);
        }

        /// <summary>
        /// Copies the logs into the extra folder.
        /// </summary>
        public static void AddLogfiles()
        {
            if (string.IsNullOrEmpty(AdditionalLogPath) || string.IsNullOrEmpty(finalLogDir) || !Directory.Exists(finalLogDir))
            {
                return;
            }

            Directory.CreateDirectory(AdditionalLogPath);
            foreach (string file in Directory.GetFiles(finalLogDir, "*.log"))
            {
                File.Copy(file, System.IO.Path.Combine(AdditionalLogPath, System.IO.Path.GetFileName(file)), true);
            }
        }
    }

    /// <summary>
    /// The history of setup runs on this machine, one line a run.
    /// </summary>
    public static class DsGlobalLog
    {
        public static string GlobalLogFile => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "torneTecInstaller", "torneTec_SetupHistory.log");

        public static void CreateGlobalLogEntry(string releaseName, string setupName, string state, string logDir)
        {
            try
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(GlobalLogFile));
                File.AppendAllText(GlobalLogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}\t{releaseName}\t{setupName}\t{state}\t{logDir}{Environment.NewLine}");
            }
            catch (IOException ex)
            {
                Logger.Instance.LogWarningMessage("Could not write the setup history: " + ex.Message);
            }
        }
    }
}
