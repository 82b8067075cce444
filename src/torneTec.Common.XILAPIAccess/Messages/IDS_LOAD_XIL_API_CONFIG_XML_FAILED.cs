/*
 * Defines an Error-severity message with code 31 under main module 6 and submodule 1847, in
 * DialogFormatA, with one string parameter. MessageHandlerWrapper overwrites ModuleName with its
 * own callback's value on display.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_LOAD_XIL_API_CONFIG_XML_FAILED : BaseMessage
    {
        #region Constructors

        public IDS_LOAD_XIL_API_CONFIG_XML_FAILED(string param1) : base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 31;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
        }

        #endregion Constructors
    }
}
