/*
 * Defines an information message with code 2 in main module 6, submodule 1840, shown as a Yes/No
 * dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.FirmwareManager.Gui.Messages
{
    public class InfoSwitchToRepairMode : BaseMessage
    {
        public InfoSwitchToRepairMode()
            : base(Severity.Information)
        {
            ModuleName = "Firmware Manager";
            MainModuleNumber = 6;
            SubModuleNumber = 1840;
            MessageCode = 2;

            DialogFormat = DialogFormat.YesNo;
        }
    }
}
