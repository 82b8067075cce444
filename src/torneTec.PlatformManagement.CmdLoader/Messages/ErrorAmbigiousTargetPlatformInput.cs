/*
 * Parameterless Error with code 37 in Description format. At output levels 1 and 2 the accessor's
 * console threshold is Error, so WriteToLogAndConsole prints this message.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorAmbigiousTargetPlatformInput : BaseMessage
    {
        public ErrorAmbigiousTargetPlatformInput() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 37;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
