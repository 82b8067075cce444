/*
 * Error with code 21 in Description format. Its single parameter is typed object rather than
 * string, so a value of any type can be passed in the product name position.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ExceptionCaughtError : BaseMessage
    {
        public ExceptionCaughtError(object productName) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 21;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(productName);
        }
    }
}
