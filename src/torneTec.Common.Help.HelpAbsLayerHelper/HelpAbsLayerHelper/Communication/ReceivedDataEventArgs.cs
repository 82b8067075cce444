/*
 * Event data that carries one received string, set once in the constructor and read-only after
 * that.
 */
using System;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication
{
  public class ReceivedDataEventArgs : EventArgs
  {
    public ReceivedDataEventArgs(string data)
    {
      this.Data = data;
    }

    public string Data { get; }
  }
}
