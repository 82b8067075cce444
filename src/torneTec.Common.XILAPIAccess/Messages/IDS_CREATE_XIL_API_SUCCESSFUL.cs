/*
 * Defines an Information-severity message with code 30 under main module 6 and submodule 1847, in
 * DialogFormatA, carrying one string parameter. MessageHandlerWrapper replaces the ModuleName set
 * here when it displays the message.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_CREATE_XIL_API_SUCCESSFUL : BaseMessage
    {
        #region Constructors

        public IDS_CREATE_XIL_API_SUCCESSFUL(string param1) : base(Severity.Information)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 30;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
        }

        #endregion Constructors
    }
}
