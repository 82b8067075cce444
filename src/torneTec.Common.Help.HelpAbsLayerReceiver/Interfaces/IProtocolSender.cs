/*
 * Contract for sending a protocol string to a listener on Port.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver.Interfaces
{
    public interface IProtocolSender
    {
        int Port { get; set; }
        bool ReadyToSend { get; }
        void Send(string protocol);
    }
}
