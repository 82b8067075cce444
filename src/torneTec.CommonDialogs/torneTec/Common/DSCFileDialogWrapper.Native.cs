using System;
using System.Windows.Forms;

namespace torneTec.Common
{
  public unsafe partial class DSCFileDialogWrapper
  {
    /// <summary>
    /// Creates the underlying file dialog for further processing
    /// </summary>
    /// <param name="openFileDialog">'true' for a open file dialog, 'false' for save file dialog</param>
    /// <param name="filter">filter string like '<c>MDL Files (*.mdl)|*.mdl||</c>'</param>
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
      m_FileDialog = Module1.CreateFileDialog(openFileDialog, filter, allowMultiSelect, title, parentHwnd, initialDirectory);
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
    /// Releases the underlying file dialog; SelectedFiles stays as it is.
    /// </summary>
    public virtual void Destroy()
    {
      Module1.Release(m_FileDialog);
      m_FileDialog = null;
    }
  }
}
