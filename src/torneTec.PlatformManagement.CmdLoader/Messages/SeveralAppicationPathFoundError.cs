/*
 * Parameterless Error with code 6 in Description format, the counterpart of
 * NoApplicationPathFoundError with code 5. Neither message includes the paths it concerns.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class SeveralAppicationPathFoundError : BaseMessage
    {
        public SeveralAppicationPathFoundError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
