/*
 * Defines a Warning-severity message with code 39 under main module 6 and submodule 1847, in
 * DialogFormatA. Its two string parameters are added in argument order, and this is the highest
 * code among these messages.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_VARIABLE_DATA_TYPE_NOT_SUPPORTED : BaseMessage
    {
        #region Constructors

        public IDS_VARIABLE_DATA_TYPE_NOT_SUPPORTED(string param1, string param2) : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 39;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
