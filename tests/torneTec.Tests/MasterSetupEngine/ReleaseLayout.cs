/*
 * Builds a disposable release medium in a unique temporary folder and provides helpers to run its
 * master setup in a child process. The constructor writes the medium's MasterSetup folder
 * (resources, executable list, DVDInfo.xml) and, if asked, two product setup folders made by
 * Setup. Set supplies the product set definitions written into DVDInfo.xml. AddMasterSetup must be
 * called before RunSetup or Run, because it copies the host executable and the Setup launcher that
 * Run starts. Dispose removes the uninstall registry keys, the product data folders kept under
 * CommonApplicationData, and the temporary root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using torneTec.Tests.ProductBootstrapper;

namespace torneTec.Tests.MasterSetupEngine
{
    /// <summary>
    /// A release medium in a temp folder: MasterSetup\ with DVDInfo.xml, the EULA and readme, the
    /// list of conflicting programs, and one folder per product setup (SetupInfo.xml, the
    /// bootstrapper 056 and its sample package with the setup's codes). Beside it the program
    /// folders and the Windows Installer products of the machine. Registry keys and folders that
    /// the release leaves are removed at the end.
    /// </summary>
    internal sealed class ReleaseLayout : IDisposable
    {
        /// <summary>
        /// Fixed main product codes for Tool and Docs. Set, Setup, Dispose and
        /// SessionManagerAdapterTests all use them, so the product set features, the setup folders
        /// and the cleanup refer to the same products.
        /// </summary>
        internal static readonly Guid ToolMpc = new Guid("{5A1B2C30-0000-4000-8000-0000000000A0}");
        internal static readonly Guid DocsMpc = new Guid("{5A1B2C31-0000-4000-8000-0000000000B0}");

        /// <summary>
        /// toolRefused makes the Tool package one that the installer refuses. withSetups false
        /// leaves the medium with no product setups at all.
        /// </summary>
        internal ReleaseLayout(string masterSetupFolder = "MasterSetup", bool withSetups = true, bool toolRefused = false)
        {
            // A new GUID per layout, so layouts from different tests never share a folder.
            Root = Path.Combine(Path.GetTempPath(), "MasterSetupEngine-" + Guid.NewGuid().ToString("N"));
            // An id such as "MS1TEST-3f2a9c1b": the prefix plus the first 8 hex digits of a new
            // GUID. It names the uninstall key, the log folder and the installed copy's folder, so
            // each layout gets its own.
            DvdId = "MS1TEST-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            MasterSetupDir = Path.Combine(Root, "dvd", masterSetupFolder);
            // Creating Resources also creates dvd/<masterSetupFolder> and the temporary root above
            // it.
            Directory.CreateDirectory(Path.Combine(MasterSetupDir, "Resources"));
            File.WriteAllText(Path.Combine(MasterSetupDir, "Resources", "torneTec_EULA.rtf"), @"{\rtf1 License agreement of the test release.}");
            File.WriteAllText(Path.Combine(MasterSetupDir, "Resources", "Readme.rtf"), @"{\rtf1 Readme of the test release.}");
            // One entry for a running program with a GUI, for the setup's check for conflicting
            // programs.
            new XElement("ExecutableList", new XElement("Executable", new XAttribute("Name", "torneTecToolRunning.exe"), new XAttribute("Gui", "true"))).Save(Path.Combine(MasterSetupDir, "ExecutableList.xml"));
            foreach (string folder in new[] { "ProgramFiles", "ProgramFilesX86", "CommonFilesX86" })
            {
                Directory.CreateDirectory(Path.Combine(Root, folder));
            }

            var setups = new XElement("MsiSetups");
            if (withSetups)
            {
                // Tool is added first, then Docs. Each call creates the product's folder on the
                // medium and returns that product's entry in MsiSetups.
                setups.Add(Setup("Tool", ToolMpc, "torneTec Tool", toolRefused), Setup("Docs", DocsMpc, "torneTec Docs", false));
            }

            // The release description that the master setup reads. Paths are capped at 80
            // characters, and target folders containing "Windows" or "Temp" are rejected.
            new XElement("DVDInfo",
                new XElement("DvdId", DvdId),
                new XElement("DVDUIName", "torneTec Test Release"),
                new XElement("DVDVersion", "2.1.0"),
                new XElement("ItemNameSingular", "Product Set"),
                new XElement("ItemNamePlural", "Product Sets"),
                new XElement("MaxPathLength", "80"),
                new XElement("UnSupportedTargetDirWords", "Windows;Temp"),
                setups,
                new XElement("DsSelection", new XElement("DsProductSetDefinitions",
                    Set("Tool", "torneTec Tool", 120, new[] { "Docs" }, new[] { "ToolLicense" }, (ToolMpc, BootstrapperMachine.Core), (DocsMpc, BootstrapperMachine.Docs)),
                    Set("Docs", "torneTec Documentation", 30, new string[0], new string[0], (DocsMpc, BootstrapperMachine.Core)))),
                new XElement("DsEulaConfigurations", new XElement("DsEulaConfiguration",
                    new XElement("UniqueEulaName", "ToolLicense"), new XElement("NavigationName", "Tool License"), new XElement("DlgTitle", "ToolLicense"))))
                .Save(Path.Combine(MasterSetupDir, "DVDInfo.xml"));
        }

        internal string Root { get; }

        internal string DvdId { get; }

        /// <summary>
        /// The medium's root, the parent of MasterSetupDir. The Setup launcher and the product
        /// folders are placed here.
        /// </summary>
        internal string DvdRoot => Path.Combine(Root, "dvd");

        internal string MasterSetupDir { get; }

        internal string ProgramFiles => Path.Combine(Root, "ProgramFiles");

        internal string CommonFilesX86 => Path.Combine(Root, "CommonFilesX86");

        /// <summary>
        /// The file that Run passes to the child as WINDOWSINSTALLER_DATABASE. InstalledFeatures
        /// returns null until it exists.
        /// </summary>
        internal string ProductsFile => Path.Combine(Root, "Products.xml");

        /// <summary>The installed features of the product of that name, or null.</summary>
        internal string InstalledFeatures(string name) => File.Exists(ProductsFile) ? (string)XElement.Load(ProductsFile).Elements("Product").FirstOrDefault(p => (string)p.Attribute("Name") == name)?.Attribute("Features") : null;

        /// <summary>
        /// Copies the master setup (the engine's assemblies and the host as torneTec.MasterSetup.exe)
        /// into the medium, and a native launcher named Setup into its root (a copy of the shell:
        /// the master setup refuses a first install that Setup did not start).
        /// </summary>
        internal void AddMasterSetup()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // Every DLL in the test output is copied, overwriting any existing copy, so the host
            // finds the engine's assemblies next to it.
            foreach (string file in Directory.GetFiles(bin, "*.dll"))
            {
                File.Copy(file, Path.Combine(MasterSetupDir, Path.GetFileName(file)), true);
            }

            File.Copy(Path.Combine(bin, "MasterSetupHost.exe"), Path.Combine(MasterSetupDir, "torneTec.MasterSetup.exe"), true);
            // A copy of /bin/sh serves as the Setup launcher. Run invokes it with -c, so the shell
            // becomes the master setup's parent process, and chmod makes the copy executable
            // first.
            File.Copy("/bin/sh", Path.Combine(DvdRoot, "Setup"), true);
            Process.Start("chmod", "+x \"" + Path.Combine(DvdRoot, "Setup") + "\"").WaitForExit();
        }

        /// <summary>Starts the master setup of the medium through Setup; returns its exit code and output.</summary>
        internal (int ExitCode, string Output) RunSetup(params string[] args) => Run(Path.Combine(MasterSetupDir, "torneTec.MasterSetup.exe"), args);

        /// <summary>Writes an unattended configuration of this release (choices of the sets Tool and Docs) and returns its path.</summary>
        internal string WriteIni(string targetDirectory, bool tool, bool docs = false)
        {
            // A fixed name under Root, so a second call on the same layout overwrites the first
            // file.
            string ini = Path.Combine(Root, "setup.ini");
            // Booleans are written uppercase, for example tool true becomes "Tool=TRUE" and docs
            // false becomes "Docs=FALSE". UTF8Encoding(true) puts a byte order mark at the start
            // of the file.
            File.WriteAllText(ini, "[general]\nDVDId=" + DvdId + "\nTargetDirectory=" + targetDirectory + "\nRunInstallationManager=FALSE\nShutDownAfterSetupFinished=FALSE\n[productset_selection]\nTool=" + tool.ToString().ToUpper() + "\nDocs=" + docs.ToString().ToUpper() + "\n", new UTF8Encoding(true));
            return ini;
        }

        /// <summary>Starts that copy of the master setup through Setup; returns its exit code and output.</summary>
        internal (int ExitCode, string Output) Run(string masterSetupExe, params string[] args)
        {
            // The arguments are joined with single spaces. "exit $?" makes the shell exit with
            // mono's exit code, so the caller sees the master setup's own code.
            string command = "mono \"" + masterSetupExe + "\" " + string.Join(" ", args) + "; exit $?";
            // The command is passed as one single-quoted -c argument to the Setup copy of the
            // shell.
            var start = new ProcessStartInfo(Path.Combine(DvdRoot, "Setup"), "-c '" + command + "'")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Root,
            };
            // MONO_IOMAP=all makes Mono map Windows-style paths (backslashes, letter case) onto
            // the file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The child's program and common files folders point into the layout, so anything
            // installed stays under Root.
            start.EnvironmentVariables["ProgramW6432"] = ProgramFiles;
            start.EnvironmentVariables["ProgramFiles"] = Path.Combine(Root, "ProgramFilesX86");
            start.EnvironmentVariables["CommonProgramFiles"] = CommonFilesX86;
            start.EnvironmentVariables["WINDOWSINSTALLER_DATABASE"] = ProductsFile;
            using (Process process = Process.Start(start))
            {
                // All output is read before WaitForExit, so a child that fills the pipe cannot
                // block the wait.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        public void Dispose()
        {
            // Removes the uninstall keys of the release and of both products. Product codes are
            // written in braces and uppercase. The false argument lets a missing key pass without
            // an exception.
            foreach (string key in new[] { DvdId, ToolMpc.ToString("B").ToUpper(), DocsMpc.ToString("B").ToUpper() })
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + key, false);
            }

            // What the bootstrappers keep of the products.
            string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec");
            // For each product, two data folders are removed: torneTec/Setup/{CODE} with braces,
            // and torneTec/CODE without braces, both uppercase.
            foreach (Guid mpc in new[] { ToolMpc, DocsMpc })
            {
                foreach (string dir in new[] { Path.Combine(common, "Setup", mpc.ToString("B").ToUpper()), Path.Combine(common, mpc.ToString().ToUpper()) })
                {
                    if (Directory.Exists(dir))
                    {
                        Directory.Delete(dir, true);
                    }
                }
            }

            // The temporary root goes last, including the medium and the Products.xml file.
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
        }

        /// <summary>
        /// Creates one product's folder on the medium with its SetupInfo.xml, the bootstrapper
        /// files and a package made from the sample. It returns the DsMsiSetup element that links
        /// the folder to the product code in DVDInfo.xml.
        /// </summary>
        private XElement Setup(string folder, Guid mpc, string name, bool refused)
        {
            string dir = Path.Combine(DvdRoot, folder);
            Directory.CreateDirectory(dir);
            new XElement("SetupInfoXml",
                new XElement("MainProductCode", mpc),
                new XElement("DisplayName", name),
                new XElement("DisplayVersion", "2.1.0"),
                new XElement("DefaultTargetDir", folder),
                new XElement("CreationTimestamp", "2026-12-01 10:00:00"))
                .Save(Path.Combine(dir, "SetupInfo.xml"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // File.Copy without overwrite. It works because each layout's folders are new, but a
            // second call for the same folder would throw.
            foreach (string file in new[] { "Bootstrapper.exe", "torneTec.dll", "WindowsInstaller.dll", "CommandLine.dll" })
            {
                File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));
            }

            // A package that the Windows Installer refuses has no product code.
            File.WriteAllText(Path.Combine(dir, folder + ".msi"), File.ReadAllText(Path.Combine(bin, "../../../../../projects/Bootstrapper/sample/SampleProduct.msi"))
                .Replace("Sample Product", name).Replace("{7E2B4C60-1D3F-4A5B-8C9D-0E1F2A3B4C50}", mpc.ToString("B").ToUpper())
                .Replace("{5A3C1E20-6B7D-4E2F-9A10-3C5D7E9F1B21}", refused ? string.Empty : Guid.NewGuid().ToString("B").ToUpper()));
            // DvdFolder and MainProductCode tie this entry to the folder just written.
            return new XElement("DsMsiSetup", new XElement("DvdFolder", folder), new XElement("MainProductCode", mpc));
        }

        /// <summary>
        /// Builds one DsProductSet with a single instance, InstanceId "0". Each (Mpc, Feature) pair
        /// becomes one DsProductFeature. Empty arrays produce empty ProductSetDependencies and
        /// Eulas elements.
        /// </summary>
        private static XElement Set(string name, string uiName, int costMb, string[] dependencies, string[] eulas, params (Guid Mpc, string Feature)[] features)
        {
            return new XElement("DsProductSet",
                new XElement("UniqueProductSetName", name),
                new XElement("UiName", uiName),
                new XElement("UiDescription", uiName + " of the test release"),
                new XElement("DiskCostMb", costMb),
                new XElement("ProductSetDependencies", dependencies.Select(d => new XElement("string", d))),
                new XElement("Eulas", eulas.Select(e => new XElement("string", e))),
                new XElement("DsProductSetInstances", new XElement("DsProductSetInstance",
                    new XElement("InstanceId", "0"),
                    new XElement("UiName", uiName),
                    new XElement("DsProductFeatures", features.Select(f => new XElement("DsProductFeature", new XElement("MainProductCode", f.Mpc), new XElement("FeaturePath", f.Feature)))))));
        }
    }
}
