using System;

namespace torneTec.SetupGen.MasterSetup.Helper.Interfaces
{
    /// <summary>
    /// Asks the installation sets of this machine about a product; implemented by the
    /// SessionManagerAdapter assembly, which the master setup loads by name in a child domain.
    /// </summary>
    public interface IInstallationSetConnector
    {
        /// <summary>
        /// The explanation of the last check.
        /// </summary>
        string LogMessage { get; set; }

        /// <summary>
        /// True when a set with the product's code exists and is not active.
        /// </summary>
        bool IsInActiveInstallationSet(Guid mainProductCode);
    }
}
