using System;


namespace torneTec.PlatformManagement.BasicControls
{
  /// <summary>
  ///   defines an attribute for platform specific properties
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  public class PlatformFilterAttribute : Attribute
  {
    /// <summary>
    ///  Instantiates a new PlatformFilterAttribute
    /// </summary>
    public PlatformFilterAttribute(bool filter)
    {
      // The flag is fixed at construction; the private setter keeps it read-only for readers of
      // the attribute.
      this.Filter = filter;
    }
  
    /// <summary>
    ///   Gets whether the marked element is filtered
    /// </summary>
    public bool Filter { get; private set; }
  }
}
