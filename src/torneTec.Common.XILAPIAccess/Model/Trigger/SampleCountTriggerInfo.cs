/*
 * Describes a trigger that counts samples. It stores a long sample count plus the delay kept by
 * TriggerInfo, both fixed at construction and exposed through ISampleCountTriggerInfo.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Model.Trigger
{
    public class SampleCountTriggerInfo : TriggerInfo, ISampleCountTriggerInfo
    {
        #region Fields

        private readonly long sampleCount;

        #endregion Fields

        #region Constructors

        public SampleCountTriggerInfo(long sampleCount, double delay) : base(delay)
        {
            this.sampleCount = sampleCount;
        }

        #endregion Constructors

        #region Properties

        public long SampleCount => sampleCount;

        #endregion Properties
    }
}
