/*
 * Defines a Warning-severity message with code 28 under main module 6 and submodule 1847, in
 * DialogFormatA. It takes two string parameters, appended in argument order, and otherwise matches
 * the variables-info warning, which uses code 27.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_EXCEPTION_BY_GET_VARIABLES_DATA_TYPE : BaseMessage
    {
        #region Constructors

        public IDS_EXCEPTION_BY_GET_VARIABLES_DATA_TYPE(string param1, string param2) : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 28;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
