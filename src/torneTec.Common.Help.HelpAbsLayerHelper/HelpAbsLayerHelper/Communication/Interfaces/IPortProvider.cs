namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces
{
    /// <summary>
    /// Initialize is listed first among the members.
    /// </summary>
    public interface IPortProvider
    {
        /// <summary>
        /// Initializes the torneTec receiver
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets the path to the port file.
        /// </summary>
        /// <returns> The path to file.</returns>
        string PathToPortFile();

        /// <summary>
        /// Gets an arbitrary available IPv4 port provided by the OS
        /// Information about ephemeral ports: https://en.wikipedia.org/wiki/Ephemeral_port
        /// </summary>
        /// <remarks> This method is a helper around getting IPv4 ephemeral ports, and may therefore only be suitable for testing.
        /// For other purposes, use of a port range can allow for easier configuration in firewalls etc.
        /// </remarks>
        /// <returns>IPv4 port number. If no port is available, 0 is returned.</returns>
        int GetAvailablePort();
    }
}
