using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
  /// <summary>
  /// Class to generate for each 'T' a unique Int, when the 'apply'-method is invoked.
  /// </summary>
  public class IntHandleGenerator
  {
    public int m_Counter = 0;

    /// <summary>
    /// Method, that generate for each 'T' a unique int.
    /// </summary>
    public int Apply<T>(T t)
    {
      // Pre-increment, so the first handle is 1 and 0 is never handed out; the argument is ignored
      // and the counter is not thread-safe.
      return ++m_Counter;
    }
  }
}
