using System;

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    /// <summary>
    /// What a verification found of a platform's hardware.
    /// </summary>
    public class DetectionInfo
    {
        public bool Detected { get; set; }

        /// <summary>True where the board runs its factory FPGA code.</summary>
        public bool FactoryFPGADetected { get; set; }

        /// <summary>Whether the board's firmware runs: 0 undefined, 1 running, 2 not running.</summary>
        public int RunningState { get; set; }

        public bool RebootDetected { get; set; }

        public bool PlatformValid { get; set; } = true;

        /// <summary>The state of the board's application (4: it stopped on an arithmetical exception).</summary>
        public int ApplicationState { get; set; }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// A verification's result, as the platform gets it.
    /// </summary>
    public class PlatformVerificationEventArgs : EventArgs
    {
        public PlatformVerificationEventArgs()
        {
        }

        public PlatformVerificationEventArgs(Utils.DetectionInfo detectionInfo)
        {
            DetectionInfo = detectionInfo;
        }

        public Utils.DetectionInfo OldDetectionInfo { get; set; }

        public Utils.DetectionInfo DetectionInfo { get; set; }
    }
}
