//**********************************************************************************
// ErrorSystemDisconnectedAndNotConfigurable.cs
//**********************************************************************************

using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.BasicControls.Messages
{
    /// <summary>
    /// Error-severity message for the shared message handler. It has the same main module 6 and
    /// sub-module 1848 as the two Info messages, and code 3 is what sets it apart. It is shown with
    /// OK and Cancel.
    /// </summary>
    public class ErrorSystemDisconnectedAndNotConfigurable : BaseMessage
    {
		public ErrorSystemDisconnectedAndNotConfigurable()
             :base(Severity.Error )
		{
			this.ModuleName = "Platform Management";
			this.MainModuleNumber = 6;
			this.SubModuleNumber = 1848;
			this.MessageCode=3; 

            this.DialogFormat = DialogFormat.OkAndCancel;
		}
    }
}
