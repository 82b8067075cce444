/*
 * Declares sending a protocol string over a settable port, with a read-only readiness flag.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
  public interface IHelpRequestSender
  {
    #region Properties

    int Port { get; set; }

    bool ReadyToSend { get; }

    #endregion

    #region methods

    void Send(string protocol);

    #endregion
  }
}
