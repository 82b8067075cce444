/*
 * Declares a viewer tied to one caller, product and major and minor version that reports whether
 * it runs and accepts ICommand help requests.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpViewer
  {
    #region Properties

    string Caller { get; }
    string ProductName { get; }
    string ProductVersionMajor { get; }
    string ProductVersionMinor{ get; }

    bool IsRunning { get; }

    #endregion

    #region Methods

    void Initialize();

    void RequestHelp(ICommand command);

    #endregion
  }
}
