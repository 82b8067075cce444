using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// Helper functions of the bootstrapper: its logging folders, SetupInfo.xml, instance names,
    /// clean-up and the compact form of saved data.
    /// </summary>
    public static class Helpers
    {
        private const string SetupKey = @"SOFTWARE\torneTec\Setup";
        private static DateTime runStart = DateTime.Now;

        [Flags]
        public enum PathCheckFlags
        {
            NONE = 0,
            CHECK_READWRITEACESS = 1
        }

        /// <summary>
        /// The temporary logging folder of this run.
        /// </summary>
        public static string LoggingDirFullName { get; set; }

        /// <summary>
        /// The folder that the logs are copied to at the end (--logfolder), or null.
        /// </summary>
        public static string AdditionalLoggingDirFullName { get; set; }

        /// <summary>
        /// Creates the logging folder and starts this run's log file in it.
        /// </summary>
        public static void InitLogfile()
        {
            runStart = DateTime.Now;
            Directory.CreateDirectory(LoggingDirFullName);
            Logger.Instance.LogFile = Path.Combine(
                LoggingDirFullName,
                string.Format(CultureInfo.InvariantCulture, "BootStrapper_{0:yyyy-MM-dd_HH-mm-ss-fff}.log", runStart));
            Globals.Properties.AddDefaultProperty("_BsLogTMPDir", LoggingDirFullName);
        }

        /// <summary>
        /// The folder that the history log names for this run's logs.
        /// </summary>
        public static string GetLoggingDir()
        {
            return string.IsNullOrEmpty(AdditionalLoggingDirFullName) ? LoggingDirFullName : AdditionalLoggingDirFullName;
        }

        /// <summary>
        /// Copies the log files that this run wrote to the --logfolder folder.
        /// </summary>
        public static void CopyLogfiles()
        {
            if (string.IsNullOrEmpty(AdditionalLoggingDirFullName) || !Directory.Exists(LoggingDirFullName))
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(AdditionalLoggingDirFullName);
                foreach (string file in Directory.GetFiles(LoggingDirFullName, "*.log"))
                {
                    if (File.GetLastWriteTime(file) >= runStart)
                    {
                        File.Copy(file, Path.Combine(AdditionalLoggingDirFullName, Path.GetFileName(file)), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogWarningMessage("Can't copy the log files to <{0}>: {1}", AdditionalLoggingDirFullName, ex.Message);
            }
        }

        /// <summary>
        /// 0 when the folder can be used for the logs; 1 an invalid directory name, 2 invalid
        /// characters, 3 a path that is not supported, 4 no write access.
        /// </summary>
        public static int ValidateLogFilePath(string path, PathCheckFlags flags)
        {
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return 2;
            }

            string fullPath;
            try
            {
                fullPath = Path.GetFullPath(path);
            }
            catch (NotSupportedException)
            {
                return 3;
            }
            catch (Exception)
            {
                return 1;
            }

            if (0 != (flags & PathCheckFlags.CHECK_READWRITEACESS) && !File.Exists(fullPath))
            {
                try
                {
                    Directory.CreateDirectory(fullPath);
                    string probe = Path.Combine(fullPath, Guid.NewGuid().ToString("N") + ".tmp");
                    File.WriteAllText(probe, string.Empty);
                    File.Delete(probe);
                }
                catch (Exception)
                {
                    return 4;
                }
            }

            return 0;
        }

        /// <summary>
        /// The value of the attribute of the root element of the XML file, else of the first
        /// element that has it, else of the first element of that name (the master setup writes
        /// SetupInfo.xml with elements); an empty string when the file or the value is missing.
        /// </summary>
        public static string GetAttributeInfoFromXML(string fileName, string attributeName)
        {
            if (!File.Exists(fileName))
            {
                return string.Empty;
            }

            XElement root = XDocument.Load(fileName).Root;
            XAttribute attribute = root.DescendantsAndSelf().Select(e => e.Attribute(attributeName)).FirstOrDefault(a => null != a);
            XElement element = root.Descendants(attributeName).FirstOrDefault();
            return null != attribute ? attribute.Value : (null != element ? element.Value : string.Empty);
        }

        /// <summary>
        /// Deletes the folder of extracted archives (property _BsZipCacheDir), when there is one.
        /// </summary>
        public static void ClearUpZipCache()
        {
            DeleteDirectory(Globals.Properties.GetProperty("_BsZipCacheDir"));
        }

        /// <summary>
        /// Deletes the installed bootstrapper's folder after an uninstall.
        /// </summary>
        public static void ClearUpBootStrapper()
        {
            DeleteDirectory(Globals.Properties.GetProperty("InstalledBootstrapperPath"));
        }

        public static void ClearUpBootStrapperDir(string directory)
        {
            DeleteDirectory(directory);
        }

        public static void ClearUpInitialConfigDir(string directory)
        {
            DeleteDirectory(directory);
        }

        /// <summary>
        /// The existing folders that the PatchInstallerDir property lists (separated by ';').
        /// </summary>
        public static IList<string> GetPatchInstallerUninstallDirectories()
        {
            var result = new List<string>();
            foreach (string dir in (Globals.Properties.GetProperty("PatchInstallerDir") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string path = VariablePattern.ReplaceVariables(dir.Trim());
                if (Directory.Exists(path))
                {
                    result.Add(path);
                }
            }

            return result;
        }

        public static void RemovePathInstallerFiles(IList<string> directories)
        {
            foreach (string directory in directories)
            {
                DeleteDirectory(directory);
            }
        }

        /// <summary>
        /// Logs whether the media path can be reached; a lost connection fails the repair later.
        /// </summary>
        public static void RestoreConnectionForPath(string path)
        {
            Logger.Instance.LogTraceMessage("Media path <{0}> reachable: {1}", path, Directory.Exists(path));
        }

        /// <summary>
        /// Writes the bootstrapper's folder to the registry for the custom actions of the MSI
        /// files while they run.
        /// </summary>
        public static void SetPathExtensionRegistryValue()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SetupKey))
            {
                key.SetValue("BsPathExtension", AppDomain.CurrentDomain.BaseDirectory, RegistryValueKind.String);
            }
        }

        public static void RemovePathExtensionRegistryValue()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SetupKey, true))
            {
                if (null != key)
                {
                    key.DeleteValue("BsPathExtension", false);
                }
            }
        }

        /// <summary>
        /// Sets or clears the mark that lets the MSI files skip actions that ask the user; 0 on
        /// success.
        /// </summary>
        public static int SetIsActionRequired(bool bypass)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SetupKey))
                {
                    key.SetValue("BypassIActionRequired", bypass ? 1 : 0, RegistryValueKind.DWord);
                }

                return 0;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogWarningMessage("Can't set the action mark: {0}", ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// The instance name of the product that MAINPRODUCTCODE names: "instance" and the
        /// instance digit, e.g. "instance1".
        /// </summary>
        public static string GetDSActualInstanceName()
        {
            char digit = InstanceGuids.GetLastDigit(Globals.Properties.GetProperty("MAINPRODUCTCODE"));
            return "instance" + ('\0' == digit ? '0' : digit);
        }

        /// <summary>
        /// The suffix of the display name of an instance, e.g. "(Instance 2)"; empty for the first.
        /// </summary>
        public static string GetDisplayInstanceName(string mainProductCode)
        {
            char digit = InstanceGuids.GetLastDigit(mainProductCode);
            return ('0' == digit || '\0' == digit) ? string.Empty : "(Instance " + digit + ")";
        }

        /// <summary>
        /// The product code of the instance that MAINPRODUCTCODE names: the code with the
        /// instance digit in place of its last digit.
        /// </summary>
        public static string GetInstanceTransformedProductCode(string productCode)
        {
            char digit = InstanceGuids.GetLastDigit(Globals.Properties.GetProperty("MAINPRODUCTCODE"));
            if (string.IsNullOrEmpty(productCode) || '0' == digit || '\0' == digit)
            {
                return productCode;
            }

            return InstanceGuids.ReplaceLastDigit(productCode, digit);
        }

        /// <summary>
        /// A saved MSI path that no longer exists is looked up under the current MSI search path.
        /// </summary>
        public static string ReplaceMsiSearchPathInPathFileName(string pathFileName)
        {
            string msiSearchPath = Globals.Properties.GetProperty("MsiSearchPath");
            if (File.Exists(pathFileName) || string.IsNullOrEmpty(msiSearchPath))
            {
                return pathFileName;
            }

            string moved = Path.Combine(msiSearchPath, Path.GetFileName(pathFileName.Replace('\\', Path.DirectorySeparatorChar)));
            return File.Exists(moved) ? moved : pathFileName;
        }

        /// <summary>
        /// The text compressed and in Base64.
        /// </summary>
        public static string Compact(string text)
        {
            using (var buffer = new MemoryStream())
            {
                using (var zip = new DeflateStream(buffer, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    zip.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(buffer.ToArray());
            }
        }

        public static string Expand(string compactText)
        {
            using (var zip = new DeflateStream(new MemoryStream(Convert.FromBase64String(compactText)), CompressionMode.Decompress))
            using (var reader = new StreamReader(zip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static void DeleteDirectory(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }

            try
            {
                Logger.Instance.LogTraceMessage("Deleting directory <{0}>", directory);
                Directory.Delete(directory, true);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogWarningMessage("Can't delete directory <{0}>: {1}", directory, ex.Message);
            }
        }
    }
}
