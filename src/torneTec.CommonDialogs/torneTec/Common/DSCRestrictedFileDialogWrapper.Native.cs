using System;
using System.Windows.Forms;

namespace torneTec.Common
{
  public unsafe partial class DSCRestrictedFileDialogWrapper
  {
    /// <summary>
    /// Creates the underlying file dialog for further processing
    /// </summary>
    /// <param name="openFileDialog">'true' for a open file dialog, 'false' for save file dialog</param>
    /// <param name="filter">this parameter is unused, filters are defined when calling the 'AddRestriction' function</param>
    /// <param name="allowMultiSelect">'true' if multiple files can chosen in the dialog</param>
    /// <param name="title">title string that is shown in the header of the dialog.</param>
    /// <param name="parentHwnd">The handle of the parent window, or IntPtr.Zero</param>
    /// <param name="initialDirectory">The folder the dialog starts in, or null</param>
    public virtual void CreateFileDialog(
      bool openFileDialog, string filter,
      bool allowMultiSelect, string title,
      IntPtr parentHwnd, string initialDirectory)
    {
      Destroy();
      m_Multiselect = allowMultiSelect;
      m_FileDialog = Module1.CreateRestrictedFileDialog(openFileDialog, allowMultiSelect, title, parentHwnd, initialDirectory);
    }

    /// <summary>
    /// Restricts the dialog to the files that match the pattern; with several restrictions a file
    /// must match one of them, and the dialog refuses any other.
    /// </summary>
    /// <param name="description">the text of the filter entry, e.g. 'MDL Files (*.mdl)'</param>
    /// <param name="pattern">the file patterns, separated by ';', e.g. '*.mdl;*.slx'</param>
    public virtual void AddRestriction(string description, string pattern)
    {
      if (m_FileDialog == null)
      {
        throw new InvalidOperationException();
      }
      Module1.AddRestriction(m_FileDialog, description, pattern);
    }

    /// <summary>
    /// Shows the file dialog created by CreateFileDialog; on OK, SelectedFiles holds the chosen files.
    /// </summary>
    public virtual DialogResult ShowDialog()
    {
      if (m_FileDialog == null)
      {
        throw new InvalidOperationException();
      }
      return Module1.ShowFileDialog(m_FileDialog, m_SelectedFiles);
    }

    /// <summary>
    /// Releases the underlying file dialog.
    /// </summary>
    public virtual void Destroy()
    {
      Module1.Release(m_FileDialog);
      m_FileDialog = null;
    }
  }
}
