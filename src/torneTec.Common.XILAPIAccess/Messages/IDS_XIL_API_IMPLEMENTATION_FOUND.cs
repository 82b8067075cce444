/*
 * Defines an Information-severity message with code 21 under main module 6 and submodule 1847, in
 * DialogFormatA, with one string parameter. It pairs with the parameterless message that has code
 * 20.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_XIL_API_IMPLEMENTATION_FOUND : BaseMessage
    {
        #region Constructors

        public IDS_XIL_API_IMPLEMENTATION_FOUND(string param1) : base(Severity.Information)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 21;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
        }

        #endregion Constructors
    }
}
