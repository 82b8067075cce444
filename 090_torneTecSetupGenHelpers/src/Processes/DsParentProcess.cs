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
        /// fourth field of /proc/&lt;pid&gt;/stat. Mono names a managed program's process after
        /// the runtime (mono-sgen); the parent is named after its program, as Windows names it.
        /// </summary>
        public static Process CurrentParentProcess
        {
            get
            {
                try
                {
                    string stat = File.ReadAllText("/proc/" + Process.GetCurrentProcess().Id + "/stat");
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    Process parent = Process.GetProcessById(int.Parse(fields[1]));
                    string program = File.ReadAllText("/proc/" + parent.Id + "/cmdline").Split('\0').Skip(1).FirstOrDefault(a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
                    if (parent.ProcessName.StartsWith("mono") && program != null)
                    {
                        typeof(Process).GetField("process_name", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(parent, Path.GetFileNameWithoutExtension(program));
                    }

                    return parent;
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
