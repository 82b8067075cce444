using System;
using System.Diagnostics;
using System.IO;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Helpers.Processes
{
    /// <summary>
    /// The process that started this one.
    /// </summary>
    public static class DsParentProcess
    {
        /// <summary>
        /// The parent process, or null when it is gone or can't be found. The parent's id is the
        /// fourth field of /proc/&lt;pid&gt;/stat.
        /// </summary>
        public static Process CurrentParentProcess
        {
            get
            {
                try
                {
                    string stat = File.ReadAllText("/proc/" + Process.GetCurrentProcess().Id + "/stat");
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    return Process.GetProcessById(int.Parse(fields[1]));
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public static void LogParentProcessInfos()
        {
            Process parent = CurrentParentProcess;
            if (parent == null)
            {
                Logger.Instance.LogTraceMessage("No parent process information found.");
                return;
            }

            Logger.Instance.LogTraceMessage("Parent process: <{0}> id {1}", parent.ProcessName, parent.Id);
        }
    }
}
