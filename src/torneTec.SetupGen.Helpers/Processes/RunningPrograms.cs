using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Helpers.Processes
{
    /// <summary>
    /// The programs of a programs.txt list that are running. A line is "program.exe;type", the
    /// type GUI (the user has to close it) or GUIless (it may be ended).
    /// </summary>
    public static class RunningPrograms
    {
        /// <summary>
        /// The running programs of the type; false when the list can't be read.
        /// </summary>
        public static bool CheckRunningPrograms(string programsFile, string type, out IList<string> running)
        {
            running = new List<string>();
            string[] lines;
            try
            {
                lines = File.ReadAllLines(programsFile);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogWarningMessage("Can't read <{0}>: {1}", programsFile, ex.Message);
                return false;
            }

            foreach (string line in lines)
            {
                string[] parts = line.Split(';');
                if (2 == parts.Length && parts[1].Trim().Equals(type, StringComparison.OrdinalIgnoreCase)
                    && 0 != Find(parts[0].Trim()).Length)
                {
                    running.Add(parts[0].Trim());
                }
            }

            return true;
        }

        /// <summary>
        /// Ends the processes of the programs; failures are logged and skipped.
        /// </summary>
        public static void KillProceses(IList<string> programs)
        {
            foreach (string program in programs)
            {
                foreach (Process process in Find(program))
                {
                    try
                    {
                        Logger.Instance.LogInfoMessage("Ending process {0} ({1})", process.ProcessName, process.Id);
                        process.Kill();
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogWarningMessage("Can't end process {0}: {1}", program, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The processes of the program other than this one, a Mono process by the program that it
        /// runs (DsParentProcess.NamedAfterProgram).
        /// </summary>
        public static Process[] Find(string program)
        {
            int own = Process.GetCurrentProcess().Id;
            return Process.GetProcesses().Select(DsParentProcess.NamedAfterProgram)
                          .Where(p => p != null && p.Id != own && p.ProcessName.Equals(Path.GetFileNameWithoutExtension(program), StringComparison.OrdinalIgnoreCase)).ToArray();
        }
    }
}
