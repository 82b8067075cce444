/*
 * Gives the native framework objects behind the dialog wrappers fixed opaque footprints. These
 * include the application, window, dialog, file dialog, property sheet and wizard classes, and the
 * footprints let managed code allocate them by size and hold pointers to them. Their content is
 * invisible: the size attribute sets each byte count, and the single field covers only the start.
 * Wrappers keep pointers such as DSCFileDialog* and DSCCOMPropSheetWizard* to these types and hand
 * them to Module1 routines.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 264)]
[UnsafeValueType]
[NativeCppClass]
internal struct AFX_MODULE_STATE
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 112)]
[NativeCppClass]
internal struct CArchive
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CDataExchange
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
internal struct CDialog
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CDumpContext
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 1424)]
[NativeCppClass]
[UnsafeValueType]
internal struct CFileDialog
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CObject
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 400)]
[NativeCppClass]
internal struct CPropertySheet
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 376)]
[NativeCppClass]
internal struct CWinApp
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 232)]
[NativeCppClass]
internal struct CWnd
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 712)]
[UnsafeValueType]
[NativeCppClass]
internal struct DSCCOMPropSheetWizard
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 560)]
[NativeCppClass]
[UnsafeValueType]
internal struct DSCCOMPropertySheet
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 760)]
[NativeCppClass]
[UnsafeValueType]
internal struct DSCCOMWizard
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 80)]
[UnsafeValueType]
[NativeCppClass]
internal struct DSCDialogResizeHelper
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 1656)]
[NativeCppClass]
[UnsafeValueType]
internal struct DSCFileDialog
{
  private long data;
}

/// <summary>
/// Twenty-four bytes larger than DSCFileDialog and the largest type in this file.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1680)]
[UnsafeValueType]
[NativeCppClass]
internal struct DSCRestrictedFileDialog
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DSCSerializeBase
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 456)]
[UnsafeValueType]
[NativeCppClass]
internal struct DSCSingleLineEditDialog
{
  private long data;
}

/// <summary>
/// The only four-byte type here, backed by an int field rather than a long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
  private int data;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IUnknown
{
  private long data;
}
