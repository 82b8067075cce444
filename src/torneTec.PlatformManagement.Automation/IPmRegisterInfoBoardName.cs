/*
 * Declares a read-write board name for register information; ComVisible(false) keeps it out of COM
 * type export.
 */
namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoBoardName Interface

  /// <summary>
  /// IPmRegisterInfoBoardName Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoBoardName Interface")]
  public interface IPmRegisterInfoBoardName
  {
    #region BoardName

    /// <summary>
    /// Implementers must provide both accessors.
    /// </summary>
    string BoardName { get; set; }
    #endregion BoardName
  }
  #endregion IPmRegisterInfoBoardName Interface
}
