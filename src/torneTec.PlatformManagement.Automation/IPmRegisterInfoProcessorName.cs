namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// IPmRegisterInfoProcessorName Interface
    /// </summary>
    [System.ComponentModel.Description("IPmRegisterInfoProcessorName Interface")]
    public interface IPmRegisterInfoProcessorName
    {
      /// <summary>
      /// Property to specify the processor name.
      /// </summary>
      string ProcessorName { [System.ComponentModel.Description("Property to specify the processor name.")] get; set; }
    }
}
