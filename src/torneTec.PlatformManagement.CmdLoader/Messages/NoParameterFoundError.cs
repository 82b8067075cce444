/*
 * Error with code 2, no parameters and Description format. As with every Error here, output levels
 * 1 and 2 set the accessor's console threshold to Error, so this message prints.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class NoParameterFoundError : BaseMessage
    {
        public NoParameterFoundError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
