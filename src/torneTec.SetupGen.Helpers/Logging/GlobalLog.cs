using System;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace torneTec.SetupGen.Helpers.GlobalLogging
{
    /// <summary>
    /// The installation history of all setups: one CSV line per setup run in
    /// torneTec_InstallationHistoryLog.csv of the common application data folder.
    /// </summary>
    public class GlobalLog
    {
        public static string HistoryLogFile =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec", "torneTec_InstallationHistoryLog.csv");

        /// <summary>
        /// Appends "time;name;type;kind;user;logDir"; the file gets a header line when it is new.
        /// </summary>
        public void CreateGlobalLogEntry(string displayName, string type, string setupKind, string logDir)
        {
            string file = HistoryLogFile;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var line = new StringBuilder();
            if (!File.Exists(file))
            {
                line.AppendLine("Time;Name;Type;Kind;User;LogDir");
            }

            line.AppendLine(string.Join(";", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                displayName, type, setupKind, Environment.UserName, logDir));
            File.AppendAllText(file, line.ToString(), Encoding.UTF8);
        }
    }
}

namespace torneTec.SetupGen.Helpers.Logging
{
    /// <summary>
    /// The temporary log folder of the running bootstrapper, kept in the registry
    /// (HKLM\SOFTWARE\torneTec\Setup, value BsLogDir) for the processes that it starts.
    /// </summary>
    public static class LogInfoForRegistry
    {
        private const string SetupKey = @"SOFTWARE\torneTec\Setup";
        private const string ValueName = "BsLogDir";

        public static string GetRegistryInfoForLog()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SetupKey, false))
            {
                return key?.GetValue(ValueName) as string;
            }
        }

        public static void SetRegistryInfoForLog(string logDir)
        {
            if (null == logDir)
            {
                RemoveRegistryInfoForLog();
                return;
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SetupKey))
            {
                key.SetValue(ValueName, logDir, RegistryValueKind.String);
            }
        }

        public static void RemoveRegistryInfoForLog()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SetupKey, true))
            {
                key?.DeleteValue(ValueName, false);
            }
        }
    }
}
