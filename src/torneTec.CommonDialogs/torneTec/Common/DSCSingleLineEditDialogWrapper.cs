using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.Common
{
  /// <summary>
  /// Wrapper class to use the functionality of the DSCSingleLineEditDialog class 
  /// of the torneTec common dialog framework.
  /// </summary>
  public unsafe class DSCSingleLineEditDialogWrapper
  {
    /// <summary>
    /// Enum that represents validation types of DSCSingleLineEdit dialog.
    /// </summary>
    [Flags]
    public enum ValidationTypes
    {
      /// <summary>no validation performed</summary>
      None = 0,
      /// <summary>validation for filenames</summary>
      FileName = 1,
      /// <summary>validation for foldernames</summary>
      FolderName = 2,
      /// <summary>validation to check if entered text is not in the spezified list</summary>
      NotInList = 4,
      /// <summary>validation to check if entered text is in the spezified list</summary>
      InList = 8,
      /// <summary>validation to check for minimum text length</summary>
      MinLength = 16,
      /// <summary>validation to check for maximum text length</summary>
      MaxLength = 32,
      /// <summary>validation to check if input is a valid opusmake option</summary>
      LimitOpusMake = 64
    }

    /// <summary>
    /// Every member below uses this pointer without a null check, so it must point at a created
    /// dialog before any of them is called.
    /// </summary>
    DSCSingleLineEditDialog* m_SingleLineEditDialog;

    /// <summary>
    /// Creates the single line edit dialog.
    /// </summary>
    /// <param name="title">The title of the dialog.</param>
    /// <param name="label">The text above the edit field.</param>
    public DSCSingleLineEditDialogWrapper(string title, string label)
    {
      m_SingleLineEditDialog = Module1.CreateSingleLineEditDialog(title, label);
    }

    /// <summary>
    /// The text of the edit field: set before ShowDialog as the initial text, read after it.
    /// </summary>
    public virtual string Text
    {
      get
      {
        return Module1.GetEditText(m_SingleLineEditDialog);
      }
      set
      {
        Module1.SetEditText(m_SingleLineEditDialog, value);
      }
    }

    /// <summary>
    /// Specifies the list that validations of type "In List" and "Not In List" check the text against.
    /// </summary>
    public virtual void SetValidationList(IEnumerable<string> list)
    {
      Module1.SetValidationList(m_SingleLineEditDialog, list);
    }

    /// <summary>
    /// Shows the dialog; it closes with OK only when the text passes the enabled validations.
    /// </summary>
    public virtual DialogResult ShowDialog()
    {
      return Module1.ShowSingleLineEditDialog(m_SingleLineEditDialog);
    }

    /// <param name="validationTypes">The validation types that should be performed</param>
    /// <summary>
    /// Activates and configures validation for the single line edit dialog.
    /// </summary>
    /// <remarks>
    /// This setting cannot be set or changed, after the single line 
    /// edit dialog was initialized.
    /// </remarks>
    public virtual void EnableValidation(ValidationTypes validationTypes)
    {
      // The flags are combined bitwise and passed as one unsigned value. For example, FileName |
      // MinLength gives 1 + 16 = 17.
      Module1.op(m_SingleLineEditDialog, (uint)validationTypes);
    }



    /// <summary>
    /// Specifies and returns the minimum text length in characters that validation 
    /// requires.  
    /// </summary>
    /// <remarks>
    /// This setting effects only validation of type "Min Length". 
    /// </remarks>
    /// <returns>
    /// The minimum text length in chars.
    /// </returns>
    public virtual int MinTextLength
    {
      get
      {
        // This value only matters when MinLength is among the enabled validation flags.
        return Module1.ov(m_SingleLineEditDialog);
      }
      set
      {
        Module1.ou(m_SingleLineEditDialog, value);
      }
    }

    /// <summary>
    /// Specifies and returns the maximum text length in characters that validation
    /// allows.  
    /// </summary>
    /// <remarks>
    /// This setting effects only validation of type "Max Length". 
    /// </remarks>
    /// <returns>
    /// The maximum text length in chars.
    /// </returns>
    public virtual int MaxTextLength
    {
      get
      {
        return Module1.ot(m_SingleLineEditDialog);
      }
      set
      {
        // This value only matters when MaxLength is among the enabled validation flags.
        Module1.os(m_SingleLineEditDialog, value);
      }
    }
  }
}
