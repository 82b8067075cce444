//**********************************************************************************
// InfoSettingEthernetSwitchValues.cs
//**********************************************************************************

using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.BasicControls.Messages
{
    /// <summary>
    /// Info-severity message with code 1, the lowest of the three codes sharing main module 6 and
    /// sub-module 1848. It is also shown with OK and Cancel.
    /// </summary>
    public class InfoSettingEthernetSwitchValues : BaseMessage
    {
		public InfoSettingEthernetSwitchValues()
             :base(Severity.Info )
		{
			this.ModuleName = "Platform Management";
			this.MainModuleNumber = 6;
			this.SubModuleNumber = 1848;
			this.MessageCode=1; 

			this.DialogFormat = DialogFormat.OkAndCancel;
		}
    }
}
