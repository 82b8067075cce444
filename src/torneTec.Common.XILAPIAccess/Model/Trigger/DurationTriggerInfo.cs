/*
 * Describes a trigger that holds a duration in addition to the delay stored by the TriggerInfo
 * base. Both values are set once in the constructor and exposed read-only through
 * IDurationTriggerInfo.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Model.Trigger
{
    public class DurationTriggerInfo : TriggerInfo, IDurationTriggerInfo
    {
        #region Fields

        private readonly double duration;

        #endregion Fields

        #region Constructors

        public DurationTriggerInfo(double duration, double delay) : base(delay)
        {
            this.duration = duration;
        }

        #endregion Constructors

        #region Properties

        public double Duration => duration;
        #endregion Properties
    }
}
