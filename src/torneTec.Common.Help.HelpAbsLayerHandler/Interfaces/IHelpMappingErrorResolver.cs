/*
 * Declares one Resolve operation that takes no arguments and returns nothing.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpMappingErrorResolver
  {
    void Resolve();
  }
}
