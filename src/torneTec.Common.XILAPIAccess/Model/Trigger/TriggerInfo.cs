/*
 * Base trigger description that holds only a delay, set once in the constructor. The condition,
 * duration and sample-count triggers extend it with their own values.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Model.Trigger
{
    public class TriggerInfo : ITriggerInfo
    {
        #region Fields

        private readonly double delay;

        #endregion Fields

        #region Constructors

        public TriggerInfo(double delay)
        {
            this.delay = delay;
        }

        #endregion Constructors

        #region Properties

        public double Delay => delay;

        #endregion Properties
    }
}
