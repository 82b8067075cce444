/*
 * Looks up the Installation Manager's path in the machine's Add/Remove-Programs entries, then
 * either starts the program at once or registers it to start at the next logon. Both public
 * methods read ExecutablePath anew, so each call scans the registry again. Neither one throws when
 * the program is not found: each logs a warning and returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Helper.InstallationManager
{
    /// <summary>
    /// Starts the Installation Manager after the setup, now or at the next logon. It is found by
    /// its Add/Remove-Programs entry (display name "torneTec Installation Manager").
    /// </summary>
    public static class InstallationManager
    {
        public const string ExecutableName = "torneTec.InstallationManager.exe";
        private const string RunOnceKey = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";

        /// <summary>
        /// The installed program, or null.
        /// </summary>
        public static string ExecutablePath
        {
            get
            {
                using (RegistryKey uninstall = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false))
                {
                    // A missing Uninstall key gives an empty array, so the loop never runs and the
                    // property returns null. The entry is null-checked because OpenSubKey returns
                    // null for a subkey it cannot open.
                    foreach (string name in uninstall?.GetSubKeyNames() ?? new string[0])
                    {
                        using (RegistryKey entry = uninstall.OpenSubKey(name, false))
                        {
                            if ("torneTec Installation Manager".Equals(entry?.GetValue("DisplayName") as string, StringComparison.OrdinalIgnoreCase))
                            {
                                // The first entry whose DisplayName matches, ignoring case, wins.
                                // If that entry has no InstallLocation, the result is the bare
                                // file name, not null.
                                return System.IO.Path.Combine((entry.GetValue("InstallLocation") as string) ?? string.Empty, ExecutableName);
                            }
                        }
                    }
                }

                return null;
            }
        }

        public static void CreateInstallationManagerRunOnceKey()
        {
            string path = ExecutablePath;
            if (path == null)
            {
                Logger.Instance.LogWarningMessage("Installation Manager is not installed; it is not started at the next logon.");
                return;
            }

            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RunOnceKey))
            {
                // The quotes keep a path that contains spaces as one command. The value is written
                // without checking that the file exists, unlike in StartInstallationManagerGui.
                key.SetValue("torneTec Installation Manager", "\"" + path + "\"");
            }
        }

        public static void StartInstallationManagerGui()
        {
            string path = ExecutablePath;
            if (path == null || !File.Exists(path))
            {
                // When path is null, the message shows empty brackets.
                Logger.Instance.LogWarningMessage("Installation Manager not found: <" + path + ">");
                return;
            }

            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
