namespace DsDTADotNetWrapper
{
    /// <summary>Time stamp information.</summary>
    public class DsSDtaDNTimeStamp
    {
        /// <summary>MAT: SimulationTimeDelay (Offset in seconds from start.stop)</summary>
        public uint MAT;   // Simulation time delay

        /// <summary>MIT: CaptureTime (=PC-Timestamp, offset in nanoseconds from start)</summary>
        public uint MIT;   // Capture time in nano seconds
    };
}
