//**********************************************************************************
// InfoRebootToActivateConfiguration.cs
//**********************************************************************************

using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.BasicControls.Messages
{
    /// <summary>
    /// Info-severity message with code 2, under the same main module and sub-module numbers as its
    /// neighbours. Like them, it offers an OK and Cancel choice rather than OK alone.
    /// </summary>
    public class InfoRebootToActivateConfiguration : BaseMessage
    {
		public InfoRebootToActivateConfiguration()
             :base(Severity.Info )
		{
			this.ModuleName = "Platform Management";
			this.MainModuleNumber = 6;
			this.SubModuleNumber = 1848;
			this.MessageCode=2; 

            this.DialogFormat = DialogFormat.OkAndCancel;
		}
    }
}
