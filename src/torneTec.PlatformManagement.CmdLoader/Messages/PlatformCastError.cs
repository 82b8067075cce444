/*
 * Parameterless Error with code 17 in Description format. PlatformManagementCastError uses the
 * nearby code 15, and neither message carries any detail values.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class PlatformCastError : BaseMessage
    {
        public PlatformCastError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 17;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
