namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoPortAddress Interface

  /// <summary>
  /// IPmRegisterInfoPortAddress Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoPortAddress Interface")]
  public interface IPmRegisterInfoPortAddress
  {
    #region Port Address

    /// <summary>
    /// Gets or sets the port address.
    /// </summary>
    int PortAddress
    {
      // The Description attribute is on the getter only, so the help text shown to automation
      // clients comes from here.
      [Description("Gets or sets the port address.")]
      get;
      // The setter has no Description attribute of its own and shares the summary above. The port
      // address is held as an int.
      set;
    }
    #endregion Port Address
  }
  #endregion IPmRegisterInfoPortAddress Interface
}
