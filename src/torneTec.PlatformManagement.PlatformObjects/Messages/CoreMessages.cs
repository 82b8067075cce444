using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.PlatformObjects.Messages
{
    /// <summary>
    /// Core platform message 1 of module 6/1828: "Loading '%1' was aborted."
    /// </summary>
    public class InfoDownloadAborted : BaseMessage
    {
        public InfoDownloadAborted(string applicationPath)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Core platform message 2 of module 6/1828: "'%1' is already loaded on the platform '%2'."
    /// </summary>
    public class InfoDownloadAlreadyLoaded : BaseMessage
    {
        public InfoDownloadAlreadyLoaded(string applicationPath, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 3 of module 6/1828: "The application '%1' could not be started on the platform '%2'."
    /// </summary>
    public class ErrorStartFailed : BaseMessage
    {
        public ErrorStartFailed(string applicationName, string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 4 of module 6/1828: "'%1' is no valid application path."
    /// </summary>
    public class ErrorInvalidApplicationPath : BaseMessage
    {
        public ErrorInvalidApplicationPath(string applicationPath)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Core platform message 5 of module 6/1828: "The terminated application '%1' is unloaded from the platform '%2'."
    /// </summary>
    public class InfoUnloadTerminatedApp : BaseMessage
    {
        public InfoUnloadTerminatedApp(string applicationName, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 6 of module 6/1828: "The application '%1' was started on the platform '%2'."
    /// </summary>
    public class InfoStartSucceeded : BaseMessage
    {
        public InfoStartSucceeded(string applicationName, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 7 of module 6/1828: "Loading '%1' to the platform '%2'."
    /// </summary>
    public class InfoLoadingApplication : BaseMessage
    {
        public InfoLoadingApplication(string applicationPath, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 8 of module 6/1828: "'%1' was loaded."
    /// </summary>
    public class InfoDownloadSucceeded : BaseMessage
    {
        public InfoDownloadSucceeded(string applicationPath)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
        }
    }

    /// <summary>
    /// Core platform message 9 of module 6/1828: "'%1' is not loaded on the platform '%2' yet."
    /// </summary>
    public class InfoApplicationNotAlreadyLoaded : BaseMessage
    {
        public InfoApplicationNotAlreadyLoaded(string applicationPath, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 10 of module 6/1828: "'%1' is loaded on the platform '%2' already."
    /// </summary>
    public class InfoApplicationAlreadyLoaded : BaseMessage
    {
        public InfoApplicationAlreadyLoaded(string applicationPath, string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(applicationPath);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 11 of module 6/1828: "The platform '%1' is unplugged."
    /// </summary>
    public class ErrorUnplugged : BaseMessage
    {
        public ErrorUnplugged(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Core platform message 12 of module 6/1828: "Files of the type '%1' can not be loaded."
    /// </summary>
    public class ErrorFileTypeNotSupported : BaseMessage
    {
        public ErrorFileTypeNotSupported(string extension)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(extension);
        }
    }

    /// <summary>
    /// Core platform message 13 of module 6/1828: "The application '%1' (%2) is loaded on the platform '%3'. Load again?"
    /// </summary>
    public class QuestReload : BaseMessage
    {
        public QuestReload(string applicationName, string state, string platformName)
            : base(Severity.Question)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.OkAbort;
            this.AddParameter(applicationName);
            this.AddParameter(state);
            this.AddParameter(platformName);
        }
    }
}
