/*
 * Declares turning an ICommand into a serialized XML help request string.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpRequestXmlSerializer
  {
    string CreateSerializedXmlHelpRequest(ICommand command);
  }
}
