/*
 * Defines a parameterless Information-severity message with code 20 under main module 6 and
 * submodule 1847, in DialogFormatA. Its counterpart with code 21 carries one parameter.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_NO_XIL_API_IMPLEMENTATION_FOUND : BaseMessage
    {
        #region Constructors

        public IDS_NO_XIL_API_IMPLEMENTATION_FOUND() : base(Severity.Information)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 20;

            DialogFormat = DialogFormat.DialogFormatA;
        }

        #endregion Constructors
    }
}
