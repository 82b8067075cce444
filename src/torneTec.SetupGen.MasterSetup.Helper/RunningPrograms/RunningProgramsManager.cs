using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Helper.RunningPrograms
{
    /// <summary>
    /// Finds the running programs that an installation must not run beside. ExecutableList.xml
    /// names them: &lt;Executable Name="x.exe" Gui="true|false"/&gt; elements.
    /// </summary>
    public class RunningProgramsManager
    {
        private static readonly RunningProgramsManager instance = new RunningProgramsManager();
        private List<(string Name, bool Gui)> executables = new List<(string, bool)>();

        public static RunningProgramsManager Instance => instance;

        public void ReadListOfExecutables(string file)
        {
            executables = XDocument.Load(file).Root.Elements("Executable")
                .Select(e => ((string)e.Attribute("Name"), (bool?)e.Attribute("Gui") ?? true)).ToList();
        }

        /// <summary>
        /// Running programs with a window; the user has to close them.
        /// </summary>
        public List<string> ConflictingGuiPrograms => Running(true).Select(p => p.ProcessName).Distinct().ToList();

        /// <summary>
        /// Running programs without a window; the setup ends them.
        /// </summary>
        public List<string> ConflictingGuiLessPrograms => Running(false).Select(p => p.ProcessName).Distinct().ToList();

        /// <summary>
        /// Ends the windowless programs; false when one could not be ended.
        /// </summary>
        public bool KillConflictingGuilessPrograms()
        {
            bool result = true;
            foreach (Process process in Running(false))
            {
                try
                {
                    Logger.Instance.LogTraceMessage("Ending " + process.ProcessName + " (" + process.Id + ")");
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogWarningMessage("Could not end " + process.ProcessName + ": " + ex.Message);
                    result = false;
                }
            }

            return result;
        }

        private IEnumerable<Process> Running(bool gui)
        {
            return executables.Where(e => e.Gui == gui).SelectMany(e => torneTec.SetupGen.Helpers.Processes.RunningPrograms.Find(e.Name));
        }
    }
}
