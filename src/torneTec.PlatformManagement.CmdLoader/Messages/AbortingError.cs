/*
 * Builds an Error message with code 18 whose only parameter is the product name, in Description
 * format, under module name CmdLoader with main number 6 and sub number 1826.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class AbortingError : BaseMessage
    {
        public AbortingError(string productName) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 18;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(productName);
        }
    }
}
