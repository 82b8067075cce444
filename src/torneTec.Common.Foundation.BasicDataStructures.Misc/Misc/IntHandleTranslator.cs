using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
  /// <summary>
  /// Class to translate each 'T' to a unique int.
  /// </summary>
  public class IntHandleTranslator<T> : HandleTranslator<T, int>
  {
    /// <summary>
    /// Each translator gets its own generator, so handles are unique only within one translator.
    /// </summary>
    public IntHandleTranslator()
      : base(new IntHandleGenerator().Apply)
    {
    }
  }
}
