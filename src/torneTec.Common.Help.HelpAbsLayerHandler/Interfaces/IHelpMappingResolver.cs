/*
 * Declares one step that works on an ICommand in place, returning nothing.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpMappingResolver
  {
    void ResolveCommand(ICommand command);
  }
}
