using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL;

/// <summary>
/// Runs the calls into an XIL API implementation as the vendor settings synchronize them: on the
/// calling thread, on the thread that created the access (through its synchronization context,
/// else serialized), or serialized with the other calls of the same kind.
/// </summary>
public class ParallelHelper
{
    private static readonly object threadLock = new object();
    private static readonly object measurementStartLock = new object();
    private static readonly object nonMeasurementLock = new object();
    private static int managedThreadId = -1;
    private static SynchronizationContext managedContext;

    private readonly IAPIInfo apiInfo;

    public ParallelHelper(IAPIInfo apiInfo)
    {
        this.apiInfo = apiInfo;
    }

    /// <summary>
    /// Makes the calling thread the one that Thread-synchronized calls run on.
    /// </summary>
    public static void InitManagedThreadID()
    {
        managedThreadId = Thread.CurrentThread.ManagedThreadId;
        managedContext = SynchronizationContext.Current;
    }

    public static void Execute(Action action, SynchronizationType synchronizationType)
    {
        switch (synchronizationType)
        {
            case SynchronizationType.Thread:
                if (managedContext != null && Thread.CurrentThread.ManagedThreadId != managedThreadId)
                {
                    ExceptionDispatchInfo error = null;
                    managedContext.Send(state =>
                    {
                        try
                        {
                            action();
                        }
                        catch (System.Exception ex)
                        {
                            error = ExceptionDispatchInfo.Capture(ex);
                        }
                    }, null);
                    error?.Throw();
                    return;
                }

                lock (threadLock)
                {
                    action();
                }

                return;
            case SynchronizationType.OnMeasurementStart:
                lock (measurementStartLock)
                {
                    action();
                }

                return;
            case SynchronizationType.NonMeasurementRelated:
                lock (nonMeasurementLock)
                {
                    action();
                }

                return;
            default:
                action();
                return;
        }
    }

    /// <summary>
    /// Runs the call as the API information configures it; a call it does not name runs on the
    /// access thread when the implementation wants its calls synchronized. While the settings
    /// turn synchronization off, every call runs on the calling thread.
    /// </summary>
    public void Execute(Action action, APICall apiCall)
    {
        SynchronizationType synchronizationType;
        IReadOnlyDictionary<APICall, SynchronizationType> configuration = apiInfo?.APICallConfiguration;
        if (configuration == null || !configuration.TryGetValue(apiCall, out synchronizationType))
        {
            synchronizationType = apiInfo != null && apiInfo.SynchronizeCalls ? SynchronizationType.Thread : SynchronizationType.None;
        }

        if (apiInfo?.Settings != null && !apiInfo.Settings.EnableSynchronization)
        {
            synchronizationType = SynchronizationType.None;
        }

        Execute(action, synchronizationType);
    }
}
