/*
 * Error with code 42, no parameters and Description format. Codes 1 to 45 each appear exactly once
 * across the shown CmdLoader messages, and this message takes 42.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorDownloadStartStopAmbigious : BaseMessage
    {
        public ErrorDownloadStartStopAmbigious() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 42;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
