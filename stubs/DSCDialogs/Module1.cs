// Stand-in for the native DSC common-dialog framework (MFC/ATL) behind the wrappers of part 070.
// Each native dialog is a block of its native size whose address keys the Windows Forms dialog
// that does the work.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal static unsafe partial class Module1
{
  static readonly Dictionary<IntPtr, object> s_Dialogs = new Dictionary<IntPtr, object>();

  internal static T* Attach<T>(object dialog) where T : unmanaged
  {
    IntPtr block = Marshal.AllocHGlobal(sizeof(T));
    lock (s_Dialogs)
    {
      s_Dialogs[block] = dialog;
    }
    return (T*)block;
  }

  internal static object Of(void* native)
  {
    lock (s_Dialogs)
    {
      return s_Dialogs[(IntPtr)native];
    }
  }

  internal static void Release(void* native)
  {
    if (native == null)
    {
      return;
    }
    object dialog;
    lock (s_Dialogs)
    {
      dialog = s_Dialogs[(IntPtr)native];
      s_Dialogs.Remove((IntPtr)native);
    }
    (dialog as IDisposable)?.Dispose();
    Marshal.FreeHGlobal((IntPtr)native);
  }

  // ATL handle copy and release
  internal static void no(ATL.NativeHandle* target, ATL.NativeHandle* source)
  {
    *target = *source;
  }

  internal static void nx(ATL.NativeHandle* handle)
  {
    *handle = default(ATL.NativeHandle);
  }

  // file dialogs
  internal static DSCFileDialog* CreateFileDialog(bool openFileDialog, string filter, bool allowMultiSelect, string title, IntPtr parentHwnd, string initialDirectory)
  {
    return Attach<DSCFileDialog>(new NativeFileDialog(openFileDialog, filter, allowMultiSelect, title, parentHwnd, initialDirectory));
  }

  internal static DSCRestrictedFileDialog* CreateRestrictedFileDialog(bool openFileDialog, bool allowMultiSelect, string title, IntPtr parentHwnd, string initialDirectory)
  {
    return Attach<DSCRestrictedFileDialog>(new NativeFileDialog(openFileDialog, null, allowMultiSelect, title, parentHwnd, initialDirectory));
  }

  internal static void AddRestriction(DSCRestrictedFileDialog* dialog, string description, string pattern)
  {
    ((NativeFileDialog)Of(dialog)).AddRestriction(description, pattern);
  }

  internal static DialogResult ShowFileDialog(void* dialog, List<string> selectedFiles)
  {
    return ((NativeFileDialog)Of(dialog)).Show(selectedFiles);
  }

  // single-line edit dialog
  internal static DSCSingleLineEditDialog* CreateSingleLineEditDialog(string title, string label)
  {
    return Attach<DSCSingleLineEditDialog>(new NativeSingleLineEditDialog(title, label));
  }

  static NativeSingleLineEditDialog Edit(DSCSingleLineEditDialog* dialog)
  {
    return (NativeSingleLineEditDialog)Of(dialog);
  }

  internal static void op(DSCSingleLineEditDialog* dialog, uint validationTypes) { Edit(dialog).ValidationTypes = validationTypes; }
  internal static int ov(DSCSingleLineEditDialog* dialog) { return Edit(dialog).MinLength; }
  internal static void ou(DSCSingleLineEditDialog* dialog, int length) { Edit(dialog).MinLength = length; }
  internal static int ot(DSCSingleLineEditDialog* dialog) { return Edit(dialog).MaxLength; }
  internal static void os(DSCSingleLineEditDialog* dialog, int length) { Edit(dialog).MaxLength = length; }
  internal static string GetEditText(DSCSingleLineEditDialog* dialog) { return Edit(dialog).EditText; }
  internal static void SetEditText(DSCSingleLineEditDialog* dialog, string text) { Edit(dialog).EditText = text; }
  internal static void SetValidationList(DSCSingleLineEditDialog* dialog, IEnumerable<string> list) { Edit(dialog).List = new List<string>(list); }
  internal static DialogResult ShowSingleLineEditDialog(DSCSingleLineEditDialog* dialog) { return Edit(dialog).ShowDialog(); }

  // property-sheet wizard
  internal static DSCCOMPropSheetWizard* CreatePropSheetWizard(int mode, string title)
  {
    return Attach<DSCCOMPropSheetWizard>(new NativePropSheetWizard(mode, title));
  }

  static NativePropSheetWizard Wizard(DSCCOMPropSheetWizard* wizard)
  {
    return (NativePropSheetWizard)Of(wizard);
  }

  internal static void AddWizardPage(DSCCOMPropSheetWizard* wizard, Control page) { Wizard(wizard).AddPage(page); }
  internal static DialogResult ShowWizard(DSCCOMPropSheetWizard* wizard) { return Wizard(wizard).ShowDialog(); }
  internal static bool oj(DSCCOMPropSheetWizard* wizard) { return Wizard(wizard).AutoApply; }
  internal static void oi(DSCCOMPropSheetWizard* wizard, bool value) { Wizard(wizard).AutoApply = value; }
  internal static bool oh(DSCCOMPropSheetWizard* wizard) { return Wizard(wizard).ResizeToPage; }
  internal static void og(DSCCOMPropSheetWizard* wizard, bool value) { Wizard(wizard).ResizeToPage = value; }
  internal static bool of(DSCCOMPropSheetWizard* wizard) { return Wizard(wizard).ResizingAllowed; }
  internal static void oe(DSCCOMPropSheetWizard* wizard, bool value) { Wizard(wizard).ResizingAllowed = value; }
  internal static void ob(DSCCOMPropSheetWizard* wizard, bool show) { Wizard(wizard).ShowPageList = show; }

  internal static void nz(DSCCOMPropSheetWizard* wizard, int left, int top, int right, int bottom)
  {
    Wizard(wizard).InitialSize = new Size(right - left, bottom - top);
  }
}
