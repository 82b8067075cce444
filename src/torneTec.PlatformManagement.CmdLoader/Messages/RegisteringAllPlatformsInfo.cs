/*
 * Information message with code 22, no parameters and Description format. It keeps the shared
 * CmdLoader identity of main module number 6 and sub module number 1826.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class RegisteringAllPlatformsInfo : BaseMessage
    {
        public RegisteringAllPlatformsInfo() : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 22;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
