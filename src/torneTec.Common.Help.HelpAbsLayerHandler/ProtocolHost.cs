/*
 * Adapts AsyncSocketListener to IProtocolHost. The interface's port, StartListening and both
 * events are explicit implementations that forward to the inherited members of the same names, so
 * handlers added through either view land on the same events. Initialize only sets the text the
 * base class uses as its listening message.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
  using System;

  using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
  using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
  using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

  public class ProtocolHost : AsyncSocketListener, IProtocolHost
  {
    public ProtocolHost(ILogger logger) : base(logger)
    {
      // The logger also goes to the base constructor; this copy serves the error path in
      // Initialize.
      this.Logger = logger;
    }

    #region Properties

    private ILogger Logger { get; }

    #endregion

    #region Methods

    public void Initialize()
    {
      try
      {
        // Only sets the message text; listening itself begins through StartListening.
        this.ListeningMessage = "Handler listening to Receiver connections...";
      }
      catch (Exception exception)
      {
        this.Logger.Log(exception, MessageType.Error);
      }
    }

    int IProtocolHost.Port
    {
      get => this.Port;

      set => this.Port = value;
    }

    void IProtocolHost.StartListening()
    {
      this.StartListening();
    }

    event EventHandler IProtocolHost.OnReceiveReady
    {
      add
      {
        this.OnReceiveReady += value;
      }

      remove
      {
        this.OnReceiveReady -= value;
      }
    }

    event EventHandler<ReceivedDataEventArgs> IProtocolHost.OnReceivedData
    {
      add
      {
        this.OnReceivedData += value;
      }

      remove
      {
        this.OnReceivedData -= value;
      }
    }

    #endregion
  }
}
