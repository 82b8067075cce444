using System;
using System.Collections.Generic;

namespace torneTec.Common
{
  /// <summary>
  /// Wrapper class to use the functionalitites of the DSCFileDialog class of the 
  /// torneTec common dialogs framework
  /// </summary>
  public unsafe partial class DSCFileDialogWrapper
  {
    /// <summary>
    /// The native dialog behind this wrapper; the overloads here only forward, and the dialog is
    /// created by the overload that takes six arguments.
    /// </summary>
    DSCFileDialog* m_FileDialog;
    /// <summary>
    /// This list is created once in the constructor and never replaced, so SelectedFiles is never
    /// null.
    /// </summary>
    List<string> m_SelectedFiles;
    /// <summary>
    /// Records the allowMultiSelect choice for use outside these members.
    /// </summary>
    bool m_Multiselect;


    /// <summary>
    /// Creates a new DSCFileDialogWrapper instance that is required to use the
    /// file system dialogs of the torneTec Common Dialogs framework. 
    /// </summary>
    public DSCFileDialogWrapper()
    {
      // The list is allocated before any dialog exists so that callers can read SelectedFiles at
      // any time and get an empty list, not null.
      m_SelectedFiles = new List<string>();
    }

    /// <summary>
    /// Creates the underlying file dialog for further processing
    /// </summary>
    /// <param name="openFileDialog">'true' for a open file dialog, 
    /// 'false' for save file dialog</param>
    /// <param name="filter">filter string that defines the file filters with a pattern
    ///  that is used by the windows WinAPI GetOpenFileName and GetSaveFileName functions.
    ///  A filter like '<c>Simulink Models (*.mdl,*.slx)|*.mdl;*.slx|MDL Files (*.mdl)|*.mdl|SLX Files (*.slx)|*.slx||</c>' 
    ///  results in a list of three selectable groups 'Simulink Models (*.mdl,*.slx)', 'MDL Files (*.mdl)' and 'SLX Files (*.slx)'. Note that the last entry in the filter string 
    ///  has to be '|' as terminating character.</param>
    /// <param name="allowMultiSelect">'true' if multiple files can chosen in the dialog, 'false' allows 
    /// the selection of only one file.</param>
    /// <param name="title">title string that is shown in the header of the dialog.</param>
    /// <param name="parentHwnd">The handle of the parent window as integer, see also windows API pinvoke details</param>
    public virtual void CreateFileDialog(
      bool openFileDialog, string filter,
      bool allowMultiSelect, string title,
      IntPtr parentHwnd)
    {
      // Forwards to the full overload; the trailing null leaves its last argument unset.
      CreateFileDialog(openFileDialog, filter, allowMultiSelect, title, parentHwnd, null);
    }

    /// <summary>
    /// Creates the underlying file dialog for further processing
    /// </summary>
    /// <param name="openFileDialog">'true' for a open file dialog, 
    /// 'false' for save file dialog</param>
    /// <param name="filter">filter string that defines the file filters with a pattern
    ///  that is used by the windows WinAPI GetOpenFileName and GetSaveFileName functions.
    ///  A filter like '<c>Simulink Models (*.mdl,*.slx)|*.mdl;*.slx|MDL Files (*.mdl)|*.mdl|SLX Files (*.slx)|*.slx||</c>' 
    ///  results in a list of three selectable groups 'Simulink Models (*.mdl,*.slx)', 'MDL Files (*.mdl)' and 'SLX Files (*.slx)'. Note that the last entry in the filter string 
    ///  has to be '|' as terminating character.</param>
    /// <param name="allowMultiSelect">'true' if multiple files can chosen in the dialog, 'false' allows 
    /// the selection of only one file.</param>
    /// <param name="title">title string that is shown in the header of the dialog.</param>
    public virtual void CreateFileDialog(
      bool openFileDialog, string filter,
      bool allowMultiSelect, string title)
    {
      // IntPtr.Zero means no parent window is given, so the dialog is created without an owner.
      CreateFileDialog(openFileDialog, filter, allowMultiSelect, title, IntPtr.Zero, null);
    }

    /// <summary>
    /// This property contains the list of selected file(s) from a file dialog. 
    /// </summary>
    /// <returns>Returns the list of full (absolute) path names of the selected 
    /// and existing file(s).</returns>
    public virtual List<string> SelectedFiles
    {
      get
      {
        // Returns the live list, not a copy, so changes made by callers affect what this wrapper
        // holds.
        return m_SelectedFiles;
      }
    }
  }
}
