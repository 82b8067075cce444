namespace torneTec.PlatformManagement.Automation
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;


  #region IPmRegisterInfoBase Interface

  /// <summary>
  /// IPmRegisterInfoBase Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoBase Interface")]
  public interface IPmRegisterInfoBase
  {
    #region Properties

    /// <summary>
    /// Returns the type of the platform.
    /// </summary>
    PlatformType Type { [Description("Returns the type of the platform.")] get; }
    #endregion Properties
  }
  #endregion IPmRegisterInfoBase Interface
}
