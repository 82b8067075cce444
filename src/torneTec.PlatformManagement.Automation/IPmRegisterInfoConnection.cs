/*
 * Declares a read-write InterfaceConnectionType value for register information, hidden from COM by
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
  public interface IPmRegisterInfoConnection
  {
    #region ConnectionType

    /// <summary>
    /// Implementers must allow the connection type to be set as well as read.
    /// </summary>
    InterfaceConnectionType ConnectionType { get; set; }
    #endregion ConnectionType
  }
  #endregion IPmRegisterInfoConnection Interface
}
