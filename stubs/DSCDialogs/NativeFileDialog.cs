// Stand-in for the native DSCFileDialog and DSCRestrictedFileDialog: a Windows Forms open or save
// dialog; a restricted dialog only accepts files that match one of its restrictions.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal sealed class NativeFileDialog : IDisposable
{
  sealed class Owner : IWin32Window
  {
    public Owner(IntPtr handle) { Handle = handle; }
    public IntPtr Handle { get; }
  }

  readonly FileDialog m_Dialog;
  readonly List<KeyValuePair<string, string>> m_Restrictions = new List<KeyValuePair<string, string>>();
  readonly IWin32Window m_Owner;

  internal NativeFileDialog(bool openFileDialog, string filter, bool allowMultiSelect, string title, IntPtr parentHwnd, string initialDirectory)
  {
    m_Dialog = openFileDialog ? new OpenFileDialog { Multiselect = allowMultiSelect } : (FileDialog)new SaveFileDialog();
    m_Dialog.Title = title;
    if (!string.IsNullOrEmpty(filter))
    {
      // the MFC filter ends with "||", Windows Forms takes it without
      m_Dialog.Filter = filter.TrimEnd('|');
    }
    if (initialDirectory != null)
    {
      m_Dialog.InitialDirectory = initialDirectory;
    }
    if (parentHwnd != IntPtr.Zero)
    {
      m_Owner = new Owner(parentHwnd);
    }
    m_Dialog.FileOk += CheckRestrictions;
  }

  internal void AddRestriction(string description, string pattern)
  {
    m_Restrictions.Add(new KeyValuePair<string, string>(description, pattern));
    m_Dialog.Filter = string.Join("|", m_Restrictions.Select(r => r.Key + "|" + r.Value));
  }

  internal bool IsAllowed(string path)
  {
    string name = Path.GetFileName(path);
    return m_Restrictions.Count == 0 || m_Restrictions.Any(r => r.Value.Split(';').Any(p =>
      Regex.IsMatch(name, "^" + Regex.Escape(p.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase)));
  }

  void CheckRestrictions(object sender, CancelEventArgs e)
  {
    // a refused file keeps the dialog open
    e.Cancel = !m_Dialog.FileNames.All(IsAllowed);
  }

  internal DialogResult Show(List<string> selectedFiles)
  {
    selectedFiles.Clear();
    DialogResult result = m_Owner == null ? m_Dialog.ShowDialog() : m_Dialog.ShowDialog(m_Owner);
    if (result == DialogResult.OK)
    {
      selectedFiles.AddRange(m_Dialog.FileNames.Select(Path.GetFullPath));
    }
    return result;
  }

  public void Dispose()
  {
    m_Dialog.Dispose();
  }
}
