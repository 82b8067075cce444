/*
 * A DevExpress spin-edit repository item for tree view cells whose values are described by an
 * IType. AdjustEditor sets MinValue, MaxValue and an integer edit mask from the type's range
 * bounds and the integer type it matches; EditorShown then moves a value that the type rejects
 * onto the nearer range bound, or onto a default when the comparison throws. Display text comes
 * from TypedValue.ToString, and AdditionalInformation answers "RequiresIType" with true.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;

namespace torneTec.Common.TreeView
{
 /// <summary>
 /// Represents a SpinEdit Repository Item that fits to an IType.
 /// </summary>
 /// <!--Design Note: This is a class as otherwise a derived repository item would have to be
 ///                  implemented (which would be just code duplication).-->
 [System.CLSCompliant(false)]
 internal class RepositoryItemSpinEditForIType : RepositoryItemSpinEdit, IAdditionalInformation, IAdjustEditor
 {
  #region Implementation


  /// <summary>
  /// Overwritten with the edited cell's type on each AdjustEditor call.
  /// </summary>
  private IType editorValueType;

  #region Value validation handling

  void ValidateEventHandler(object sender, CancelEventArgs e)
  {
  }


  void EnterEventHandler(object sender, EventArgs e)
  {

  }

  void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e)
  {
   // The display text is produced without reference to editorValueType; the value is passed to
   // TypedValue.ToString with the fixed context strings "SpinEdit" and "TreeView".
   e.DisplayText = TypedValue.ToString(e.Value, "SpinEdit", "TreeView");
  }
  #endregion Value validation handling
  #endregion // Implementation

  #region Construction

  /// <summary>
  /// Creates a new SpinEdit editor.
  /// </summary>
  public RepositoryItemSpinEditForIType()
  {
   // Remark! No call to a virtual method in a constructor should be made!
   this.Validating += ValidateEventHandler;
   this.Enter += EnterEventHandler;
   this.CustomDisplayText += CustomDisplayTextEventHandler;
  }

  public override object Clone()
  {
   RepositoryItemSpinEditForIType res = new RepositoryItemSpinEditForIType();
   // Only EditMask is carried over; the new instance wires its own handlers in its constructor,
   // and its limits are set by the next AdjustEditor call.
   res.EditMask = this.EditMask;
   return res;
  }
  #endregion // Construction

  public override BaseEdit CreateEditor()
  {
   return base.CreateEditor();
  }
  #region IAdditionalInformation Members

  public object AdditionalInformation(string name)
  {
   // "RequiresIType" is the only name answered; every other name yields null.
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

  /// <summary>
  /// The return value is the editable flag passed in, unchanged; the method's work is rewriting
  /// this item's limits and mask for the given type.
  /// </summary>
  public bool AdjustEditor<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool editable, bool startedByTimer, bool mouseDown, bool mouseUp)
  {
   this.editorValueType = type;
   IType specializedType = type.SuperTypes.AccessIndex(0, type);

   // Either conversion may yield null, which decides the limit branch below.
   decimal? lowerLimit = TreeViewBase.ConvertToDecimal(type.RangeTypeLowerBound);
   decimal? upperLimit = TreeViewBase.ConvertToDecimal(type.RangeTypeUpperBound);
   string strMask = null;
   if(specializedType != null)
   {
    // Each branch unboxes both bounds to the matching integer type, so a bound boxed as a
    // different type throws InvalidCastException here; a type matching no branch, such as a
    // floating-point one, leaves strMask null.
    if(specializedType == ITypeServicePoint.intType)
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((int)type.RangeTypeLowerBound, (int)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.longType)
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((long)type.RangeTypeLowerBound, (long)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.TypeForType(typeof(uint)))
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((uint)type.RangeTypeLowerBound, (uint)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.TypeForType(typeof(ulong)))
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((ulong)type.RangeTypeLowerBound, (ulong)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.TypeForType(typeof(short)))
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((short)type.RangeTypeLowerBound, (short)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.TypeForType(typeof(ushort)))
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((ushort)type.RangeTypeLowerBound, (ushort)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.TypeForType(typeof(byte)))
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((byte)type.RangeTypeLowerBound, (byte)type.RangeTypeUpperBound);
    }
    else if(specializedType == ITypeServicePoint.TypeForType(typeof(sbyte)))
    {
     strMask = RepositoryItemHelper.CalculateIntegerEditMask((sbyte)type.RangeTypeLowerBound, (sbyte)type.RangeTypeUpperBound);
    }
   }

   // Limits are set only when both bounds convert; otherwise MinValue and MaxValue are reset to
   // their defaults, which means no limits.
   if(lowerLimit.HasValue && upperLimit.HasValue)
   {
    this.MinValue = lowerLimit.Value;
    this.MaxValue = upperLimit.Value;
   }
   else
   {
    this.MinValue = 0;
    this.MaxValue = 0;
   }

   // A null mask also replaces any mask set by an earlier call.
   this.EditMask = strMask;
   return editable;
  }

  public void EditorShown<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool startedByTimer, bool mouseDown, bool mouseUp)
  {
   // Without an active editor in the tree list there is nothing to adjust.
   BaseEdit bE = treeView.TreeList.ActiveEditor;
   if(bE == null)
    return;

   bool changedValue = false;
   // Example with range 1..10: v = 15 fails IsValue, IsSmaller(15, 1) is false, IsSmaller(10, 15)
   // is true, so v becomes 10 and the editor is marked modified; v = 0 becomes 1 through the first
   // test.
   if(!type.IsValue(v))
   { // Need to fix value
    try
    {
     object lB = type.RangeTypeLowerBound;
     if(type.IsSmaller(v, lB))
     {
      changedValue = true;
      v = lB;
     }
     else
     {
      object uB = type.RangeTypeUpperBound;
      if(type.IsSmaller(uB, v))
      {
       changedValue = true;
       v = uB;
      }
     }
    }
    catch(Exception ex)
    { // Failed
     DebugHelper.Use(ex);
     // If the comparison throws, v falls back to the type's "Standard" default or else the lower
     // bound, and changedValue stays false, so this path does not set IsModified.
     if(type.TryGetDefaultValue("Standard", out v) == false)
     {
      v = type.RangeTypeLowerBound;
     }
    }
   }
   if(changedValue)
   {
    // Marks the clamped value as a change made in the editor.
    bE.IsModified = true;
   }
   // Written even when v was already valid.
   bE.EditValue = v;
  }

  #endregion IAdjustEditor Members
 }
}
