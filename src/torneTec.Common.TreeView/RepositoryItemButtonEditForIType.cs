/*
 * Button-edit repository item whose values are described by an IType. During validation the
 * editor's current value and its IType are extracted. A value the type does not accept directly is
 * converted in place, and the result is stored back into the editor as a TypedValue. If conversion
 * fails, validation is cancelled. Through AdditionalInformation the item reports that it requires
 * an IType.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.TreeView {
  public class RepositoryItemButtonEditForIType : RepositoryItemButtonEdit, IAdditionalInformation {
    object RealValue(object v) {
      var wrapper = v as ToStringWrapper<object>;
      if(wrapper != null) {
        v = wrapper.Value;
      }
      return v;
    }

    ToStringWrapper<object> Wrap(object v, IType type) {
      var s = v as ToStringWrapper<object>;
      if(s != null) {
        return s;
      } else {
        return new ToStringWrapper<object>(v, RepositoryItemHelper.ConvertToString(type, v));
      }
    }

    void FormatEditValueEventHandler(object sender, ConvertEditValueEventArgs e) {
      var wrapper = e.Value as ToStringWrapper<object>;
    }

    void ValidateEventHandler(object sender, CancelEventArgs e) {
      {
        object v;
        // ExtractInfo1 returns the IType that governs this editor and outputs the editor's current
        // value through v.
        IType type = RepositoryItemHelper.ExtractInfo1(sender, out v);
        // A value the type already accepts skips conversion. Otherwise FromArbitraryValue rewrites
        // v through ref and reports whether it succeeded.
        if(!type.IsValue(v)) {
          if(!type.FromArbitraryValue(ref v)) {
            // Cancelling Validating stops the editor from accepting the value, so the user stays
            // in the cell.
            e.Cancel = true;
            return;
          }
        }
        BaseEdit edit = (BaseEdit)sender;
        // Wrapping the value in a TypedValue keeps the IType attached to the stored value.
        edit.EditValue = new TypedValue(type, v);
      }
    }

    void EditValueChangingEventHandler(object sender, ChangingEventArgs e) {
    }

    void EditValueChangedEventHandler(object sender, EventArgs e) {
    }

    void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e) {
    }

    void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e) {
    }

    void ParseEditValueEventHandler(object sender, ConvertEditValueEventArgs e) {
    }

    void EnterEventHandler(object sender, EventArgs e) {
    }

    public RepositoryItemButtonEditForIType() {
      FormatEditValue += new ConvertEditValueEventHandler(FormatEditValueEventHandler);
      Validating += new CancelEventHandler(ValidateEventHandler);
      EditValueChanging += new ChangingEventHandler(EditValueChangingEventHandler);
      EditValueChanged += new EventHandler(EditValueChangedEventHandler);
      CustomDisplayText += new CustomDisplayTextEventHandler(CustomDisplayTextEventHandler);
      ParseEditValue += new ConvertEditValueEventHandler(ParseEditValueEventHandler);
      Enter += new EventHandler(EnterEventHandler);
    }

    public override object Clone() {
      // A fresh instance gets the handlers wired in the constructor. Neither base Clone nor any
      // copying of properties set on this instance happens here.
      return new RepositoryItemButtonEditForIType();
    }

    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
    }

    public object AdditionalInformation(string name) {
      // Only the exact name "RequiresIType" yields true. Every other name, including null, yields
      // null.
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
