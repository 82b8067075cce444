/*
 * Information message with code 34 that mirrors the starting message with code 33. It has the same
 * LogAndTextOnly format and the same order: application name first, platform name second.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class InfoStoppingRTA : BaseMessage
    {
        public InfoStoppingRTA(string applicationName, string platformName) : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 34;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }
}
