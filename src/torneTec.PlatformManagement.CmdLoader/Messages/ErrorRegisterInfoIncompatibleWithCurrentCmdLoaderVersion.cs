/*
 * An error-severity message saying register info doesn't match the current CmdLoader version,
 * tagged with fixed module, submodule and message numbers.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorRegisterInfoIncompatibleWithCurrentCmdLoaderVersion : BaseMessage
    {
        public ErrorRegisterInfoIncompatibleWithCurrentCmdLoaderVersion(string platformName)
            : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 46;
            this.DialogFormat = DialogFormat.Yes;
            // The platform name is the message's only parameter.
            AddParameter(platformName);
        }
    }
}
