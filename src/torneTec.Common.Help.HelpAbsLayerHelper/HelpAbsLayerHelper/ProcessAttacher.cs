/*
 * Decides at startup whether a component pauses so a debugger can be attached. It reads a
 * per-component machine environment variable, parses it as a bool and, when it is true, shows a
 * blocking message box with the process name and id. Enabled records the outcome, and the result
 * is always logged at the end.
 */
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace torneTec.Common.Help.HelpAbsLayerHelper
{
  public class ProcessAttacher
  {
    private ILogger Logger { get; }
    private Enums.HelpAbsLayerComponent HelpAbsLayerComponent { get; }

    public bool Enabled { get; private set; }

    public ProcessAttacher(ILogger logger, Enums.HelpAbsLayerComponent helpAbsLayerComponent)
    {
      this.Logger = logger;
      this.HelpAbsLayerComponent = helpAbsLayerComponent;
    }

    public void Check()
    {
      try
      {
        string environmentVariable = string.Empty;

        // Only four components have a case. HelpInstaller and HelpInstallerHandler leave the
        // variable name empty.
        switch (this.HelpAbsLayerComponent)
        {
          case Enums.HelpAbsLayerComponent.Sender:
            environmentVariable = "DS_HAL_ENABLE_PROCCESS_ATTACH_SENDER";
            break;

          case Enums.HelpAbsLayerComponent.Receiver:
            environmentVariable = "DS_HAL_ENABLE_PROCCESS_ATTACH_RECEIVER";
            break;

          case Enums.HelpAbsLayerComponent.Handler:
            environmentVariable = "DS_HAL_ENABLE_PROCCESS_ATTACH_HANDLER";
            break;

          case Enums.HelpAbsLayerComponent.Viewer:
            environmentVariable = "DS_HAL_ENABLE_PROCCESS_ATTACH_VIEWERS";
            break;
        }

        string valueAsString = System.Environment.GetEnvironmentVariable(environmentVariable,
          System.EnvironmentVariableTarget.Machine);

        if (string.IsNullOrEmpty(valueAsString))
        {
          this.Enabled = false;
          return;
        }

        // bool.TryParse accepts only true or false in any case. A value such as 1 or yes counts as
        // disabled.
        if (!bool.TryParse(valueAsString, out bool valueAsBool))
        {
          this.Enabled = false;
          return;
        }

        if (valueAsBool)
        {
          string processName = Process.GetCurrentProcess().ProcessName;
          int processId = Process.GetCurrentProcess().Id;

          string text = string.Format("In Visual Studio attach to {0} process (ID: {1})!", processName, processId);

          this.Enabled = true;
          // MessageBox.Show blocks this thread until the box is closed, which holds the process at
          // this point while the debugger is attached.
          MessageBox.Show(text, processName);
        }
        else
        {
          this.Enabled = false;
        }
      }
      catch (Exception ex)
      {
        this.Logger.Log(ex, MessageType.Error);
        this.Enabled = false;
      }

      // Runs on every path, including after an exception, so the log always shows the final state.
      this.Logger.Log(this.Enabled ? "enabled" : "disabled", MessageType.Info);
    }
  }
}
