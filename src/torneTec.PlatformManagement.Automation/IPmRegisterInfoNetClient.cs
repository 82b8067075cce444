/*
 * Declares a read-write net client string for register information, hidden from COM by
 * ComVisible(false).
 */
namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoConnection Interface

  /// <summary>
  /// IPmRegisterInfoConnection Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoConnection Interface")]
  public interface IPmRegisterInfoNetClient
  {
    #region Net
    /// <summary>
    /// A plain string, so any format checking is left to implementers.
    /// </summary>
    string NetClient { get; set; }
    #endregion Net
  }
  #endregion IPmRegisterInfoConnection Interface
}
