/*
 * Declares a read-write alias name for register information; ComVisible(false) keeps it out of COM
 * type export.
 */
namespace torneTec.PlatformManagement.Automation
{
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfoAlias Interface

  /// <summary>
  /// IPmRegisterInfoAlias Interface
  /// </summary>
  [ComVisible(false), Description("IPmRegisterInfoAlias Interface")]
  public interface IPmRegisterInfoAlias
  {
    #region Allias

    /// <summary>
    /// Implementers must let the alias be both read and set.
    /// </summary>
    string AliasName { get; set; }
    #endregion Allias
  }
  #endregion IPmRegisterInfoAlias Interface
}
