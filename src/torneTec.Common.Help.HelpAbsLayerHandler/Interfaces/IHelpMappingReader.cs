/*
 * Declares a source of deserialized HelpDeskMapping roots keyed by string, with release
 * allocations and ReleaseSpreadProduct entries beside them, filterable for one ICommand.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  using System.Collections.Generic;

  public interface IHelpMappingReader
  {
    #region Property

    IDictionary<string, HelpDeskMapping> HelpMappings { get; }
    IDictionary<string, string> HelpMappingReleaseAllocation { get; }

    IList<ReleaseSpreadProduct> ReleaseSpreadProducts { get; }

    #endregion

    #region Method

    void Read();
    IDictionary<string, HelpDeskMapping> SelectHelpMappings(ICommand command);

    #endregion

    #region Function

    /// <summary>
    /// Takes a single key and mapping pair, in the same shape as a HelpMappings entry.
    /// </summary>
    string ReadPathToHelpLocation(KeyValuePair<string, HelpDeskMapping> mapping);

    #endregion
  }
}
