using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace torneTec.Tests.HelpDeskChain
{
    /// <summary>
    /// A help installation in a temp folder: the installation sets file names one help set, whose
    /// folder holds the sample mapping and its help files, and HelpDeskAccess\bin holds the help
    /// programs. The programs get their logs, port file and signals inside the folder too.
    /// </summary>
    internal sealed class HelpLayout : IDisposable
    {
        public HelpLayout(bool withMapping = true)
        {
            Root = Path.Combine(Path.GetTempPath(), "h1-" + Guid.NewGuid().ToString("N"));
            HelpSet = Path.Combine(Root, "HelpDesk", "Help", "2024-A");
            Bin = Path.Combine(Root, "HelpDesk", "HelpDeskAccess", "bin");
            Temp = Path.Combine(Root, "tmp");
            Logs = Path.Combine(Root, "logs");
            foreach (string dir in new[] { Path.Combine(HelpSet, "Main"), Path.Combine(HelpSet, "Online"), Bin, Temp, Logs, Path.Combine(Root, "appdata", "torneTec", "InstallationSets") })
                Directory.CreateDirectory(dir);

            if (withMapping)
                File.Copy(Path.Combine(Data, "HelpDeskMapping.hmap"), Path.Combine(HelpSet, "Main", "HelpDeskMapping.hmap"));
            File.WriteAllText(Path.Combine(HelpSet, "FirmwareManager.chm"), string.Empty);
            File.WriteAllText(Path.Combine(HelpSet, "Online", "torneTecHelpDesk.chm"), string.Empty);
            File.WriteAllText(Path.Combine(Root, "appdata", "torneTec", "InstallationSets", "InstallationSets.xml"),
                "<InstallationSets><InstallationSet Type=\"Help\" RootDirectory=\"" + HelpSet + "\" Release=\"RLS2024-A\" Version=\"1.0.0\" IsActive=\"true\" /></InstallationSets>");
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(f => f.EndsWith(".exe") || f.EndsWith(".dll")))
                File.Copy(file, Path.Combine(Bin, Path.GetFileName(file)));
        }

        public static string Data => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HelpDeskChain", "Data");

        public string Root { get; }

        public string HelpSet { get; }

        public string Bin { get; }

        public string Temp { get; }

        public string Logs { get; }

        /// <summary>
        /// The variables that point the session manager, the logs and the temp folder here.
        /// </summary>
        public IDictionary<string, string> Environment => new Dictionary<string, string>
        {
            ["TORNETEC_COMMONAPPDATA"] = Path.Combine(Root, "appdata"),
            ["TMPDIR"] = Temp,
            ["DS_HAL_TRACELOGFILEPATH_SENDER"] = Path.Combine(Logs, "sender.log"),
            ["DS_HAL_TRACELOGFILEPATH_RECEIVER"] = Path.Combine(Logs, "receiver.log"),
            ["DS_HAL_TRACELOGFILEPATH_HANDLER"] = Path.Combine(Logs, "handler.log"),
            ["DS_HAL_TRACELOGFILEPATH_VIEWERS"] = Path.Combine(Logs, "viewers.log"),
        };

        /// <summary>
        /// Starts a program of the bin folder with mono, as a user would, in these variables.
        /// </summary>
        public Process Start(string program, string argument)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, program) + "\" \"" + argument + "\"") { UseShellExecute = false };
            foreach (var variable in Environment)
                start.EnvironmentVariables[variable.Key] = variable.Value;
            return Process.Start(start);
        }

        /// <summary>
        /// Waits up to 60 s for a log of the program whose lines contain the text, as often as given.
        /// </summary>
        public bool WaitForLog(string program, string text, int times = 1)
        {
            for (int i = 0; i < 600; i++)
            {
                foreach (string log in Directory.GetFiles(Logs, program + "_*.log"))
                {
                    using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        if (reader.ReadToEnd().Split(new[] { text }, StringSplitOptions.None).Length > times)
                            return true;
                    }
                }

                Thread.Sleep(100);
            }

            return false;
        }

        /// <summary>
        /// Ends the Handler and the viewers that the run started: their signal files hold their ids.
        /// </summary>
        public void Dispose()
        {
            foreach (string signal in Directory.GetFiles(Temp, "*.event"))
            {
                try
                {
                    Process.GetProcessById(int.Parse(File.ReadAllText(signal))).Kill();
                }
                catch (Exception)
                {
                }
            }

            Directory.Delete(Root, true);
        }
    }
}
