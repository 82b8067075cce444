using System;
using System.IO;
using System.Xml.Serialization;

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// What a product setup on the media says about itself (SetupInfo.xml in its folder).
    /// </summary>
    public class SetupInfoXml
    {
        public Guid MainProductCode { get; set; }

        public string DisplayName { get; set; } = string.Empty;

        public string DisplayVersion { get; set; } = string.Empty;

        /// <summary>
        /// x86 or x64.
        /// </summary>
        public string MsiPlatform { get; set; } = "x64";

        /// <summary>
        /// The product's folder below the global target folder.
        /// </summary>
        public string DefaultTargetDir { get; set; } = string.Empty;

        /// <summary>
        /// A fixed base folder instead of the global target folder; empty for none.
        /// </summary>
        public string DefaultTargetBaseDir { get; set; } = string.Empty;

        public SetupKindEnum SetupKind { get; set; } = SetupKindEnum.MSI;

        public string MsiProductCode { get; set; } = string.Empty;

        public string MsiProductVersion { get; set; } = string.Empty;

        /// <summary>
        /// The bootstrapper program in the setup's folder.
        /// </summary>
        public string BootStrapper { get; set; } = "Bootstrapper.exe";

        public string MsiFileName { get; set; } = string.Empty;

        public string CreationTimestamp { get; set; } = string.Empty;

        public bool IsMultiInstance { get; set; }

        public bool CpForceTargetDir { get; set; }

        /// <summary>
        /// The oldest Windows version that the product runs on; empty for any.
        /// </summary>
        public string MinimumOsVersion { get; set; } = string.Empty;

        /// <summary>
        /// The newest Windows version that the product was tested on; newer ones get a warning.
        /// </summary>
        public string TestedOsVersion { get; set; } = string.Empty;

        public bool Requires8Dot3Names { get; set; }
    }

    /// <summary>
    /// The installer file of a setup and the time it was built.
    /// </summary>
    public class DsMsiFile
    {
        public string MsiFileName { get; set; } = string.Empty;

        public string CreationTimestamp { get; set; } = string.Empty;
    }

    /// <summary>
    /// A setup of the release.
    /// </summary>
    public class DsSetupBase
    {
        public SetupInfoXml SetupInfoXml { get; set; } = new SetupInfoXml();

        public string DisplayVersion => SetupInfoXml.DisplayVersion;
    }

    /// <summary>
    /// A product setup on the media: its folder, its bootstrapper and the arguments of the next
    /// bootstrapper run.
    /// </summary>
    public class DsProduct : DsSetupBase
    {
        /// <summary>
        /// The setup's folder on the media.
        /// </summary>
        public string DvdProductPath { get; set; } = string.Empty;

        public string ProductDvdBsFullName => Path.Combine(DvdProductPath, SetupInfoXml.BootStrapper);

        public string ProductDvdBootStrapperArgs { get; set; } = string.Empty;

        /// <summary>
        /// The bootstrapper configuration that the next run loads.
        /// </summary>
        public string BsConfigFile { get; set; } = string.Empty;

        public string MsiProductCode => SetupInfoXml.MsiProductCode;

        public string MsiProductVersion => SetupInfoXml.MsiProductVersion;

        public bool CpForceTargetDir => SetupInfoXml.CpForceTargetDir;

        public bool IsMultiinstance => SetupInfoXml.IsMultiInstance;

        public DsMsiFile FirstMsiFile => new DsMsiFile { MsiFileName = SetupInfoXml.MsiFileName, CreationTimestamp = SetupInfoXml.CreationTimestamp ?? string.Empty };

        public bool UseUnchangedInstallPath { get; set; }

        /// <summary>
        /// The setup's folder below the media root.
        /// </summary>
        public string ProductSubFolderDvd { get; set; } = string.Empty;

        public bool IsOsCompatible => string.IsNullOrEmpty(SetupInfoXml.MinimumOsVersion) || Environment.OSVersion.Version >= new Version(SetupInfoXml.MinimumOsVersion);

        public bool OsWarn => !string.IsNullOrEmpty(SetupInfoXml.TestedOsVersion) && Environment.OSVersion.Version > new Version(SetupInfoXml.TestedOsVersion);

        public bool Is8Dot3NamingRequired => SetupInfoXml.Requires8Dot3Names;

        public bool IsInactiveInstallation { get; set; }

        public bool IsDifferentCreationTimestampInstalled { get; set; }

        public bool IsOnMediaDvd { get; set; }

        /// <summary>
        /// The setup counts as on the media when its bootstrapper is there.
        /// </summary>
        public void SetPreconditionFlags()
        {
            IsOnMediaDvd = File.Exists(ProductDvdBsFullName);
        }

        public void GenerateBootStrapperArgumentLineInstall(string logFolder)
        {
            ProductDvdBootStrapperArgs = "--install" + CommonArguments(logFolder);
        }

        public void GenerateBootStrapperArgumentLineModify(string uninstallString, Guid instanceGuid, string logFolder)
        {
            ProductDvdBootStrapperArgs = "--modify " + instanceGuid.ToString("B").ToUpper() + CommonArguments(logFolder);
        }

        public void GenerateBootStrapperArgumentLineRepair(string uninstallString, Guid instanceGuid, string logFolder)
        {
            ProductDvdBootStrapperArgs = "--repair " + instanceGuid.ToString("B").ToUpper() + CommonArguments(logFolder, false);
        }

        /// <summary>
        /// The uninstall string of the Add/Remove-Programs entry names the product code last.
        /// </summary>
        public void GenerateBootStrapperArgumentLineUninstall(string uninstallString, string logFolder)
        {
            string[] parts = (uninstallString ?? string.Empty).Trim().Split(' ');
            ProductDvdBootStrapperArgs = "--uninstall " + parts[parts.Length - 1] + CommonArguments(logFolder, false);
        }

        /// <summary>
        /// The folder where the bootstrapper of the instance logs.
        /// </summary>
        public string GetBsLoggingDir(Guid instanceGuid)
        {
            return Path.Combine(Path.GetTempPath(), "torneTecInstaller", instanceGuid.ToString("B").ToUpper());
        }

        /// <summary>
        /// The bootstrapper takes its configuration (--load) only to install or modify.
        /// </summary>
        private string CommonArguments(string logFolder, bool withConfiguration = true)
        {
            string args = " --searchpath \"" + DvdProductPath + "\"";
            if (withConfiguration && !string.IsNullOrEmpty(BsConfigFile))
            {
                args += " --load \"" + BsConfigFile + "\"";
            }

            if (!string.IsNullOrEmpty(logFolder))
            {
                args += " --logfolder \"" + logFolder + "\"";
            }

            return args;
        }
    }
}
