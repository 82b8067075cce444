using System.Threading;

namespace torneTec.Common.XILAPIInterfaces.Base;

/// <summary>
/// A reentrant lock that a <see cref="LockHandler"/> holds for the length of a using block.
/// </summary>
public class CriticalSection
{
    private readonly object syncRoot = new object();

    public void Enter()
    {
        Monitor.Enter(syncRoot);
    }

    public void Leave()
    {
        Monitor.Exit(syncRoot);
    }
}
