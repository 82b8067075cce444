using System;
using System.Collections.Generic;

namespace torneTec.Common
{
  /// <summary>
  /// Wrapper class to use the functionalitites of the CDSCRestrictedFileDialog class of the 
  /// torneTec common dialogs framework
  /// </summary>
  public unsafe partial class DSCRestrictedFileDialogWrapper
  {
    /// <summary>
    /// The native restricted dialog; it is created by an overload that is not in this file.
    /// </summary>
    DSCRestrictedFileDialog* m_FileDialog;
    /// <summary>
    /// Created once in the constructor, so SelectedFiles is never null.
    /// </summary>
    List<string> m_SelectedFiles;
    bool m_Multiselect;


    /// <summary>
    /// Creates a new DSCRestrictedFileDialogWrapper instance that is required to use the
    /// file system dialogs of the torneTec Common Dialogs framework. 
    /// </summary>
    public DSCRestrictedFileDialogWrapper()
    {
      // The list is allocated before any dialog exists, so SelectedFiles returns an empty list
      // before a selection is made.
      m_SelectedFiles = new List<string>();
    }

    /// <summary>
    /// Creates the underlying file dialog for further processing
    /// </summary>
    /// <param name="openFileDialog">'true' for a open file dialog, 
    /// 'false' for save file dialog</param>
    /// <param name="filter">this parameter is unused, filters are defined when calling the 'AddRestriction' function</param>
    /// <param name="allowMultiSelect">'true' if multiple files can chosen in the dialog, 'false' allows 
    /// the selection of only one file.</param>
    /// <param name="title">title string that is shown in the header of the dialog.</param>
    /// <param name="parentHwnd">The handle of the parent window as integer, see also windows API pinvoke details</param>
    public virtual void CreateFileDialog(
      bool openFileDialog, string filter,
      bool allowMultiSelect, string title,
      IntPtr parentHwnd)
    {
      // Forwards with a trailing null; filter is documented as unused, and restrictions are added
      // separately.
      CreateFileDialog(openFileDialog, filter, allowMultiSelect, title, parentHwnd, null);
    }

    /// <summary>
    /// Creates the underlying file dialog for further processing
    /// </summary>
    /// <param name="openFileDialog">'true' for a open file dialog, 
    /// 'false' for save file dialog</param>
    /// <param name="filter">this parameter is unused, filters are defined when calling the 'AddRestriction' function</param>
    /// <param name="allowMultiSelect">'true' if multiple files can chosen in the dialog, 'false' allows 
    /// the selection of only one file.</param>
    /// <param name="title">title string that is shown in the header of the dialog.</param>
    public virtual void CreateFileDialog(
      bool openFileDialog, string filter, bool allowMultiSelect, string title)
    {
      // This overload goes through the five-argument overload with no parent window; it is
      // virtual, so an override of that overload also runs here.
      CreateFileDialog(openFileDialog, filter, allowMultiSelect, title, IntPtr.Zero);
    }

    /// <summary>
    /// This property contains the list of selected files from a file dialog. 
    /// </summary>
    /// <returns>Returns the list of full (absolute) path names of the selected 
    /// and existing files.</returns>
    public virtual List<string> SelectedFiles
    {
      get
      {
        // Returns the live list, not a copy.
        return m_SelectedFiles;
      }
    }
  }
}
