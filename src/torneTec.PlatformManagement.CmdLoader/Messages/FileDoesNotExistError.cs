/*
 * Error with code 10 and no parameters, so this message cannot carry the name of the missing file.
 * It uses the Description format.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class FileDoesNotExistError : BaseMessage
    {
        public FileDoesNotExistError() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
