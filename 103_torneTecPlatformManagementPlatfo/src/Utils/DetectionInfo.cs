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

        /// <summary>The state of the board's real-time processor, where it was read.</summary>
        public object RunningState { get; set; }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// A verification's result, as the platform gets it.
    /// </summary>
    public class PlatformVerificationEventArgs : EventArgs
    {
        public PlatformVerificationEventArgs(Utils.DetectionInfo detectionInfo)
        {
            DetectionInfo = detectionInfo;
        }

        public Utils.DetectionInfo DetectionInfo { get; }
    }
}
