using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;

namespace torneTec.Common
{
  /// <summary>
  /// Wrapper class to use the functionality of the DSCPropSheetWizard class of the 
  /// torneTec common wizard framework.
  /// </summary>
  /// <remarks>
  /// Take notice that the property sheet wizard derives from the property sheet class.
  /// The property sheet wizard class shares the functionality of the property sheet
  /// class. Please check the documentation of the property sheet class for details.
  /// Additional functionality of the property sheet wizard class are explicitely
  /// described under their member function descriptions.
  /// </remarks>
  public unsafe partial class DSCPropSheetWizardWrapper : IDisposable
  {
    /// <summary>
    /// Enum that represents the show mode of the wizard.
    /// </summary>
    public enum WrWizardMode
    {
      /// <summary>
      /// The comments after the members give their meaning; the numbers follow declaration order, 0
      /// to 2.
      /// </summary>
      STANDARD  /*Property sheet is created with the default settings.*/,
      WITHTITLE /*Property sheet is created with a title.*/,
      WITHPAGELIST  /*Property sheet is created with a list of pages on the left side of the 
                      wizard. In the headline you can enter a title, and on the right side of the wizard property sheet you can show            
                      subtitle for the selected page.*/
    }

    /// <summary>
    /// Stays null until set by a member that is not in this file; every accessor checks it and
    /// falls back to a default instead of failing.
    /// </summary>
    DSCCOMPropSheetWizard* m_pWizard;
    /// <summary>
    /// Set once during managed dispose and never cleared; CheckDisposed reads it.
    /// </summary>
    bool m_Disposed;

    /// <summary>
    /// Returns the object with the highest priority from the map.
    /// </summary>
    /// <remarks>
    /// As an internal behavior, this function removes the property object
    /// from the map.
    /// </remarks>
    /// <param name="propertyObjects">Property object map that should be 
    /// checked.</param>
    /// <returns> returns the <see cref="object">Object</see> with the
    /// highest priority. Returns null if not found.</returns>
    object GetObjectWithHighestPriority(Dictionary<int, object> propertyObjects)
    {
      // This is compared with the TryGetValue result, so the Remove runs only when the key is
      // present.
      bool keyFound = true;

      // check all keys in list to get the key/property object with the highest priority
      int keyWithHighestPriority = 0;
      // The search starts at 0, so zero and negative keys can never win. With keys {3, 7, 5} the
      // result is 7. With only {-2}, or an empty map, the lookup uses key 0 and normally finds
      // nothing.
      foreach (int key in propertyObjects.Keys)
      {
        if (key > keyWithHighestPriority)
        {
          keyWithHighestPriority = key;
        }
      }
      object propertyObject = null;
      // A stored value of 0 is found and returned only when no positive key exists.
      if (propertyObjects.TryGetValue(keyWithHighestPriority, out propertyObject) == keyFound)
      {
        // Removing the returned entry lets repeated calls hand back the objects in falling
        // priority order.
        propertyObjects.Remove(keyWithHighestPriority);
      }

      // Null comes back when the map holds no key 0 and no positive key, and also when the value
      // stored there is itself null.
      return propertyObject;
    }


