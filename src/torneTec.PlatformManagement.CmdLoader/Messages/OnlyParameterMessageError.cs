/*
 * Error with code 11 whose only parameter is a caller-supplied string. Its Information counterpart
 * uses code 23 and accepts an object instead of a string.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class OnlyParameterMessageError : BaseMessage
    {
        public OnlyParameterMessageError(string messageString) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 11;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(messageString);
        }
    }
}
