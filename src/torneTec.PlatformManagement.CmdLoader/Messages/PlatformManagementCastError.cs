/*
 * Parameterless Error with code 15 in Description format. All fields are fixed in the constructor,
 * so a caller only decides whether to log it with WriteToLog or also print it with
 * WriteToLogAndConsole.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class PlatformManagementCastError : BaseMessage
    {
        public PlatformManagementCastError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 15;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