    ///<summary>
    ///Checks if the wrapper is already disposed. For Internal Use only.
    ///</summary>
    void CheckDisposed()
    {
      // Every public accessor calls this first, so any use after Dispose throws
      // InvalidOperationException.
      const bool disposed = true;
      if (m_Disposed == disposed)
      {
        throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Creates a new DSCPropSheetWizardWrapper instance that is required to use the
    /// property sheet wizard dialog of the torneTec Common Dialogs framework. 
    /// </summary>
    public DSCPropSheetWizardWrapper()
    {
      // A null pointer here makes all getters return false and all setters do nothing.
      m_pWizard = null;
      m_Disposed = false;
    }

    void DisposeManaged()
    {
      // This guard makes repeated Dispose calls harmless: the native release runs only once.
      if (!m_Disposed)
      {
        // The native release runs before the flag is set, so if it throws, the wrapper is not
        // marked as disposed.
        qx();
        m_Disposed = true;
        Trace.WriteLine("DSCPropSheetWizardWrapper is disposed");
      }
    }

    /// <summary>
    /// Has no effect.
    /// </summary>
    /// <returns>
    /// Always TRUE
    /// </returns>
    /// <remarks>
    /// This method is intended for internal use and should not be called directly by client code.
    /// </remarks>
    [Obsolete("Use method 'dispose' instead")]
    public virtual bool Destroy()
    {
      // Releases nothing; resources are only released through Dispose.
      return true;
    }

    /// <summary>
    /// Checks if the automatical apply of property pages is activated.
    /// </summary>
    /// <returns>
    /// TRUE if the automatical apply of property pages is activated,
    /// else FALSE.
    /// </returns>
    public bool GetAutoApply()
    {
      // Throws after Dispose even if no native wizard was ever attached.
      CheckDisposed();
      if (m_pWizard != null)
      {
        return Module1.oj(m_pWizard);
      }

      // Without a native wizard this returns false, even though the remarks give an activated auto
      // apply as the default.
      return false;
    }

    /// <summary>
    /// Activates or deactivates the automatical property pages apply.
    /// </summary>
    /// <remarks>
    /// If the automatical apply of property pages is activated  the
    /// update function of the property pages is called when leaving the pages.
    /// The apply functions has to be implemented with some default code. Default
    /// behavior is an activated automatical apply.
    /// </remarks>
    /// <param name="autoApply">
    /// TRUE if the property sheet should automatically apply the
    /// property pages setting, FALSE if you want to deactivate the
    /// automatic behavior.
    /// </param>
    public void SetAutoApply(bool autoApply)
    {
      CheckDisposed();

      if (m_pWizard != null)
      {
        Module1.oi(m_pWizard, autoApply);
      }
    }

    /// <summary>
    /// Checks if the property sheet wizard will automatically resize to the 
    /// size of a property page if the user selects a new page.
    /// </summary>
    /// <remarks>
    /// The default behavior is TRUE.
    /// </remarks>
    /// <returns>
    /// TRUE if the sheet will be resized,
    /// else FALSE.
    /// </returns>
    public bool GetResizeToPage()
    {
      CheckDisposed();
      if (m_pWizard != null)
      {
        return Module1.oh(m_pWizard);
      }

      // Without a native wizard this returns false, although the documented default is TRUE.
      return false;
    }

    /// <summary>
    /// Activates or deactivates the automatical resizing of the property sheet
    /// wizard while switching to another page.
    /// </summary>
    /// <remarks>
    /// If this value is TRUE, then the property sheet will resize
    /// itself to the size of each page when a new property page is active.
    /// The default behavior is TRUE.
    /// </remarks>
    /// <param name="resizeToPage">
    /// TRUE if the property sheet wizard should resize itself based on the
    /// size of a new active page, FALSE if you want to deactivate this automatic
    /// behavior.
    /// </param>
    public void SetResizeToPage(bool resizeToPage)
    {
      CheckDisposed();
      if (m_pWizard != null)
      {
        Module1.og(m_pWizard, resizeToPage);
      }
    }

    /// <summary>
    /// Checks if the property sheet wizard can be resizable interactively.
    /// </summary>
    /// <returns>
    /// TRUE if the property sheet wizard is resizable,
    /// else FALSE.
    /// </returns>
    public bool GetResizingAllowed()
    {
      CheckDisposed();
      if (m_pWizard != null)
      {
        return Module1.of(m_pWizard);
      }

      // Without a native wizard this returns false.
      return false;
    }

    /// <summary>
    /// Enables or disables manual resizing.
    /// </summary>
    /// <remarks>
    /// If the manual size adaption is disabled, the border and the 'buttonbar'
    /// are unvisible. The default behavior is that the manual resizing is allowed.
    /// </remarks>
    /// <param name="resizingAllowed">
    /// TRUE if the sheet should be resizable, FALSE otherwise.
    /// </param>
    public void SetResizingAllowed(bool resizingAllowed)
    {
      CheckDisposed();
      if (m_pWizard != null)
      {
        Module1.oe(m_pWizard, resizingAllowed);
      }
    }

    /// <summary>
    /// Show or hide page list for the property sheet wizard in mode WITHPAGELIST.
    /// </summary>
    /// <remarks>
    /// Default is to show the page list.
    /// Property sheet wizard must be created with WITHPAGELIST mode to make this
    /// function work.
    /// </remarks>
    /// <param name="show">Set TRUE if show the page list, else FALSE.</param>
    public void ShowPageList(bool show)
    {
      CheckDisposed();
      if (m_pWizard != null)
      {
        // The call is passed on whatever mode was used; the remarks say it only has an effect in
        // WITHPAGELIST mode.
        Module1.ob(m_pWizard, show);
      }
    }


    /// <summary>
    /// Sets the initialal size of the wizard.
    /// </summary>
    /// <remarks>
    /// Note that this setting only works if all pages allow manual resizing
    /// and have set an invalid initial size via the corresponding API.
    /// </remarks>
    /// <param name="initialSize">
    /// The initial size of the dialogs wrapped by this object.
    /// </param>
    public void SetInitialSize(System.Drawing.Size initialSize)
    {
      CheckDisposed();
      if (m_pWizard != null)
      {
        // The first two arguments are passed as 0, so only the width and height come from the
        // caller. For example, a Size of 800 by 600 is passed as 0, 0, 800, 600.
        Module1.nz(m_pWizard, 0, 0, initialSize.Width, initialSize.Height);
      }
    }

    /// <remarks>
    /// This method is intended for internal use and should not be called directly by client code.
    /// </remarks>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      // True means Dispose was called explicitly; false means a finalizer run.
      if (disposing)
      {
        DisposeManaged();
      }
      else
      {
        // The finalizer path skips the m_Disposed guard and the trace output and releases the
        // native part directly.
        qx();
      }
    }

    /// <summary>
    /// Releases the resources used by the property sheet wizard.
    /// </summary>
    /// <remarks>
    /// This method is intended for internal use and should not be called directly by client code.
    /// </remarks>
    public void Dispose()
    {
      Dispose(true);
      // The native wizard is already released, so the finalizer is suppressed.
      GC.SuppressFinalize(this);
    }
  }
}
