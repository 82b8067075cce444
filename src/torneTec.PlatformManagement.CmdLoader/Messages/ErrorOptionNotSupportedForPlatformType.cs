/*
 * Error with code 35 in LogAndTextOnly format. It takes an application name and a platform name,
 * added in that order, so they take the first and second parameter positions.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorOptionNotSupportedForPlatformType : BaseMessage
    {
        public ErrorOptionNotSupportedForPlatformType(string applicationName, string platformName) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 35;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }
}
