/*
 * Raises TimeoutReached repeatedly while no activity is reported. Callers call Start once, then
 * Reset on each activity to push the deadline back, and Stop to end it. The timer keeps firing
 * every Timeout interval until it is stopped or reset.
 */
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using System;
using System.Timers;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Controlling
{
  public class IdleTimer
  {
    /// <summary>
    /// timeout is the System.Timers.Timer interval, which is in milliseconds; the timer is created
    /// but not started here.
    /// </summary>
    public IdleTimer(ILogger logger, int timeout)
    {
      this.Logger = logger;
      this.Timeout = timeout;
      this.Timer = new System.Timers.Timer(this.Timeout);
    }

    public bool Enabled
    {
      get
      {
        if (this.Timer == null)
        {
          return false;
        }

        return this.Timer.Enabled;
      }

      set
      {
        if (this.Timer != null)
        {
          this.Timer.Enabled = value;
        }
      }
    }

    private ILogger Logger { get; }
    private int Timeout { get; }
    private System.Timers.Timer Timer { get; }

    public event EventHandler TimeoutReached;

    public void Start()
    {
      this.Timer.Enabled = true;
      // AutoReset keeps the timer firing after each timeout, so a handler sees TimeoutReached
      // again every interval until Stop.
      this.Timer.AutoReset = true;
      this.Timer.Elapsed += this.OnIdleTimeReached;
      this.Timer.Start();

      this.Logger.Log("start", MessageType.Info);
    }

    public void Stop()
    {
      if (!this.Timer.Enabled)
      {
        return;
      }

      this.Timer.Stop();
      this.Enabled = false;

      this.Logger.Log("stopped", MessageType.Info);
    }

    public void Reset()
    {
      // A stopped timer is not restarted by Reset, so activity after Stop has no effect.
      if (!this.Timer.Enabled)
      {
        return;
      }

      // Stop followed by Start restarts the full interval, so a reset 900 ms into a 1000 ms
      // timeout fires 1000 ms later, not 100 ms.
      this.Timer.Stop();
      this.Timer.Start();
      this.Enabled = true;

      this.Logger.Log("reset", MessageType.Info);
    }

    public void OnIdleTimeReached(object sender, ElapsedEventArgs e)
    {
      // Runs on the thread that System.Timers.Timer raises Elapsed on, not on the thread that
      // called Start.
      this.TimeoutReached?.Invoke(this, e);
    }
  }
}
