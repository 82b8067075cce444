using torneTec.Common.Help.HelpAbsLayerHelper.Communication;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Interfaces
{
    /// <summary>
    /// torneTec interface that defines behavior for receiving data
    /// </summary>
    public interface IReceivable
    {
        /// <summary>
        /// The signature matches an event handler, so an implementation can be subscribed directly.
        /// </summary>
        void OnReceived(object sender, ReceivedDataEventArgs receivedDataEventArgs);
    }
}
