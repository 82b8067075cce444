/*
 * Contract for checking command-line arguments: set Arguments, then call Validate.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver.Interfaces
{
    public interface IArgumentValidator
    {
        string[] Arguments { get; set; }
        bool Validate();
    }
}
