namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoTopologyCheck Interface

  /// <summary>
  /// IPmRegisterInfoTopologyCheck Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoTopologyCheck Interface")]
  public interface IPmRegisterInfoTopologyCheck
  {
    #region TopologyCheck

    /// <summary>
    /// Gets or sets a value indicating whether to specify the topology check.
    /// </summary>
    bool TopologyCheck
    {
      // The Description attribute is on the getter only, so the help text shown to automation
      // clients comes from here.
      [Description("Gets or sets a value indicating whether to specify the topology check.")]
      get;
      // The setter has no Description attribute of its own. The flag is held as a bool.
      set;
    }
    #endregion TopologyCheck
  }
  #endregion IPmRegisterInfoTopologyCheck Interface
}
