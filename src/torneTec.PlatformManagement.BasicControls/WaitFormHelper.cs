using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Foundation.Utils;


namespace torneTec.PlatformManagement.BasicControls
{
  /// <summary>
  ///   Helper class for showing a waiting form
  /// </summary>
  public sealed class WaitFormHelper : DisposableClass
  {
    /// <summary>
    /// The form is built and pumped on the task's thread, not on the caller's UI thread, and stays
    /// open until this helper is disposed.
    /// </summary>
    private IWin32Window parentWindow = null;
    private Task<WaitForm> task = null;
    /// <summary>
    /// Point.Empty means no position was given, and the form is then centred on the screen.
    /// </summary>
    private System.Drawing.Point windowLocation = Point.Empty;
    private string descriptionText = null;
    private string titelText = null;


    /// <summary>
    ///  Instantiates a new WaitFormHelper
    /// </summary>
    /// <param name="parent">The parent window</param>
    /// <param name="location">The location where the window should appear at</param>
    /// <param name="text">THe descriptive text</param>
    public WaitFormHelper(IWin32Window parent, System.Drawing.Point location, string text)
    {
      this.parentWindow = parent;
      this.windowLocation = location;
      this.descriptionText = text;
    }


    /// <summary>
    ///   Instantiates a new WaitFormHelper
    /// </summary>
    /// <param name="parent">The parent window</param>
    /// <param name="location">The location where the window should appear at</param>
    /// <param name="text">THe descriptive text</param>
    /// <param name="titel">Window title</param>
    public WaitFormHelper(IWin32Window parent, System.Drawing.Point location, string text, string titel) : this(parent, location, text)
    {
      this.titelText = titel;
    }


    /// <summary>
    ///  shows a WaitFormHelper
    /// </summary>
    /// <param name="millisecondsTimeout">Timeout to show the helper</param>
    public void ShowWaitForm(int millisecondsTimeout)
    {
      // This does not work with Automated Unit Tests
      if (this.task != null || AutomationFlag.IsAutomated)
      {
        return;
      }

      // The helper itself is passed as the task state and read back as form inside the body.
      this.task = new Task<WaitForm>((obj) =>
      {
        var form = obj as WaitFormHelper;
        WaitForm win = null;
        if (titelText == null)
        {
          win = new WaitForm(form.parentWindow, form.descriptionText);
        }
        else
        {
          win = new WaitForm(form.parentWindow, form.descriptionText, form.titelText);
        }                

        if (form.windowLocation != System.Drawing.Point.Empty)
        {
          win.Location = form.windowLocation;
        }
        else
        {
          win.StartPosition = FormStartPosition.CenterScreen;
        }
        
        // Scaling from a 96 DPI base with AutoSize lets the form grow to fit the text on high-DPI
        // screens.
        win.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        win.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        win.AutoSize = true;

        if (!string.IsNullOrEmpty(form.descriptionText))
        {
          win.DesriptionText = form.descriptionText;
        }

        try
        {

          // Invalidate and Update paint the form at once, before the message loop starts.
          win.Show();
          win.Invalidate();
          win.Update();

          // This loop keeps the form's messages pumped until Dispose sets Disposed; the thread
          // stays busy the whole time.
          while (!this.Disposed)
          {
            System.Windows.Forms.Application.DoEvents();
          }
          
          win.Close();
        }
        catch
        {
        }

        return win;
      }, this);
      this.task.Start();
      // The caller blocks for at most millisecondsTimeout and then goes on while the form stays
      // up.
      this.task.Wait(millisecondsTimeout);
    }


    protected override void Dispose(bool disposing)
    {
      // The base call sets Disposed first, which ends the pumping loop so the task can finish.
      base.Dispose(disposing);

      if (this.task != null)
      {
        // Waits up to 10 times 100 ms, about one second, for the form to close; after that the
        // task is left running and kept.
        for (int i = 10; !this.task.IsCompleted && i > 0; i--)
        {
          this.task.Wait(100);
        }
        if (this.task.IsCompleted)
        {
          try
          {
            this.task.Dispose();
            this.task = null;
          }
          catch
          {
          }
        }
      }
    }
  }
}
