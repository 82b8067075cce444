namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoMACAddress Interface

  /// <summary>
  /// IPmRegisterInfoMACAddress Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoMACAddress Interface")]
  public interface IPmRegisterInfoMACAddress
  {
    #region MACAddress

    /// <summary>
    /// Gets or sets the MAC address.
    /// </summary>
    string MACAddress
    {
      // The Description attribute is on the getter only, so the help text shown to automation
      // clients comes from here.
      [Description("Gets or sets the MAC address.")]
      get;
      // The setter has no Description attribute of its own and shares the summary above.
      set;
    }
    #endregion MACAddress
  }
  #endregion IPmRegisterInfoMACAddress Interface
}
