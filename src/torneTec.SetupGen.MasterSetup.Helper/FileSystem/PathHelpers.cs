using System;
using System.IO;
using Microsoft.Win32;

namespace torneTec.SetupGen.MasterSetup.Helper.FileSystem
{
    /// <summary>
    /// Normalizes target paths.
    /// </summary>
    public static class PathTransform
    {
        /// <summary>
        /// The path with its environment variables expanded and without trailing separators (a
        /// drive root such as C:\ keeps its one).
        /// </summary>
        public static string GetTransformedPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return path;
            }

            string expanded = Environment.ExpandEnvironmentVariables(path.Trim());
            string trimmed = expanded.TrimEnd('\\', '/');
            return trimmed.Length == 0 || trimmed.EndsWith(":") ? trimmed + expanded.Substring(trimmed.Length, Math.Min(1, expanded.Length - trimmed.Length)) : trimmed;
        }

        /// <summary>
        /// True when the path or a folder above it is a junction or symbolic link.
        /// </summary>
        public static bool GetIsReparsePoint(string path)
        {
            for (var dir = string.IsNullOrEmpty(path) ? null : new DirectoryInfo(path); dir != null; dir = dir.Parent)
            {
                if (dir.Exists && (dir.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Whether the setup can write to a folder.
    /// </summary>
    public static class ReadWriteAccess
    {
        /// <summary>
        /// Writes and deletes a file in the folder, or in the nearest folder above it that
        /// exists.
        /// </summary>
        public static bool CheckWriteAccess(string path)
        {
            var dir = new DirectoryInfo(path);
            while (dir != null && !dir.Exists)
            {
                dir = dir.Parent;
            }

            if (dir == null)
            {
                return false;
            }

            try
            {
                string probe = System.IO.Path.Combine(dir.FullName, "torneTec_" + Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Whether short (8.3) file names are made on a volume.
    /// </summary>
    public static class NameCreation
    {
        /// <summary>
        /// Reads NtfsDisable8dot3NameCreation: 0 makes them on every volume; 2 leaves it to the
        /// volume, here counted as made; 1 and 3 (and no value) count as not made.
        /// </summary>
        public static bool CheckIs8Dot3Enabled(string path)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\FileSystem", false))
            {
                object value = key?.GetValue("NtfsDisable8dot3NameCreation");
                return value != null && (Convert.ToInt32(value) == 0 || Convert.ToInt32(value) == 2);
            }
        }
    }

    /// <summary>
    /// Whether a file stands where a folder is wanted.
    /// </summary>
    public static class PathFileName
    {
        public static bool HasFileWithThisName(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }
    }

    /// <summary>
    /// Finds installations of the product family in a folder.
    /// </summary>
    public static class OtherInstallations
    {
        /// <summary>
        /// True when the folder or one above it is the install location of an installed
        /// torneTec product (an Add/Remove-Programs entry of publisher torneTec).
        /// </summary>
        public static bool FindDSInstallationInPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            string full = System.IO.Path.GetFullPath(path).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            using (RegistryKey uninstall = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false))
            {
                if (uninstall == null)
                {
                    return false;
                }

                foreach (string name in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey entry = uninstall.OpenSubKey(name, false))
                    {
                        string location = entry?.GetValue("InstallLocation") as string;
                        if (string.Equals(entry?.GetValue("Publisher") as string, "torneTec", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(location)
                            && full.StartsWith(System.IO.Path.GetFullPath(location).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}

namespace torneTec.SetupGen.MasterSetup.Helper.Path
{
    /// <summary>
    /// Compares paths.
    /// </summary>
    public static class PathParse
    {
        /// <summary>
        /// True when path is basePath or lies below it, ignoring case.
        /// </summary>
        public static bool IsPartOfPath(string basePath, string path)
        {
            if (string.IsNullOrEmpty(basePath) || string.IsNullOrEmpty(path))
            {
                return false;
            }

            char[] separators = { '\\', '/' };
            string b = basePath.TrimEnd(separators).Replace('/', '\\');
            string p = path.TrimEnd(separators).Replace('/', '\\');
            return p.Equals(b, StringComparison.OrdinalIgnoreCase) || p.StartsWith(b + "\\", StringComparison.OrdinalIgnoreCase);
        }
    }
}
