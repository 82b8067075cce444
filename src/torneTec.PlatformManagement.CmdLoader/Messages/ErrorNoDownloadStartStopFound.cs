/*
 * Parameterless Error with code 43 in Description format. It is numbered directly after
 * ErrorDownloadStartStopAmbigious, which has code 42 and likewise takes no parameters.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorNoDownloadStartStopFound : BaseMessage
    {
        public ErrorNoDownloadStartStopFound() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 43;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
