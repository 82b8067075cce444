namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// This class represents the constant values of PlatformManagement Automation interface assembly.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// This string represents the platform management Automation api assembly.
        /// </summary>
        public const string AssemblyName = "torneTec.InterfaceDefinitions.PlatformManagement.Automation19";
    }
}
