using System;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
  /// <summary>
  /// Exception that is thrown if an 'IProgram' was not initialized however clients
  /// try to access functionality.
  /// </summary>
  [Serializable]
  public class InitializationException : Exception
  {
    public InitializationException()
      : base()
    {
    }

    public InitializationException(string message)
      : base(message)
    {
    }

    public InitializationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor needed for a [Serializable] exception to cross serialization
    /// boundaries.
    /// </summary>
    protected InitializationException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
