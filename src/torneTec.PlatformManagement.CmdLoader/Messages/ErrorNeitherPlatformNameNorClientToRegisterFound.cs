/*
 * Parameterless Error with code 36 in the Silent dialog format. Among the shown messages, Silent
 * is used only here and by the registration Information message with code 38.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorNeitherPlatformNameNorClientToRegisterFound : BaseMessage
    {
        public ErrorNeitherPlatformNameNorClientToRegisterFound() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 36;
            this.DialogFormat = DialogFormat.Silent;
        }
    }
}
