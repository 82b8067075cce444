/*
 * Defines an error-severity message with code 1 in main module 6, submodule 1840, shown as an
 * OK/Cancel dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.FirmwareManager.Gui.Messages
{
    public class ErrorInitializePlatformManagement : BaseMessage
    {
        public ErrorInitializePlatformManagement()
            : base(Severity.Error)
        {
            ModuleName = "Firmware Manager";
            MainModuleNumber = 6;
            SubModuleNumber = 1840;
            MessageCode = 1;

            DialogFormat = DialogFormat.OkCancel;
        }
    }
}
