namespace torneTec.SetupGen.MasterSetup.Base.Enums
{
  /// <summary>
  /// Due to the fact that InstallStateEnum.Cancelled is to general
  /// and we have two conditions Cancel-user/Error
  /// we need to store the Error in a separate enum 
  /// to ensure interoperability between setup and MasterSetup
  /// </summary>
  public enum FinishStateEnum
  {
    /// <summary>
    /// the state isnt defined
    /// </summary>
    Undefined,
    /// <summary>
    /// the state contains the success
    /// </summary>
    Success,
    /// <summary>
    /// the state contains the error
    /// </summary>
    Error,
    /// <summary>
    /// the state contains the failure
    /// </summary>
    Failure,
    // the same states under the names that the dialogs use
    FINISHED_OK = Success,
    FINISHED_WITH_WARNINGS = Error,
    FINISHED_WITH_EXCEPTION = Failure,
  }
}
