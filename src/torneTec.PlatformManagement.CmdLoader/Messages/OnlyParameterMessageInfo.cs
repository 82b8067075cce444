/*
 * Information message with code 23 whose one parameter is typed object, so callers may pass values
 * that are not strings. The Error form with code 11 requires a string.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class OnlyParameterMessageInfo : BaseMessage
    {
        public OnlyParameterMessageInfo(object param1) : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 23;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(param1);
        }
    }
}
