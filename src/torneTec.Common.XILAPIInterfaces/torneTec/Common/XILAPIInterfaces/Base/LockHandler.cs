using System;

namespace torneTec.Common.XILAPIInterfaces.Base;

/// <summary>
/// Enters a <see cref="CriticalSection"/> when created and leaves it when disposed.
/// </summary>
public sealed class LockHandler : IDisposable
{
    private CriticalSection criticalSection;

    public LockHandler(CriticalSection criticalSection)
    {
        criticalSection.Enter();
        this.criticalSection = criticalSection;
    }

    public void Dispose()
    {
        criticalSection?.Leave();
        criticalSection = null;
    }
}
