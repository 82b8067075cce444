/*
 * Error with code 16 and one string parameter, param1, which is passed directly to AddParameter.
 * It uses the Description format and the usual CmdLoader module numbers 6 and 1826.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class PlatformIsNotRegisteredError : BaseMessage
    {
        public PlatformIsNotRegisteredError(string param1) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 16;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(param1);
        }
    }
}
