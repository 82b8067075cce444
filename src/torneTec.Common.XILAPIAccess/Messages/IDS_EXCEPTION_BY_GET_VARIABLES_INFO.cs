/*
 * Defines a Warning-severity message with code 27 under main module 6 and submodule 1847, in
 * DialogFormatA. Its two string parameters are added in argument order, and every instance has the
 * same severity and code.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_EXCEPTION_BY_GET_VARIABLES_INFO : BaseMessage
    {
        #region Constructors

        public IDS_EXCEPTION_BY_GET_VARIABLES_INFO(string param1, string param2) : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 27;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
