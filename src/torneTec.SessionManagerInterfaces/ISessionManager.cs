using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// The installation-set service: knows the installation sets of this machine.
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// Gets the installation sets found by the last <see cref="Initialize()"/>.
        /// </summary>
        IEnumerable<IInstallationSet> InstallationSets { get; }

        /// <summary>
        /// Gets the logging of the session manager.
        /// </summary>
        ILogging Logging { get; }

        /// <summary>
        /// Reads the installation sets of this machine.
        /// </summary>
        bool Initialize();

        /// <summary>
        /// Reads the installation sets of this machine; a second call rereads them only when forced.
        /// </summary>
        bool Initialize(bool force);

        /// <summary>
        /// Gets the dongles found by the last <see cref="RefreshDongleInformation"/>.
        /// </summary>
        IEnumerable<IDongle> Dongles { get; }

        /// <summary>
        /// Looks for the dongles connected to this machine.
        /// </summary>
        void RefreshDongleInformation();
    }
}
