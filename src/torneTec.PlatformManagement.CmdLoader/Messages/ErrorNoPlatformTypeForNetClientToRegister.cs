/*
 * Error with code 39, no parameters and LogAndTextOnly format. Every field is fixed in the
 * constructor, so instances differ only in when they are submitted.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorNoPlatformTypeForNetClientToRegister : BaseMessage
    {
        public ErrorNoPlatformTypeForNetClientToRegister() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 39;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
        }
    }
}
