using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using torneTec.SetupGen.Helpers.Processes;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Finds the running programs that an activation or extraction must not run beside. The list
    /// names them: <c>&lt;Executables&gt;&lt;Executable Name="x.exe" Gui="true|false"/&gt;&lt;/Executables&gt;</c>;
    /// programs with a window are for the user to close, the others are ended.
    /// </summary>
    public class RunningProgramsManager
    {
        private static readonly RunningProgramsManager instance = new RunningProgramsManager();

        private List<(string Name, bool Gui)> executables = new List<(string, bool)>();

        public static RunningProgramsManager Instance => instance;

        public void SetWhiteList(XDocument list)
        {
            this.executables = list.Root.Elements("Executable").Select(e => ((string)e.Attribute("Name"), (bool?)e.Attribute("Gui") ?? true)).ToList();
        }

        public List<string> ConflictingGuiPrograms => this.Running(true).Select(p => p.ProcessName).Distinct().ToList();

        /// <summary>
        /// Ends the windowless programs of the list; false when one could not be ended.
        /// </summary>
        public bool KillConflictingGuilessPrograms()
        {
            bool result = true;
            foreach (Process process in this.Running(false))
            {
                try
                {
                    SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Ending {process.ProcessName} ({process.Id}).", nameof(this.KillConflictingGuilessPrograms));
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.KillConflictingGuilessPrograms));
                    result = false;
                }
            }

            return result;
        }

        private IEnumerable<Process> Running(bool gui)
        {
            return this.executables.Where(e => e.Gui == gui).SelectMany(e => RunningPrograms.Find(e.Name));
        }
    }
}
