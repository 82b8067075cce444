/*
 * Error with code 8, no parameters and Description format. It is identified as CmdLoader by its
 * module name and by main module number 6 and sub module number 1826.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class NoPlatformNameFoundError : BaseMessage
    {
        public NoPlatformNameFoundError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
