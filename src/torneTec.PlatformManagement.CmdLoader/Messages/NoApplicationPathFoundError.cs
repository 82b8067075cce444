/*
 * Parameterless Error with code 5 in Description format. The related
 * SeveralAppicationPathFoundError uses code 6, and neither message passes any path values along.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class NoApplicationPathFoundError : BaseMessage
    {
        public NoApplicationPathFoundError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
