/*
 * Error with code 40 whose only parameter is the rejected platform type text, in LogAndTextOnly
 * format. Its module numbers are 6 and 1826, like every shown CmdLoader message.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorInvalidInputAsPlatformType : BaseMessage
    {
        public ErrorInvalidInputAsPlatformType(string platformTypeValue) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 40;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
            this.AddParameter(platformTypeValue);
        }
    }
}
