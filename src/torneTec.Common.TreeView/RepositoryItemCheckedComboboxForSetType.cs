/*
 * Checked-combo repository item for editing set-typed values described by an IType. Each time the
 * popup is about to open, the list is rebuilt from all values of the set's element type, and an
 * item is checked when its element is in the current set. When the popup closes without cancel,
 * the check states are compared with the set: newly checked elements are added, newly unchecked
 * ones are removed, and the result becomes a wrapped TypedValue. The owning tree view then closes
 * and reopens the editor. Validation, formatting and display-text handlers convert between raw
 * values, TypedValues and ToStringWrapper objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.TreeView {
  public class RepositoryItemCheckedComboboxForSetType : RepositoryItemCheckedComboBoxEdit, IAdditionalInformation {
    /// <summary>
    /// Set once in the constructor to choose the text-edit style. Clone passes it on.
    /// </summary>
    bool supportStringToValue;

    /// <summary>
    /// Unwraps a ToStringWrapper. Any other value, including null, is returned unchanged.
    /// </summary>
    object RealValue(object v) {
      var wrapper = v as ToStringWrapper<object>;
      if(wrapper != null) {
        v = wrapper.Value;
      }
      return v;
    }

    /// <summary>
    /// An existing wrapper is reused. Otherwise the display text comes from TypedValue.ToString for
    /// TypedValues, or from type.ValueToString for anything else.
    /// </summary>
    ToStringWrapper<object> Wrap(object v, IType type) {
      var s = v as ToStringWrapper<object>;
      if(s != null) {
        return s;
      } else {
        string sValue;
        var typedValue = v as TypedValue;
        if (typedValue != null) {
          sValue = typedValue.ToString();
        } else {
          sValue = type.ValueToString(v);
        }
        return new ToStringWrapper<object>(v, sValue);
      }
    }

    void FillDropDownList(DevExpress.XtraEditors.CheckedComboBoxEdit cBE) {
      {
        // With synchronization off, the checked items do not drive EditValue. CloseUpEventHandler
        // computes the new value itself.
        cBE.Properties.SynchronizeEditValueWithCheckedItems = false;
        bool isInIType = false;
        object v;
        var type = RepositoryItemHelper.ExtractInfo1(cBE, out v);
        // If the current value converts, it is written back as a wrapped TypedValue and membership
        // checks are enabled. If not, every item is added unchecked.
        if(type.FromArbitraryValue(ref v)) {
          isInIType = true;
          cBE.EditValue = Wrap(new TypedValue(type, v), type);
        }
        var items = cBE.Properties.Items;
        // Clearing first means the list reflects the current value and type each time the popup
        // opens.
        items.Clear();
        var setType = type.SetTypeElementType;
        int numberOfElements = setType.NumberOfValues;
        // Zero elements or a null Values collection leaves the list empty.
        if(numberOfElements > 0) {
          var values = setType.Values;
          if(values != null) {
            foreach(var x in values) {
              bool b = false;
              if(isInIType) {
                b = type.SetTypeElementIsInSet(v, x);
              }
              // Each item carries the element wrapped with its element type's text, and its check
              // state comes from b.
              items.Add(Wrap(x, type.SetTypeElementType), b);
            }
          }
        }
      }
    }

    void QueryPopupEventHandler(object sender, CancelEventArgs e) {
      // QueryPopUp fires before the popup shows, so the list is rebuilt on every opening.
      FillDropDownList((DevExpress.XtraEditors.CheckedComboBoxEdit)sender);
    }

    void CloseUpEventHandler(object sender, CloseUpEventArgs e) {
      // Cancelling the popup leaves the value untouched.
      if(e.CloseMode == PopupCloseMode.Cancel) {
        return;
      }
      var checkedComboBoxEdit = sender as DevExpress.XtraEditors.CheckedComboBoxEdit;
      if(checkedComboBoxEdit != null) {
        object v;
        IType type = RepositoryItemHelper.ExtractInfo1(sender, out v);
        // If the current value does not convert, SetTypeCreate tries to build a set from an empty
        // element list. If that also fails, AcceptValue false rejects the close-up value.
        if(!type.FromArbitraryValue(ref v)) {
          var list = new List<object>();
          if(!type.SetTypeCreate(ref v, list)) {
            e.AcceptValue = false;
            return;
          }
        }
        var items = checkedComboBoxEdit.Properties.Items;
        var inSet = new List<object>();
        var notInSet = new List<object>();
        // Only changed items are collected. For example, with a set of {A,B} and checked items A
        // and C, C goes to inSet and B goes to notInSet, and the result is {A,C}.
        foreach(DevExpress.XtraEditors.Controls.CheckedListBoxItem x in items) {
          var real = RealValue(x.Value);
          var inT = type.SetTypeElementIsInSet(v, real);
          if(x.CheckState == CheckState.Checked) {
            if(!inT) {
              inSet.Add(real);
            }
          } else {
            if(inT) {
              notInSet.Add(real);
            }
          }
        }
        // Removals are applied before additions, and each call happens only when its list is
        // non-empty.
        if(notInSet.Count > 0) {
          v = type.SetTypeRemoveElements(v, notInSet);
        }
        if(inSet.Count > 0) {
          v = type.SetTypeAddElements(v, inSet);
        }
        // The new set is returned wrapped, so the editor shows its text.
        e.Value = Wrap(new TypedValue(type, v), type);
      }
    }

    void ClosedEventHandler(object sender, EventArgs e) {
      BaseEdit k = (BaseEdit)sender;
      // Requires the editor's grandparent to be a TreeViewBase; otherwise the cast throws
      // InvalidCastException.
      TreeViewBase f = (TreeViewBase)k.Parent.Parent;
      f.CloseAndOpenEditor();
    }

    void FormatEditValueEventHandler(object sender, ConvertEditValueEventArgs e) {
      // A null value formats to an empty string. Any other value gets a wrapper with ValueToString
      // text. Both branches set Handled so default formatting is skipped.
      var real = RealValue(e.Value);
      var type = TypedValue.GetIType(real);
      if(real != null) {
        e.Value = new ToStringWrapper<object>(real, type.ValueToString(real));
        e.Handled = true;
      } else {
        e.Value = "";
        e.Handled = true;
      }
    }

    /// <summary>
    /// While this is true, the ParseEditValue lambda does nothing. The previous value is saved and
    /// restored in finally, so it is reset even on an early return or an exception.
    /// </summary>
    bool validating;
    void ValidateEventHandler(object sender, CancelEventArgs e) {
      bool saved = validating;
      validating = true;
      try {
        object v;
        IType type = RepositoryItemHelper.ExtractInfo1(sender, out v);
        // Same conversion rule as the button editor. A value that cannot be converted cancels
        // validation.
        if(!type.IsValue(v)) {
          if(!type.FromArbitraryValue(ref v)) {
            e.Cancel = true;
            return;
          }
        }
        BaseEdit edit = (BaseEdit)sender;
        v = new TypedValue(type, v);
        edit.EditValue = v;
      } finally {
        validating = saved;
      }
    }

    void EditValueChangingEventHandler(object sender, ChangingEventArgs e) {
    }

    void EditValueChangedEventHandler(object sender, EventArgs e) {
    }

    void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e) {
    }

    void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e) {
      object v = RealValue(e.Value);
      // Only TypedValues get custom display text. Anything else keeps the default text.
      if(!(v is TypedValue)) {
        return;
      }
      IType type = TypedValue.GetContents(v, out v);
      e.DisplayText = RepositoryItemHelper.ConvertToString(type, v);
    }

    public RepositoryItemCheckedComboboxForSetType(bool supportStringToValue) {
      this.supportStringToValue = supportStringToValue;
      if(supportStringToValue) {
        // Standard lets the user type text, which ParseEditValue then interprets.
        // DisableTextEditor allows changes only through the popup.
        TextEditStyle = TextEditStyles.Standard;
      } else {
        TextEditStyle = TextEditStyles.DisableTextEditor;
      }
      // Pressing Enter closes the popup.
      CloseUpKey = new KeyShortcut(Keys.Enter);
      QueryPopUp += new CancelEventHandler(QueryPopupEventHandler);
      CloseUp += new CloseUpEventHandler(CloseUpEventHandler);
      Closed += new ClosedEventHandler(ClosedEventHandler);
      FormatEditValue += new ConvertEditValueEventHandler(FormatEditValueEventHandler);
      Validating += new CancelEventHandler(ValidateEventHandler);
      EditValueChanging += new ChangingEventHandler(EditValueChangingEventHandler);
      EditValueChanged += new EventHandler(EditValueChangedEventHandler);
      QueryResultValue += new QueryResultValueEventHandler(QueryResultValueEventHandler);
      CustomDisplayText += new CustomDisplayTextEventHandler(CustomDisplayTextEventHandler);
      DisplayMemberChanged += (sender, eA) => {
      };
      FormatEditValue += (sender, eA) => {
      };
      GetItemEnabled += (sender, eA) => {
      };
      Modified += (sender, eA) => {
      };
      Validating += (sender, eA) => {
      };
      ParseEditValue += (sender, eA) => {
        // Outside validation, ExtractInfo may rewrite v through ref. A value valid for the type is
        // wrapped as a TypedValue and marked handled. Any other value falls through to default
        // parsing.
        if(!validating) {
          var v = eA.Value;
          IType type = RepositoryItemHelper.ExtractInfo(sender, ref v);
          if(type.IsValue(v)) {
            eA.Handled = true;
            eA.Value = Wrap(new TypedValue(type, v), type);
          }
        }
      };
    }

    /// <summary>
    /// The base implementation is not called.
    /// </summary>
    protected override void OnListChanged(object sender, ListChangedEventArgs e) {
    }

    public override object Clone() {
      // Keeps the text-editing choice. The constructor rewires all handlers.
      return new RepositoryItemCheckedComboboxForSetType(supportStringToValue);
    }

    public object AdditionalInformation(string name) {
      // Only "RequiresIType" yields true. Any other name yields null.
      if(name == "RequiresIType") {
        return true;
      }
      return null;
    }

    public bool SetAdditionalInformation(string name, object v) {
      // Setting additional information is not supported, so every call throws.
      throw new NotSupportedException();
    }
  }
}
