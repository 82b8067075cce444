using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.PlatformObjects.Messages
{
    /// <summary>
    /// Message 14 of module 6/1828: "The board access reports the error %1: %2"
    /// </summary>
    public class ClibError : BaseMessage
    {
        public ClibError(int errorCode)
            : this(errorCode, string.Empty)
        {
        }

        public ClibError(int errorCode, string errorText)
            : this(errorCode.ToString(), errorText)
        {
        }

        public ClibError(string errorCode, string errorText)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 14;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(errorCode);
            this.AddParameter(errorText);
        }
    }

    /// <summary>
    /// Message 15 of module 6/1828: "The platform '%1' does not work: its firmware does not run."
    /// </summary>
    public class PlatformNonFunctional : BaseMessage
    {
        public PlatformNonFunctional(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 15;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 16 of module 6/1828: "Resetting the platform '%1'."
    /// </summary>
    public class InfoResetting : BaseMessage
    {
        public InfoResetting(string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 16;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 17 of module 6/1828: "The boot state of the platform '%1' is %2."
    /// </summary>
    public class InfoCurrentBootState : BaseMessage
    {
        public InfoCurrentBootState(string platformName, string bootState)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 17;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
            this.AddParameter(bootState);
        }
    }

    /// <summary>
    /// Message 18 of module 6/1828: "An arithmetical exception occurred on the platform '%1'."
    /// </summary>
    public class ERROR_ARITHMETICAL_EXCEPTION_OCCURED : BaseMessage
    {
        public ERROR_ARITHMETICAL_EXCEPTION_OCCURED(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 18;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Message 19 of module 6/1828: "Stopping the application on the platform '%1'."
    /// </summary>
    public class InfoStopRtp : BaseMessage
    {
        public InfoStopRtp(string platformName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 19;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(platformName);
        }
    }
}
