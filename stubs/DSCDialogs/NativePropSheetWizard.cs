// Stand-in for the native DSCCOMPropSheetWizard: a Windows Forms wizard with Back, Next, Finish and
// Cancel; its title is shown in WITHTITLE and WITHPAGELIST mode, the list of pages in WITHPAGELIST mode.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

internal sealed class NativePropSheetWizard : Form
{
  // the values of DSCPropSheetWizardWrapper.WrWizardMode
  const int Standard = 0, WithPageList = 2;

  readonly int m_Mode;
  readonly List<Control> m_Pages = new List<Control>();
  readonly ListBox m_PageList = new ListBox { Dock = DockStyle.Left, Width = 150 };
  readonly Label m_Title = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(FontFamily.GenericSansSerif, 12f) };
  readonly Panel m_PagePanel = new Panel { Dock = DockStyle.Fill };
  readonly Button m_Back = new Button { Text = "< Back" };
  readonly Button m_Next = new Button { Text = "Next >" };
  int m_Current = -1;

  internal bool AutoApply = true;
  internal bool ResizeToPage = true;
  internal bool ShowPageList = true;
  internal Size InitialSize = Size.Empty;

  internal NativePropSheetWizard(int mode, string title)
  {
    m_Mode = mode;
    Text = title;
    m_Title.Text = title;
    m_Title.Visible = mode != Standard;
    StartPosition = FormStartPosition.CenterScreen;
    ClientSize = new Size(560, 380);
    var finish = new Button { Text = "Finish", DialogResult = DialogResult.OK };
    var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
    var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
    buttons.Controls.AddRange(new Control[] { cancel, finish, m_Next, m_Back });
    m_Back.Click += (s, e) => SelectPage(m_Current - 1);
    m_Next.Click += (s, e) => SelectPage(m_Current + 1);
    finish.Click += (s, e) => Apply();
    m_PageList.SelectedIndexChanged += (s, e) => SelectPage(m_PageList.SelectedIndex);
    CancelButton = cancel;
    Controls.AddRange(new Control[] { m_PagePanel, m_PageList, m_Title, buttons });
  }

  internal bool ResizingAllowed
  {
    get { return FormBorderStyle == FormBorderStyle.Sizable; }
    set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog; }
  }

  internal int CurrentPage
  {
    get { return m_Current; }
  }

  internal void AddPage(Control page)
  {
    m_Pages.Add(page);
    m_PageList.Items.Add(page.Text);
  }

  protected override void OnLoad(EventArgs e)
  {
    m_PageList.Visible = m_Mode == WithPageList && ShowPageList;
    SelectPage(0);
    if (!InitialSize.IsEmpty)
    {
      ClientSize = InitialSize;
    }
    base.OnLoad(e);
  }

  void Apply()
  {
    // the page's update: its controls validate when the page is left
    if (AutoApply && m_Current >= 0)
    {
      (m_Pages[m_Current] as ContainerControl)?.ValidateChildren();
    }
  }

  void SelectPage(int index)
  {
    if (index < 0 || index >= m_Pages.Count || index == m_Current)
    {
      return;
    }
    Apply();
    m_Current = index;
    Control page = m_Pages[index];
    m_PagePanel.Controls.Clear();
    if (ResizeToPage)
    {
      ClientSize = ClientSize + (page.Size - m_PagePanel.ClientSize);
    }
    page.Dock = DockStyle.Fill;
    m_PagePanel.Controls.Add(page);
    m_PageList.SelectedIndex = index;
    m_Back.Enabled = index > 0;
    m_Next.Enabled = index < m_Pages.Count - 1;
  }
}
