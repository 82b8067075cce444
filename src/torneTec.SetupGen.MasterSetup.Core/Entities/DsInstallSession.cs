using System;
using System.Collections.Generic;
using System.IO;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;

namespace torneTec.SetupGen.MasterSetup.Core.Interfaces
{
    /// <summary>
    /// The data of one master setup session, kept beside the installed master setup.
    /// </summary>
    public interface IDsInstallSession
    {
        Entities.DsReleaseDvd DsReleaseDvd { get; set; }

        Entities.DsMasterSetupInput DsMasterSetupInput { get; set; }

        List<Entities.DsUserInputProduct> DsUserInputProducts { get; set; }

        List<Entities.DsBootStrapperSession> DsBootStrapperSessions { get; set; }

        string MasterSetupDvdFolderName { get; set; }

        string MasterSetupTargetDir { get; }

        string ExecutionTime { get; set; }

        string InstallSessionFinalLogDir { get; set; }

        bool Ready { get; set; }

        string GetFinalMsLoggingDir();
    }
}

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// The global choices of the user.
    /// </summary>
    public class DsUserInputGlobal
    {
        public string DvdRootPath { get; set; } = string.Empty;

        public string GlobalTargetDirX64 { get; set; } = string.Empty;

        public string GlobalTargetDirX86 { get; set; } = string.Empty;

        public bool RunInstallManager { get; set; }

        public bool ShutDownAfterSetupFinished { get; set; }
    }

    /// <summary>
    /// What the user chose for the release.
    /// </summary>
    public class DsMasterSetupInput
    {
        public string DvdId { get; set; } = string.Empty;

        public DsUserInputGlobal DsUserInputGlobal { get; set; } = new DsUserInputGlobal();
    }

    /// <summary>
    /// The properties that a product's bootstrapper gets.
    /// </summary>
    public class DsUserInputProduct
    {
        public Guid MainProductCode { get; set; }

        public Dictionary<string, string> DsBootStrapperProperties { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// One master setup session: the release read from the media and the user's choices.
    /// </summary>
    public class DsInstallSession : IDsInstallSession
    {
        /// <summary>
        /// Reads the release of the media root <see cref="DsBasicInformation.InitialDvdRoot"/>;
        /// the master setup runs from its folder there. Without a media root (a session read back
        /// from its file, before the root is known) nothing is read.
        /// </summary>
        public DsInstallSession()
        {
            MasterSetupDvdFolderName = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Name;
            if (DsBasicInformation.InitialDvdRoot != string.Empty)
            {
                DsReleaseDvd = new DsReleaseDvd(MasterSetupDvdFolderName);
            }
        }

        public DsReleaseDvd DsReleaseDvd { get; set; } = new DsReleaseDvd();

        public DsMasterSetupInput DsMasterSetupInput { get; set; } = new DsMasterSetupInput();

        public List<DsUserInputProduct> DsUserInputProducts { get; set; } = new List<DsUserInputProduct>();

        public List<DsBootStrapperSession> DsBootStrapperSessions { get; set; } = new List<DsBootStrapperSession>();

        public string MasterSetupDvdFolderName { get; set; } = string.Empty;

        /// <summary>
        /// Where the master setup of the release is installed.
        /// </summary>
        public string MasterSetupTargetDir => Path.Combine(DsTargetSystemInformations.Instance.CommonProgramFilesFolderPathX86, "torneTec", "Setup", DsReleaseDvd.DsReleaseDvDConfig.DvdId);

        public string ExecutionTime { get; set; } = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

        public string InstallSessionFinalLogDir { get; set; } = string.Empty;

        public bool Ready { get; set; }

        /// <summary>
        /// The log folder of the release: Logs\&lt;DvdId&gt; beside the installed master setups.
        /// </summary>
        public string GetFinalMsLoggingDir()
        {
            string dvdId = DsReleaseDvd?.DsReleaseDvDConfig?.DvdId;
            return string.IsNullOrEmpty(dvdId) ? string.Empty : Path.Combine(DsTargetSystemInformations.Instance.CommonProgramFilesFolderPathX86, @"torneTec\Setup\Logs", dvdId);
        }
    }
}
