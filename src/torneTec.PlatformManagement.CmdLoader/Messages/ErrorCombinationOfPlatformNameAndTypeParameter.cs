/*
 * Parameterless Error with code 41. Its module numbers 6 and 1826 have to agree with the CmdLoader
 * constants, or the accessor's event handler echoes it to the console a second time.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorCombinationOfPlatformNameAndTypeParameter : BaseMessage
    {
        public ErrorCombinationOfPlatformNameAndTypeParameter() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 41;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
