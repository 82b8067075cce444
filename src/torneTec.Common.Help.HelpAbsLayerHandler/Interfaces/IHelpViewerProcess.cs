/*
 * Declares a startable process with a read-only flag telling whether it runs.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpViewerProcess
  {
    #region Properties

    bool IsRunning { get; }

    #endregion

    #region Methods

    void Start();

    #endregion
  }
}
