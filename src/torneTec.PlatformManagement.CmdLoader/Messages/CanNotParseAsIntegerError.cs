/*
 * Reports a value that failed integer parsing as an Error with code 9 in Description format. The
 * value is added before the option, so the value takes the first parameter position and the option
 * the second.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class CanNotParseAsIntegerError : BaseMessage
    {
        public CanNotParseAsIntegerError(object value, object option) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(value);
            this.AddParameter(option);
        }
    }
}
