using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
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
        /// fourth field of /proc/&lt;pid&gt;/stat; it is named after its program.
        /// </summary>
        public static Process CurrentParentProcess
        {
            get
            {
                try
                {
                    string stat = File.ReadAllText("/proc/" + Process.GetCurrentProcess().Id + "/stat");
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    return NamedAfterProgram(Process.GetProcessById(int.Parse(fields[1])));
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The process, or null when it is gone. Mono names a managed program's process after the
        /// runtime (mono-sgen); such a process is named after the .exe that it runs (from
        /// /proc/&lt;pid&gt;/cmdline), as Windows names it.
        /// </summary>
        public static Process NamedAfterProgram(Process process)
        {
            try
            {
                string program = File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0').Skip(1).FirstOrDefault(a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
                if (process.ProcessName.StartsWith("mono") && program != null)
                {
                    typeof(Process).GetField("process_name", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(process, Path.GetFileNameWithoutExtension(program));
                }

                return process;
            }
            catch (Exception)
            {
                return null;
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
