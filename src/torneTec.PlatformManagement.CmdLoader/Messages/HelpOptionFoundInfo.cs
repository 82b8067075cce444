/*
 * Information message with code 4, no parameters and Description format. The constructor sets
 * every identity field, so all instances are interchangeable.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class HelpOptionFoundInfo : BaseMessage
    {
        public HelpOptionFoundInfo() : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
