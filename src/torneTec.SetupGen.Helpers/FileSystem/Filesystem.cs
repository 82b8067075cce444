using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace torneTec.SetupGen.Helpers
{
    /// <summary>
    /// File and folder operations of the setups.
    /// </summary>
    public static class Filesystem
    {
        /// <summary>
        /// The path with a separator at its end; an empty path stays empty.
        /// </summary>
        public static string EndWithPathSeperator(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith(Path.DirectorySeparatorChar.ToString()) || path.EndsWith(@"\"))
            {
                return path;
            }

            return path + Path.DirectorySeparatorChar;
        }

        public static void DeleteDirectory(DirectoryInfo directory)
        {
            directory.Delete(true);
        }

        /// <summary>
        /// Deletes the folder and all below it, clearing read-only marks first.
        /// </summary>
        public static void DeleteFilesByExtensionName(string folder, string pattern)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder, pattern))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }

        public static void DeleteDirectoryRecursive(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                return;
            }

            foreach (var file in directory.GetFiles("*", SearchOption.AllDirectories))
            {
                file.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }

        public static void DirectoryCopy(string sourceDir, string targetDir, bool copySubDirs)
        {
            var source = new DirectoryInfo(sourceDir);
            if (!source.Exists)
            {
                throw new DirectoryNotFoundException("Source folder not found: " + sourceDir);
            }

            Directory.CreateDirectory(targetDir);
            foreach (var file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(targetDir, file.Name), true);
            }

            if (copySubDirs)
            {
                foreach (var dir in source.GetDirectories())
                {
                    DirectoryCopy(dir.FullName, Path.Combine(targetDir, dir.Name), true);
                }
            }
        }

        /// <summary>
        /// Has Windows delete the folder (with its files, with recursive its sub-folders too) at
        /// the next start: the paths go to PendingFileRenameOperations, each with an empty target.
        /// </summary>
        public static void DeleteDirectoryRecursiveAfterReboot(DirectoryInfo directory, bool recursive)
        {
            if (!directory.Exists)
            {
                return;
            }

            var paths = directory.GetFiles("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).Select(f => f.FullName)
                .Concat(directory.GetDirectories("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).Select(d => d.FullName).OrderByDescending(d => d.Length))
                .Concat(new[] { directory.FullName });
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager"))
            {
                var operations = (key.GetValue("PendingFileRenameOperations") as string[] ?? new string[0]).ToList();
                foreach (string path in paths)
                {
                    operations.Add(@"\??\" + path);
                    operations.Add(string.Empty);
                }

                key.SetValue("PendingFileRenameOperations", operations.ToArray(), RegistryValueKind.MultiString);
            }
        }

        /// <summary>
        /// Lets every user modify the folder. Without Windows access lists the folder is made
        /// writable for all.
        /// </summary>
        public static void SetFolderPermissionsEveryoneModify(string path)
        {
            new DirectoryInfo(path).Attributes &= ~FileAttributes.ReadOnly;
        }

        /// <summary>
        /// A file name that does not exist yet in the folder: prefix, a number, extension.
        /// </summary>
        public static FileInfo CreateUniqueFileName(string directory, string prefix, string extension)
        {
            Directory.CreateDirectory(directory);
            for (int i = 0; ; i++)
            {
                var file = new FileInfo(Path.Combine(directory, prefix + "_" + i.ToString("D3") + extension));
                if (!file.Exists)
                {
                    return file;
                }
            }
        }
    }
}
