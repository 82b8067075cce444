/*
 * Error with code 7 whose only value is one string parameter, param1. It uses the Description
 * format and the module name CmdLoader, with main number 6 and sub number 1826.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ValueOfTheOptionNotFoundError : BaseMessage
    {
        public ValueOfTheOptionNotFoundError(string param1) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(param1);
        }
    }
}
