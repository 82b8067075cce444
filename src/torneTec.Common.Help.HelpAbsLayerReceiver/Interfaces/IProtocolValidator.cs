/*
 * Contract for checking a protocol string: set Protocol, then call Validate.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver.Interfaces
{
    public interface IProtocolValidator
    {
        string Protocol { get; set; }
        bool Validate();
    }
}
