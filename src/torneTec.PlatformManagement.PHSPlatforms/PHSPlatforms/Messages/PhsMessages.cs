using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.PHSPlatforms.Messages
{
    /// <summary>
    /// Message 1 of module 6/1802: "This MicroAutoBox type is no longer supported."
    /// </summary>
    public class MABXTypeObsolete : BaseMessage
    {
        public MABXTypeObsolete()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Message 2 of module 6/1802: "The processor state of the platform '%1' is undefined."
    /// </summary>
    public class WarningProcessorStateUndefined : BaseMessage
    {
        public WarningProcessorStateUndefined(string platformName)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 3 of module 6/1802: "The application is not built for the platform type %1."
    /// </summary>
    public class ErrorApplicationPlatformTypeMismatch : BaseMessage
    {
        public ErrorApplicationPlatformTypeMismatch(string platformType)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(platformType);
        }
    }

    /// <summary>
    /// Message 4 of module 6/1802: "The application describes a %1 system, the platform is a %2."
    /// </summary>
    public class ErrorApplicationTypeMismatchLog : BaseMessage
    {
        public ErrorApplicationTypeMismatchLog(string systemType, string platformType)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(systemType);
            this.AddParameter(platformType);
        }
    }

    /// <summary>
    /// Message 5 of module 6/1802: "Loading '%1' failed."
    /// </summary>
    public class ErrorDownloadFailed : BaseMessage
    {
        public ErrorDownloadFailed(string applicationPath)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Message 6 of module 6/1802: "No application file is specified."
    /// </summary>
    public class ErrorNoAppFileSpecified : BaseMessage
    {
        public ErrorNoAppFileSpecified()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Message 7 of module 6/1802: "No member has the processor name '%1' (%2)."
    /// </summary>
    public class ErrorNoProcessorName : BaseMessage
    {
        public ErrorNoProcessorName(string processorName, string memberName)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(processorName);
            this.AddParameter(memberName);
        }
    }

    /// <summary>
    /// Message 8 of module 6/1802: "The application enables no processor."
    /// </summary>
    public class ErrorNoRtpEnabled : BaseMessage
    {
        public ErrorNoRtpEnabled()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Message 9 of module 6/1802: "The member '%1' could not be reset."
    /// </summary>
    public class ErrorResetOnMember : BaseMessage
    {
        public ErrorResetOnMember(string memberName)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(memberName);
        }
    }

    /// <summary>
    /// Message 10 of module 6/1802: "The hardware check loop of the member '%1' did not start within %2 s."
    /// </summary>
    public class ErrorStartHwCheckloopOnMember : BaseMessage
    {
        public ErrorStartHwCheckloopOnMember(string memberName, object timeout)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(memberName);
            this.AddParameter(timeout);
        }
    }

    /// <summary>
    /// Message 11 of module 6/1802: "The application on the platform '%1' could not be stopped."
    /// </summary>
    public class ErrorStopRtp : BaseMessage
    {
        public ErrorStopRtp(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 12 of module 6/1802: "The application on the member '%1' could not be stopped."
    /// </summary>
    public class ErrorStopRtpOnMember : BaseMessage
    {
        public ErrorStopRtpOnMember(string memberName)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(memberName);
        }
    }

    /// <summary>
    /// Message 13 of module 6/1802: "The multiprocessor system has too few members."
    /// </summary>
    public class ErrorUnsufficientMembers : BaseMessage
    {
        public ErrorUnsufficientMembers()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Message 14 of module 6/1802: "The file '%1' is no application of this platform."
    /// </summary>
    public class ErrorUnsupportedApplicationFileExtension : BaseMessage
    {
        public ErrorUnsupportedApplicationFileExtension(string applicationPath)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 14;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Message 15 of module 6/1802: "The application is built for %1, the platform is a %2."
    /// </summary>
    public class ErrorWrongPlatformType : BaseMessage
    {
        public ErrorWrongPlatformType(string applicationPlatformType, string platformType)
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 15;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationPlatformType);
            this.AddParameter(platformType);
        }
    }

    /// <summary>
    /// Message 16 of module 6/1802: "The application is no multiprocessor application."
    /// </summary>
    public class ErrorWrongSystemType : BaseMessage
    {
        public ErrorWrongSystemType()
            : base(Severity.Error)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 16;
            this.DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Message 20 of module 6/1802: "Loading '%1' was aborted."
    /// </summary>
    public class InfoDownloadAborted2 : BaseMessage
    {
        public InfoDownloadAborted2(string applicationPath)
            : base(Severity.Information)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 20;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Message 21 of module 6/1802: "'%1' is already loaded on the platform '%2'."
    /// </summary>
    public class InfoDownloadAlreadyLoaded2 : BaseMessage
    {
        public InfoDownloadAlreadyLoaded2(string applicationPath, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 21;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 22 of module 6/1802: "The application on the platform '%1' is stopped."
    /// </summary>
    public class InfoStopRtpSucceeded : BaseMessage
    {
        public InfoStopRtpSucceeded(string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 22;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 23 of module 6/1802: "The applications of the multiprocessor system are stopped. Continue?"
    /// </summary>
    public class QuestStopRtpMP : BaseMessage
    {
        public QuestStopRtpMP()
            : base(Severity.Question)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 23;
            this.DialogFormat = DialogFormat.OkAbort;
        }
    }

    /// <summary>
    /// Message 24 of module 6/1802: "'%1' is loaded on the platform '%2' already."
    /// </summary>
    public class WarningAlreadyLoaded : BaseMessage
    {
        public WarningAlreadyLoaded(string applicationPath, string platformName)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 24;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationPath);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 25 of module 6/1802: "The application '%1' has terminated."
    /// </summary>
    public class WarningAppTerminated : BaseMessage
    {
        public WarningAppTerminated(string applicationPath)
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 25;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Message 26 of module 6/1802: "A member of the multiprocessor system is unplugged."
    /// </summary>
    public class WarningMemberUnplugged : BaseMessage
    {
        public WarningMemberUnplugged()
            : base(Severity.Warning)
        {
            this.ModuleName = "PHS Platforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1802;
            this.MessageCode = 26;
            this.DialogFormat = DialogFormat.OK;
        }
    }
}
