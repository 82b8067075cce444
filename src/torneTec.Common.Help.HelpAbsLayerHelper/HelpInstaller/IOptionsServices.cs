/*
 * WCF contracts for a session-bound service that receives HelpInstallerOptions, paired with a
 * duplex callback contract through which the service calls the client back when options are
 * processed.
 */
using System.ServiceModel;

namespace torneTec.Common.Help.HelpInstaller
{
    [ServiceContract(CallbackContract = typeof(IOptionsServiceCallback), SessionMode = SessionMode.Required)]
    public interface IOptionsService
    {
        [OperationContract]
        void SendOptions(HelpInstallerOptions options);
    }

    [ServiceContract]
    public interface IOptionsServiceCallback
    {
        [OperationContract]
        void OptionsProcessedCallback();
    }
}
