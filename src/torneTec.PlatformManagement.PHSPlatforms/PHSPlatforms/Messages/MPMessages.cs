using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.PHSPlatforms.Messages
{
    /// <summary>
    /// Multiprocessor message 101 of module 6/1802: "Checking the Gigalink topology of the multiprocessor system '%1'."
    /// </summary>
    public class CheckTopologyStart : BaseMessage
    {
        public CheckTopologyStart(string platformName)
            : base(Severity.Info)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 101;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 102 of module 6/1802: "A real-time application is running on a member of the multiprocessor system; the topology check may disturb it."
    /// </summary>
    public class TopologyCheckRunningApps : BaseMessage
    {
        public TopologyCheckRunningApps()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 102;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 103 of module 6/1802: "The topology check was skipped: a member gives no Gigalink information."
    /// </summary>
    public class TopologyCheckSkippedPrecondition : BaseMessage
    {
        public TopologyCheckSkippedPrecondition()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 103;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 104 of module 6/1802: "The topology check failed: the Gigalink information of a member could not be read."
    /// </summary>
    public class TopologyCheckFailedPrecondition : BaseMessage
    {
        public TopologyCheckFailedPrecondition()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 104;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 105 of module 6/1802: "The topology check failed: the Gigalink links could not be read."
    /// </summary>
    public class ErrorTopologyCheck : BaseMessage
    {
        public ErrorTopologyCheck()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 105;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 106 of module 6/1802: "The topology check failed: not all members of the multiprocessor system are connected by Gigalink."
    /// </summary>
    public class TopologyCheckFailedNotConnected : BaseMessage
    {
        public TopologyCheckFailedNotConnected()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 106;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 107 of module 6/1802: "The topology check failed: a member is connected by Gigalink to a board that is no member of the multiprocessor system."
    /// </summary>
    public class TopologyCheckFailedNonMembers : BaseMessage
    {
        public TopologyCheckFailedNonMembers()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 107;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 108 of module 6/1802: "The Gigalink topology of the multiprocessor system is correct."
    /// </summary>
    public class TopologySucceeded : BaseMessage
    {
        public TopologySucceeded()
            : base(Severity.Info)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 108;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// Multiprocessor message 109 of module 6/1802: "Writing the topology file '%1'."
    /// </summary>
    public class TopologyInfLocation : BaseMessage
    {
        public TopologyInfLocation(string path)
            : base(Severity.Info)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 109;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(path);
        }
    }

    /// <summary>
    /// Multiprocessor message 110 of module 6/1802: "The topology file was not written: no folder for it is known."
    /// </summary>
    public class TopologyInfSkipped : BaseMessage
    {
        public TopologyInfSkipped()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 110;
            this.DialogFormat = DialogFormat.Hide;
        }
    }

    /// <summary>
    /// Multiprocessor message 111 of module 6/1802: "The topology file could not be written."
    /// </summary>
    public class ExceptionWhileWritingTopologyInf : BaseMessage
    {
        public ExceptionWhileWritingTopologyInf()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 111;
            this.DialogFormat = DialogFormat.Inform;
        }
    }

    /// <summary>
    /// Multiprocessor message 112 of module 6/1802: "The board '%1' has no Gigalink module."
    /// </summary>
    public class NoGigalinkModule1 : BaseMessage
    {
        public NoGigalinkModule1(string platformName)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 112;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 113 of module 6/1802: "The board '%1' has no Gigalink module and is no multi-core board."
    /// </summary>
    public class NoGigalinkModule2 : BaseMessage
    {
        public NoGigalinkModule2(string platformName)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 113;
            this.DialogFormat = DialogFormat.Hide;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 114 of module 6/1802: "The core of '%1' is occupied by another platform."
    /// </summary>
    public class MCCoreOccupied : BaseMessage
    {
        public MCCoreOccupied(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 114;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Multiprocessor message 115 of module 6/1802: "The multi-core board '%1' needs boot firmware %2 or later; it has %3."
    /// </summary>
    public class MCOldFirmware : BaseMessage
    {
        public MCOldFirmware(string platformName, string requiredVersion, string bootFirmwareVersion)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 115;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
            this.AddParameter(requiredVersion);
            this.AddParameter(bootFirmwareVersion);
        }
    }
}
