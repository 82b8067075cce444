/*
 * Builds a disposable installation environment under a unique temp folder. It holds a media folder
 * with a SetupInfo.xml and an XML product database named Product.msi, plus paths for the
 * installed-products file and the common application data. Run starts Bootstrapper.exe under mono
 * with environment variables that point its temp folder, product database and common application
 * data into that folder, then gathers the log files it wrote. InstalledFeatures and OpenArpEntry
 * inspect the result afterwards. Dispose removes the uninstall registry key, settings folders
 * under the machine's real common application data, and the whole root folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using torneTec.SessionManager;

namespace torneTec.Tests.ProductBootstrapper
{
    /// <summary>
    /// A temp machine for Bootstrapper.exe: its own temp folder, Windows Installer product file
    /// and common application data, and a release medium with one product (SetupInfo.xml and an
    /// MSI file of the Windows Installer stand-in with the features Core and Docs).
    /// </summary>
    internal sealed class BootstrapperMachine : IDisposable
    {
        /// <summary>
        /// Feature names used both as Feature rows in Product.msi and as the only features
        /// WriteLoadFile writes.
        /// </summary>
        internal const string Core = "Core_8F1E2D3C4B5A69788796A5B4C3D2E1F0";
        internal const string Docs = "Docs_0F1E2D3C4B5A69788796A5B4C3D2E1F1";

        internal BootstrapperMachine(string extraMsiRows = "")
        {
            // The "N" GUID format gives a unique root per instance, so instances never share
            // files.
            this.Root = Path.Combine(Path.GetTempPath(), "ProductBootstrapper-" + Guid.NewGuid().ToString("N"));
            this.Media = Path.Combine(this.Root, "media");
            Directory.CreateDirectory(this.Media);
            Directory.CreateDirectory(Path.Combine(this.Root, "tmp"));
            // The "B" format has 38 characters including braces. Substring(0, 36) drops the last
            // hex digit and the brace, and "0}" puts back a 0 and the brace, so the main code
            // always ends in "0}".
            string main = Guid.NewGuid().ToString("B").ToUpperInvariant();
            this.MainProductCode = main.Substring(0, 36) + "0}";
            this.MsiProductCode = Guid.NewGuid().ToString("B").ToUpperInvariant();
            // Characters 1 to 8 are the first eight hex digits, so display names differ between
            // instances.
            this.DisplayName = "Bootstrapper Product " + main.Substring(1, 8);
            // TargetDir carries a trailing "/" into DSTARGETDIR.
            this.TargetDir = Path.Combine(this.Root, "target") + "/";
            File.WriteAllText(Path.Combine(this.Media, "SetupInfo.xml"),
                "<SetupInfo DisplayName=\"" + this.DisplayName + "\" ReleaseVersion=\"1.0\" CreationTimestamp=\"2026-12-01 10:00:00\" />");
            File.WriteAllText(Path.Combine(this.Media, "Product.msi"),
                "<MsiDatabase><Property Property=\"ProductCode\" Value=\"" + this.MsiProductCode + "\" /><Property Property=\"ProductVersion\" Value=\"1.0.0\" />"
                + "<CT_BS_Info Name=\"MsiInstallSequence\" Value=\"1\" /><CT_BS_Info Name=\"DisplayName\" Value=\"" + this.DisplayName + "\" />"
                + "<CT_BS_Info Name=\"DisplayVersion\" Value=\"1.0.0\" /><CT_BS_Info Name=\"Transformations\" Value=\"0\" />"
                + "<CT_BS_Properties Name=\"MAINPRODUCTCODE\" Value=\"" + this.MainProductCode + "\" /><CT_BS_Properties Name=\"DSTARGETDIR\" Value=\"" + this.TargetDir + "\" />"
                + "<Feature Feature=\"" + Core + "\" /><Feature Feature=\"" + Docs + "\" />" + extraMsiRows + "</MsiDatabase>");
        }

        internal string Root { get; }

        internal string Media { get; }

        internal string MainProductCode { get; }

        internal string MsiProductCode { get; }

        internal string DisplayName { get; }

        internal string TargetDir { get; }

        internal string ProductsFile => Path.Combine(this.Root, "Products.xml");

        internal string CommonAppData => Path.Combine(this.Root, "ProgramData");

        internal static string BootstrapperExe => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bootstrapper.exe");

        /// <summary>The installed features of the MSI product, or null when it is not installed.</summary>
        internal string InstalledFeatures()
        {
            // Null when the products file is missing or has no Product whose Code equals
            // MsiProductCode; otherwise the Features attribute, which may itself be absent.
            XElement product = File.Exists(this.ProductsFile)
                ? XElement.Load(this.ProductsFile).Elements("Product").FirstOrDefault(p => (string)p.Attribute("Code") == this.MsiProductCode)
                : null;
            return (string)product?.Attribute("Features");
        }

        /// <summary>
        /// OpenSubKey opens the key read-only and returns null when the key does not exist.
        /// </summary>
        internal RegistryKey OpenArpEntry() => Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + this.MainProductCode);

        /// <summary>Writes a --load file as the master setup does: properties, then the features, the given ones selected.</summary>
        internal string WriteLoadFile(string properties, params string[] features)
        {
            // A fresh file name per call, so several load files can exist in one root.
            string path = Path.Combine(this.Root, Guid.NewGuid().ToString("N") + ".xml");
            // "A=1;B=2" gives two Property elements and empty entries are dropped. An entry
            // without "=" throws IndexOutOfRangeException, and a value ends at a second "=". Core
            // and Docs are always written in that order, each with Selected "true" or "false";
            // WriteLoadFile("X=1", Core) selects Core and not Docs.
            new XElement("BootStrapperConfig",
                properties.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => new XElement("Property", new XAttribute("Name", p.Split('=')[0]), new XAttribute("Value", p.Split('=')[1]))),
                new[] { Core, Docs }.Select(f => new XElement("Feature", new XAttribute("Path", @"Main\" + f), new XAttribute("Selected", features.Contains(f)))))
                .Save(path);
            return path;
        }

        /// <summary>Starts Bootstrapper.exe as a user would; the exit code and the log of the run.</summary>
        internal (int ExitCode, string Log) Run(params string[] args)
        {
            // Deleted before each run, so the returned log comes from this run only.
            string logDir = Path.Combine(this.Root, "tmp", "torneTecInstaller");
            if (Directory.Exists(logDir))
            {
                Directory.Delete(logDir, true);
            }

            var start = new ProcessStartInfo("mono", "\"" + BootstrapperExe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["TMPDIR"] = Path.Combine(this.Root, "tmp");
            start.EnvironmentVariables["WINDOWSINSTALLER_DATABASE"] = this.ProductsFile;
            start.EnvironmentVariables[InstallationSetServer.CommonApplicationDataVariable] = this.CommonAppData;
            using (Process process = Process.Start(start))
            {
                // Both streams are drained and discarded so the process cannot block on a full
                // pipe; only the log files are returned.
                process.StandardError.ReadToEndAsync();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Several BootStrapper_*.log files are joined with newlines; with no log folder
                // the log is empty.
                string log = Directory.Exists(logDir)
                    ? string.Join("\n", Directory.GetFiles(logDir, "BootStrapper_*.log").Select(File.ReadAllText))
                    : string.Empty;
                return (process.ExitCode, log);
            }
        }

        public void Dispose()
        {
            // With false as the second argument, a missing key is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + this.MainProductCode, false);
            // This uses the machine's real common application data, not CommonAppData, because the
            // run may have written settings there.
            string settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec", "Setup", this.MainProductCode);
            if (Directory.Exists(settings))
            {
                Directory.Delete(settings, true);
            }

            // The product code with its braces trimmed, joined with exactly the separators written
            // here.
            string initialConfig = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/torneTec\\" + this.MainProductCode.Trim('{', '}');
            if (Directory.Exists(initialConfig))
            {
                Directory.Delete(initialConfig, true);
            }

            // The root, with media, logs, products file and load files, is removed last.
            Directory.Delete(this.Root, true);
        }
    }
}
