/*
 * Information message with code 20, with the application first and the platform second.
 * InfoStartingRTA has the same parameter layout, but this message uses the Description format
 * instead of LogAndTextOnly.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class StartingToLoadInfo : BaseMessage
    {
        public StartingToLoadInfo(string application, string platform) : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 20;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(application);
            this.AddParameter(platform);
        }
    }
}
