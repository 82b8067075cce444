/*
 * Contract for acting on a command-line switch: call Process, then read ProcessingSuccess.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver.Interfaces
{
    public interface IProtocolRegistrator
    {
        string[] CommandLineArguments { get; set; }
        bool ProcessingSuccess { get; }
        void Process();
    }
}
