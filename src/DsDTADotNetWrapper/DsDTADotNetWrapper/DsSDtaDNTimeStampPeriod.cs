namespace DsDTADotNetWrapper
{
    /// <summary>Time stamp period etc.</summary>
    public class DsSDtaDNTimeStampPeriod
    {
        /// <summary>Time stamp period for MAT [seconds]</summary>
        public double MatPeriod;

        /// <summary>Time stamp period for MIT [seconds]</summary>
        public double MitPeriod;
    };
}
