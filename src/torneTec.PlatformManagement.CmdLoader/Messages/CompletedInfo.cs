/*
 * Information message with code 24 and no parameters, in Description format. It carries the same
 * main module 6 and sub module 1826 identity as every other CmdLoader message shown.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class CompletedInfo : BaseMessage
    {
        public CompletedInfo() : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 24;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
