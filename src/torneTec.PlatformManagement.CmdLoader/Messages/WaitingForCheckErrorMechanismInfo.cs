/*
 * Information message with code 19 in Description format. It takes one parameter typed object, so
 * numeric or other non-string values can be passed without conversion.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class WaitingForCheckErrorMechanismInfo : BaseMessage
    {
        public WaitingForCheckErrorMechanismInfo(object param1) : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 19;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(param1);
        }
    }
}
