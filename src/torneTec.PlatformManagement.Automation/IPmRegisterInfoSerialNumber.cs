/*
 * Declares a read-write serial number for register information, hidden from COM by
 * ComVisible(false).
 */
namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoSerialNumber Interface

  /// <summary>
  /// IPmRegisterInfoSerialNumber Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoSerialNumber Interface")]
  public interface IPmRegisterInfoSerialNumber
  {
    #region SerialNumber Properties

    /// <summary>
    /// Typed as int, so the serial number is numeric and limited to the Int32 range.
    /// </summary>
    int SerialNumber { get; set; }
    #endregion SerialNumber Properties
  }
  #endregion IPmRegisterInfoSerialNumber Interface
}
