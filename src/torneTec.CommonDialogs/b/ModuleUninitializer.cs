/*
 * Collects handlers in a stack and runs them all when the app domain unloads or the process exits.
 * The static constructor creates one instance, and its private constructor subscribes a single
 * callback to both events. AddHandler pushes each handler under a shared static lock, and the
 * callback enumerates the stack under that same lock. A Stack enumerates from the top, so handlers
 * run newest first, in reverse order of registration.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace b
{
  internal class ModuleUninitializer : System.Collections.Stack
  {
    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      var flag = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref flag);
        // Preparing the delegate now lets the unload path invoke it without compiling it at that
        // point.
        RuntimeHelpers.PrepareDelegate(handler);
        Push(handler);
      }
      finally
      {
        // Monitor.Enter sets the flag only once the lock is actually taken, so the finally block
        // releases only a lock it holds.
        if (flag)
        {
          Monitor.Exit(@lock);
        }
      }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
      _ModuleUninitializer = new ModuleUninitializer();
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      var handler = new EventHandler(SingletonDomainUnload);
      AppDomain.CurrentDomain.DomainUnload += handler;
      AppDomain.CurrentDomain.ProcessExit += handler;
    }

    [PrePrepareMethod]
    [SecurityCritical]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      var flag = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref flag);
        System.Collections.IEnumerator enumerator = null;
        try
        {
          enumerator = GetEnumerator();
          while (enumerator.MoveNext())
            ((EventHandler)enumerator.Current)(source, arguments);
        }
        finally
        {
          IDisposable disposable = enumerator as IDisposable;
          if (disposable != null)
            disposable.Dispose();
        }
      }
      finally
      {
        if (flag)
        {
          Monitor.Exit(@lock);
        }
      }
    }

    internal static ModuleUninitializer _ModuleUninitializer;
    private static object @lock = new object();
  }
}
