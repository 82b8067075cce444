using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.PHSPlatforms.Messages
{
    /// <summary>
    /// Multiprocessor message 1 of module 6/1851: "Checking the Gigalink topology of the multiprocessor system '%1'."
    /// </summary>
    public class CheckTopologyStart : BaseMessage
    {
        public CheckTopologyStart(string platformName)
            : base(Severity.Info)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 2 of module 6/1851: "A real-time application is running on a member of the multiprocessor system; the topology check may disturb it."
    /// </summary>
    public class TopologyCheckRunningApps : BaseMessage
    {
        public TopologyCheckRunningApps()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 3 of module 6/1851: "The topology check was skipped: a member gives no Gigalink information."
    /// </summary>
    public class TopologyCheckSkippedPrecondition : BaseMessage
    {
        public TopologyCheckSkippedPrecondition()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 4 of module 6/1851: "The topology check failed: the Gigalink information of a member could not be read."
    /// </summary>
    public class TopologyCheckFailedPrecondition : BaseMessage
    {
        public TopologyCheckFailedPrecondition()
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 5 of module 6/1851: "The topology check failed: the Gigalink links could not be read."
    /// </summary>
    public class ErrorTopologyCheck : BaseMessage
    {
        public ErrorTopologyCheck()
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 6 of module 6/1851: "The topology check failed: not all members of the multiprocessor system are connected by Gigalink."
    /// </summary>
    public class TopologyCheckFailedNotConnected : BaseMessage
    {
        public TopologyCheckFailedNotConnected()
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 7 of module 6/1851: "The topology check failed: a member is connected by Gigalink to a board that is no member of the multiprocessor system."
    /// </summary>
    public class TopologyCheckFailedNonMembers : BaseMessage
    {
        public TopologyCheckFailedNonMembers()
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 8 of module 6/1851: "The Gigalink topology of the multiprocessor system is correct."
    /// </summary>
    public class TopologySucceeded : BaseMessage
    {
        public TopologySucceeded()
            : base(Severity.Info)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// Multiprocessor message 9 of module 6/1851: "Writing the topology file '%1'."
    /// </summary>
    public class TopologyInfLocation : BaseMessage
    {
        public TopologyInfLocation(string path)
            : base(Severity.Info)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(path);
        }
    }

    /// <summary>
    /// Multiprocessor message 10 of module 6/1851: "The topology file was not written: no folder for it is known."
    /// </summary>
    public class TopologyInfSkipped : BaseMessage
    {
        public TopologyInfSkipped()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// Multiprocessor message 11 of module 6/1851: "The topology file could not be written."
    /// </summary>
    public class ExceptionWhileWritingTopologyInf : BaseMessage
    {
        public ExceptionWhileWritingTopologyInf()
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 12 of module 6/1851: "The board '%1' has no Gigalink module."
    /// </summary>
    public class NoGigalinkModule1 : BaseMessage
    {
        public NoGigalinkModule1(string platformName)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 13 of module 6/1851: "The board '%1' has no Gigalink module and is no multi-core board."
    /// </summary>
    public class NoGigalinkModule2 : BaseMessage
    {
        public NoGigalinkModule2(string platformName)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 14 of module 6/1851: "The core of '%1' is occupied by another platform."
    /// </summary>
    public class MCCoreOccupied : BaseMessage
    {
        public MCCoreOccupied(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 14;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 15 of module 6/1851: "The multi-core board '%1' needs boot firmware %2 or later; it has %3."
    /// </summary>
    public class MCOldFirmware : BaseMessage
    {
        public MCOldFirmware(string platformName, string requiredVersion, string bootFirmwareVersion)
            : base(Severity.Error)
        {
            this.ModuleName = "PHSPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1851;
            this.MessageCode = 15;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
            this.AddParameter(requiredVersion);
            this.AddParameter(bootFirmwareVersion);
        }
    }
}
