using System;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects.Utils;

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

        protected IPlatformObject OwnerPlatform => Platform;

        /// <summary>What the last verification found (nothing detected before the first).</summary>
        public DetectionInfo LastDetectionInfo => lastDetectionInfo;

        protected DetectionInfo lastDetectionInfo = new DetectionInfo();

        /// <summary>False once the platform disconnects: nothing is verified any more.</summary>
        public bool VerificationEnabled { get; set; }

        public virtual void Initialize()
        {
            VerificationEnabled = true;
        }

        /// <summary>Looks for the platform's hardware; a helper that can detect it overrides this.</summary>
        public virtual DetectionInfo DetectBoard()
        {
            return new DetectionInfo();
        }

        /// <summary>Detects the platform's hardware and tells the platform what was found.</summary>
        public virtual void Verify()
        {
            if (VerificationEnabled)
            {
                Evaluate(DetectBoard());
                OnVerified();
            }
        }

        /// <summary>Keeps what was found and hands it to the platform to update its states.</summary>
        protected virtual void Evaluate(DetectionInfo detectionInfo)
        {
            lastDetectionInfo = detectionInfo;
            (Platform as BasePlatformNG)?.OnVerified(new PlatformVerificationEventArgs(detectionInfo));
        }

        /// <summary>A verification is done.</summary>
        protected void OnVerified()
        {
            Verified?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> Verified;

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
