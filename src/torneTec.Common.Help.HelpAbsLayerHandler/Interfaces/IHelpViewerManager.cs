/*
 * Declares one entry point that accepts an ICommand help request.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpViewerManager
  {
    #region Methods

    void RequestHelp(ICommand command);

    #endregion
  }
}
