/*
 * Error message with code 27, no parameters and LogAndTextOnly format. The constructor fixes every
 * field, so callers only choose when to submit it and whether it is also printed.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorAmbigiousRtaControlParameters : BaseMessage
    {
        public ErrorAmbigiousRtaControlParameters() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 27;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
        }
    }
}
