/*
 * Builds a small borderless tool window that stays on top, has no control box or taskbar entry,
 * and fills its padded area with one label holding the description; the two-argument constructor
 * only supplies a default title.
 */
namespace torneTec.PlatformManagement.BasicControls
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// The small borderless form that <see cref="WaitFormHelper"/> shows while the caller works: a
  /// title and the description text.
  /// </summary>
  public class WaitForm : Form
  {
    private readonly Label descriptionLabel;

    public WaitForm(IWin32Window parent, string description) : this(parent, description, "Please wait")
    {
    }

    public WaitForm(IWin32Window parent, string description, string title)
    {
      this.Text = title;
      this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
      this.ControlBox = false;
      this.ShowInTaskbar = false;
      this.TopMost = true;
      // Keeps the window at least 250 by 80 pixels even when the description is short.
      this.MinimumSize = new Size(250, 80);
      this.Padding = new Padding(12);
      this.descriptionLabel = new Label { AutoSize = true, Dock = DockStyle.Fill, Text = description };
      this.Controls.Add(this.descriptionLabel);
    }

    /// <summary>
    /// Reads and writes the label itself, so the shown text can change after construction.
    /// </summary>
    public string DesriptionText
    {
      get { return this.descriptionLabel.Text; }
      set { this.descriptionLabel.Text = value; }
    }
  }
}
