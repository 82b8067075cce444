/*
 * Sets up a throwaway machine under the temp folder, writes the installation-sets and custom-sets
 * files that point at set roots inside it, places plug-in files in those roots and runs
 * RepairPlugins.exe under mono with this machine's common application data folder; Dispose deletes
 * the whole tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using torneTec.SessionManager;
using Xunit;

namespace torneTec.Tests.SessionManagerCore
{
    /// <summary>
    /// A temp machine: the common application data folder with the installation sets file and
    /// CustomInstallationSets.xml, and the set roots beside it.
    /// </summary>
    internal sealed class MachineLayout : IDisposable
    {
        internal MachineLayout()
        {
            // A new GUID in N format per instance keeps the layouts of different tests apart.
            this.Root = Path.Combine(Path.GetTempPath(), "SessionManagerCore-" + Guid.NewGuid().ToString("N"));
            this.CommonAppData = Path.Combine(this.Root, "ProgramData");
            // Only the InstallationSets folder is made here; WriteCustomSets and PutPlugin create
            // their own folders.
            Directory.CreateDirectory(Path.Combine(this.CommonAppData, "torneTec", "InstallationSets"));
        }

        internal string Root { get; }

        internal string CommonAppData { get; }

        /// <summary>A plug-in of file version 1.0.0.0: the library itself.</summary>
        internal static string OldPlugin => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "torneTec.dll");

        internal static string RepairPluginsExe => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RepairPlugins.exe");

        internal string SetRoot(string name) => Path.Combine(this.Root, name);

        internal string PluginPath(string name) => Path.Combine(this.SetRoot(name), "InstallationSet", "SessionManagerPlugins", "SessionManagerPlugin.dll");

        /// <summary>Records the sets (name, kind) in the installation sets file.</summary>
        internal void WriteSets(params (string Name, string Kind, XElement[] Content)[] sets)
        {
            XElement root = new XElement("InstallationSets");
            foreach (var set in sets)
            {
                // Each call gives every set a new GUID, and the content elements become children
                // of the set.
                root.Add(new XElement("InstallationSet", new XAttribute("Guid", Guid.NewGuid()), new XAttribute("Type", set.Kind), new XAttribute("RootDirectory", this.SetRoot(set.Name)), new XAttribute("DisplayName", set.Name), set.Content));
                Directory.CreateDirectory(this.SetRoot(set.Name));
            }

            // Saving replaces any earlier file, so each call states the full list of sets.
            root.Save(Path.Combine(this.CommonAppData, "torneTec", "InstallationSets", "InstallationSets.xml"));
        }

        internal void WriteCustomSets(params string[] names)
        {
            string path = Path.Combine(this.CommonAppData, "torneTec", "CustomInstallationSets", "CustomInstallationSets.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            XElement root = new XElement("CustomInstallationSets");
            foreach (string name in names)
            {
                root.Add(new XElement("CustomInstallationSet", new XAttribute("InstallationRoot", this.SetRoot(name))));
            }

            root.Save(path);
        }

        internal void PutPlugin(string setName, string source)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(this.PluginPath(setName)));
            // Overwriting lets a test replace a plug-in that an earlier call placed.
            File.Copy(source, this.PluginPath(setName), true);
        }

        /// <summary>Starts RepairPlugins.exe as a user would, on this machine.</summary>
        internal (int ExitCode, string Output) Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + RepairPluginsExe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // MONO_IOMAP=all has Mono ignore case and separator differences in file paths.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The child process reads this layout rather than the machine's real folder.
            start.EnvironmentVariables[InstallationSetServer.CommonApplicationDataVariable] = this.CommonAppData;
            using (Process process = Process.Start(start))
            {
                // Reading the output to the end before waiting keeps a full pipe from blocking the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Linux exit codes run from 0 to 255, so codes above 127 map back to negatives:
                // 255 gives -1, 254 gives -2.
                return (process.ExitCode > 127 ? process.ExitCode - 256 : process.ExitCode, output);
            }
        }

        public void Dispose()
        {
            try
            {
                // An IOException on deletion is swallowed so cleanup does not fail the test.
                Directory.Delete(this.Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
