namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IProtocolParser
  {
    bool Parse(string protocol, ICommand command);
  }
}
