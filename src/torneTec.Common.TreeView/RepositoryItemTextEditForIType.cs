/*
 * A DevExpress text-edit repository item for IType-described values. AdjustEditor sets a
 * regular-expression mask from the type's "Edit" string representation, or clears it; Validating
 * converts the typed-in value into the type, cancels when conversion fails, and stores the result
 * as a TypedValue, which CustomDisplayText then renders through the type's ValueToString.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;
using DevExpress.XtraEditors.Mask;
using System.Text.RegularExpressions;

namespace torneTec.Common.TreeView
{
 /// <summary>
 /// Represents a TextEdit Repository Item that fits to an IType.
 /// </summary>
 /// <!--Design Note: This is a class as otherwise a derived repository item would have to be
 ///                  implemented (which would be just code duplication).-->
 [System.CLSCompliant(false)]
 public class RepositoryItemTextEditForIType : RepositoryItemTextEdit, IAdditionalInformation, IAdjustEditor
 {
  #region Implementation

  #region Value validation handling

  void FormatEditValueEventHandler(object sender, ConvertEditValueEventArgs e)
  {
  }

  void ValidateEventHandler(object sender, CancelEventArgs e)
  {
   object val;
   // Obtains both the IType and the raw value from the sender.
   IType type = RepositoryItemHelper.ExtractInfo1(sender, out val);
   // With a null type conversion is skipped and the value is wrapped with a null type.
   if(type != null && type.IsValue(val) == false)
   {
    // FromArbitraryValue may rewrite val through ref; a false result cancels the Windows Forms
    // validation, so the invalid text is not accepted.
    if(type.FromArbitraryValue(ref val) == false)
    {
     e.Cancel = true;
     return;
    }
   }
   BaseEdit bE = (BaseEdit)sender;
   // The stored value is a TypedValue, the form CustomDisplayTextEventHandler expects.
   bE.EditValue = new TypedValue(type, val);
  }

  void EnterEventHandler(object sender, EventArgs e)
  {
  }

  void ParseEditValueEventHandler(object sender, ConvertEditValueEventArgs e)
  {
  }

  void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e)
  {
   // Values that are not a TypedValue keep the default display text.
   TypedValue tV = e.Value as TypedValue;
   if(tV != null)
   {
    if(tV.Type != null)
     e.DisplayText = tV.Type.ValueToString(tV.Value);
    else
    {
     // Without a type, null is shown as empty text and other values by their ToString.
     if(tV.Value == null)
      e.DisplayText = "";
     else
      e.DisplayText = tV.Value.ToString();
    }
   }
  }

  public override bool ReadOnly
  {
   get
   {
    return base.ReadOnly;
   }
   set
   {
    base.ReadOnly = value;
   }
  }

  #endregion Value validation handling
  #endregion // Implementation

  #region Construction

  /// <summary>
  /// Creates a new torneTec.Common.TreeView.RepositoryItemTextEditForIType helper.
  /// </summary>
  public RepositoryItemTextEditForIType()
  {
   // Remark! No call to a virtual method in a constructor should be made!
   this.FormatEditValue += FormatEditValueEventHandler;
   this.Validating += ValidateEventHandler;
   this.Enter += EnterEventHandler;
   this.ParseEditValue += ParseEditValueEventHandler;
   this.CustomDisplayText += CustomDisplayTextEventHandler;
  }
  #endregion // Construction

  public override bool Editable
  {
   get
   {
    // Editable depends solely on ReadOnly.
    return !this.ReadOnly;
   }
  }

  public override object Clone()
  {
   // No state is copied; the mask is set on each AdjustEditor call.
   RepositoryItemTextEditForIType res = new RepositoryItemTextEditForIType();
   return res;
  }
  #region IAdditionalInformation Members

  public object AdditionalInformation(string name)
  {
   if(name == "RequiresIType")
    return true;
   return null;
  }

  public bool SetAdditionalInformation(string name, object v)
  {
   throw new NotSupportedException();
  }

  #endregion IAdditionalInformation Members

  #region IAdjustEditor Members

  public bool AdjustEditor<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool editable, bool startedByTimer, bool mouseDown, bool mouseUp)
  {
   if(type == null)
   {
    // A null type leaves the editor with no mask at all.
    this.Mask.MaskType = MaskType.None;
    Mask.EditMask = null;
   }
   else
   {
    Regex mfRx = type.GetStringRepresentationRegex("Edit", "");
    MaskType mT;
    string mF;
    if(mfRx != null)
    {
     mT = MaskType.RegEx;
     // Regex.ToString returns the pattern the regex was built from, which becomes the edit mask.
     mF = mfRx.ToString();
    }
    else
    {
     mT = MaskType.None;
     mF = null;
    }
    this.Mask.MaskType = mT;
    Mask.EditMask = mF;
   }
   // Always true, regardless of the editable argument.
   return true;
  }

  public void EditorShown<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool startedByTimer, bool mouseDown, bool mouseUp)
  {

  }
  #endregion
 }
}
