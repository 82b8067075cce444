// Stand-in for the native DSCSingleLineEditDialog: a Windows Forms one-line text prompt that keeps
// itself open, and names the fault, until the text passes the enabled validations.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

internal sealed class NativeSingleLineEditDialog : Form
{
  // the flags of DSCSingleLineEditDialogWrapper.ValidationTypes
  const uint FileName = 1, FolderName = 2, NotInList = 4, InList = 8, MinLength_ = 16, MaxLength_ = 32, LimitOpusMake = 64;
  static readonly char[] s_InvalidNameChars = "\\/:*?\"<>|".ToCharArray();

  readonly TextBox m_Edit = new TextBox();
  readonly Label m_Error = new Label();

  internal uint ValidationTypes;
  internal int MinLength;
  internal int MaxLength;
  internal List<string> List = new List<string>();

  internal NativeSingleLineEditDialog(string title, string label)
  {
    Text = title;
    FormBorderStyle = FormBorderStyle.FixedDialog;
    StartPosition = FormStartPosition.CenterScreen;
    MinimizeBox = MaximizeBox = ShowInTaskbar = false;
    ClientSize = new Size(360, 110);
    var prompt = new Label { Text = label, AutoSize = true, Location = new Point(10, 10) };
    m_Edit.SetBounds(10, 30, 340, 20);
    m_Error.SetBounds(10, 55, 340, 20);
    m_Error.ForeColor = Color.Red;
    var ok = new Button { Text = "OK", Location = new Point(190, 80) };
    ok.Click += (s, e) =>
    {
      string error = Check(m_Edit.Text);
      m_Error.Text = error ?? string.Empty;
      if (error == null)
      {
        DialogResult = DialogResult.OK;
      }
    };
    var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 80) };
    AcceptButton = ok;
    CancelButton = cancel;
    Controls.AddRange(new Control[] { prompt, m_Edit, m_Error, ok, cancel });
  }

  internal string EditText
  {
    get { return m_Edit.Text; }
    set { m_Edit.Text = value; }
  }

  internal string ErrorText
  {
    get { return m_Error.Text; }
  }

  /// <summary>Returns why the text fails the enabled validations, or null when it passes.</summary>
  internal string Check(string text)
  {
    bool Has(uint flag) => (ValidationTypes & flag) != 0;
    if (Has(MinLength_) && text.Length < MinLength)
      return "The text must have at least " + MinLength + " characters.";
    if (Has(MaxLength_) && text.Length > MaxLength)
      return "The text must have at most " + MaxLength + " characters.";
    if ((Has(FileName) || Has(FolderName)) &&
        (text.Trim().Length == 0 || text.IndexOfAny(s_InvalidNameChars) >= 0 || text.Any(char.IsControl) || text.EndsWith(".") || text.EndsWith(" ")))
      return Has(FileName) ? "The text is no valid file name." : "The text is no valid folder name.";
    if (Has(LimitOpusMake) && !text.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.'))
      return "The text is no valid OpusMake option.";
    bool inList = List.Contains(text, StringComparer.OrdinalIgnoreCase);
    if (Has(InList) && !inList)
      return "The text is not in the list.";
    if (Has(NotInList) && inList)
      return "The text is already in the list.";
    return null;
  }
}
