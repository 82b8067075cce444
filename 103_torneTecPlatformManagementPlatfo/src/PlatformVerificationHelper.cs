using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// Verifies what a platform holds against its hardware; a platform that verifies something
    /// derives its helper from this one.
    /// </summary>
    public class PlatformVerificationHelper
    {
        public PlatformVerificationHelper(IPlatformObject platform)
        {
            Platform = platform;
        }

        protected IPlatformObject Platform { get; private set; }

        /// <summary>False once the platform disconnects: nothing is verified any more.</summary>
        public bool VerificationEnabled { get; set; }

        public virtual void Initialize()
        {
            VerificationEnabled = true;
        }

        /// <summary>
        /// The platform's hardware is gone: while verification is enabled, the platform
        /// disconnects from it.
        /// </summary>
        protected void OnSystemLost()
        {
            if (VerificationEnabled)
            {
                (Platform as BasePlatformNG)?.DisconnectFromLostHardware();
            }
        }
    }
}
