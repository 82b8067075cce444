using System;
using System.Runtime.ExceptionServices;

namespace torneTec.Common
{
  /// <summary>
  /// Wrapper class to use the functionalitites of the DSCCOMWizard class of the 
  /// torneTec common wizard framework
  /// </summary>
  public unsafe partial class DSCCOMWizardWrapper : IDisposable
  {
    /// <summary>
    /// Points at the native wizard; it is only read and released by members of this partial class
    /// that are not in this file.
    /// </summary>
    DSCCOMWizard* m_pWizard;

    void DisposeManaged()
    {
      ph();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Managed cleanup and finalizer cleanup both end in the same release call, so the native
        // wizard is freed on either path.
        DisposeManaged();
      }
      else
      {
        ph();
      }
    }

    /// <summary>
    /// Releases the resources used by the wizard.
    /// </summary>
    public void Dispose()
    {
      // Passing true marks this as an explicit call rather than a finalizer run.
      Dispose(true);
      // The native part is already released, so a later finalizer run would only repeat the
      // release.
      GC.SuppressFinalize(this);
    }
  }
}
