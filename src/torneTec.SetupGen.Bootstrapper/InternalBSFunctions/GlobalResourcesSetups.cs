using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using torneTec.SetupGen.Bootstrapper.DataStores;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper.InternalBSFunctions
{
    /// <summary>
    /// Runs the setups of global resources (e.g. the installation manager) that lie in folders
    /// of the search path, each by a cascaded bootstrapper.
    /// </summary>
    public static class GlobalResourcesSetups
    {
        /// <summary>
        /// Each target is { setup folder name, mode }: mode "1" installs all features of the
        /// setup, "2" repairs the product that its SetupInfo.xml names (MainProductCode). A
        /// missing setup folder throws; a failing setup throws when <paramref name="stopOnError"/>
        /// is set.
        /// </summary>
        public static void InstallGlobalResources(string[][] targets, bool stopOnError)
        {
            foreach (string[] target in targets)
            {
                string folder = Path.Combine(Globals.Properties.GetProperty("SearchPath") ?? string.Empty, target[0]);
                if (!Directory.Exists(folder))
                {
                    throw new DirectoryNotFoundException("Setup <" + folder + "> not found.");
                }

                string arguments = "2" == target[1]
                    ? "--cascaded --repair " + DataStores.Helpers.GetAttributeInfoFromXML(Path.Combine(folder, "SetupInfo.xml"), "MainProductCode")
                    : "--cascaded --install --all --msisearchpath \"" + folder + "\"";
                var startInfo = new ProcessStartInfo(Application.ExecutablePath, arguments) { UseShellExecute = false };
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    startInfo = new ProcessStartInfo("mono", "\"" + Application.ExecutablePath + "\" " + arguments) { UseShellExecute = false };
                }

                Logger.Instance.LogInfoMessage("Running the setup of <{0}>: {1}", target[0], arguments);
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    Logger.Instance.LogInfoMessage("The setup of <{0}> returned {1}.", target[0], process.ExitCode);
                    if (0 != process.ExitCode && stopOnError)
                    {
                        throw new InvalidOperationException("The setup of <" + target[0] + "> failed with " + process.ExitCode + ".");
                    }
                }
            }
        }
    }
}
