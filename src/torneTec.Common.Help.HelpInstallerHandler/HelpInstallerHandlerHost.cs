/*
 * WCF endpoint for submitting installer jobs: SendOptions takes the calling client's duplex
 * callback channel from the current operation and queues it with the options in the shared job
 * manager.
 */
using System.ServiceModel;
using torneTec.Common.Help.HelpInstaller;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class HelpInstallerHandlerHost : IOptionsService
    {

        public IOptionsServiceCallback OptionsServiceCallback { get; private set; }


        public void SendOptions(HelpInstallerOptions options)
        {
            OptionsServiceCallback = OperationContext.Current.GetCallbackChannel<IOptionsServiceCallback>();

            HelpInstallerJobManager.Instance.AddJob(options, OptionsServiceCallback);
        }
    }
}
