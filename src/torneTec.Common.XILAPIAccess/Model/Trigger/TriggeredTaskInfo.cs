/*
 * Bundles the start and stop trigger descriptions of a triggered capture with autoRepead,
 * AutoRepeadBehavior and a DurationUnit. Either trigger can be any ITriggerInfo, such as
 * ConditionTriggerInfo, DurationTriggerInfo or SampleCountTriggerInfo. The class implements
 * ITriggeredCaptureInfo.
 */
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Model.Trigger
{
    public class TriggeredTaskInfo : ITriggeredCaptureInfo
    {
        #region Fields

        private readonly bool autoRepead;

        private readonly AutoRepeadBehavior autoRepeadBehavior;

        private readonly DurationUnit durationUnit;

        private readonly ITriggerInfo startTrigger;

        private readonly ITriggerInfo stopTrigger;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Arguments are stored as given; the constructor does not check for null triggers and does
        /// not relate autoRepead to autoRepeadBehavior.
        /// </summary>
        public TriggeredTaskInfo(bool autoRepead, ITriggerInfo startTrigger, ITriggerInfo stopTrigger, DurationUnit durationUnit, AutoRepeadBehavior autoRepeadBehavior)
        {
            this.autoRepead = autoRepead;
            this.startTrigger = startTrigger;
            this.stopTrigger = stopTrigger;
            this.durationUnit = durationUnit;
            this.autoRepeadBehavior = autoRepeadBehavior;
        }

        #endregion Constructors

        #region Properties

        public bool AutoRepead => autoRepead;

        public AutoRepeadBehavior AutoRepeadBehavior => autoRepeadBehavior;

        public DurationUnit DurationUnit => durationUnit;

        public ITriggerInfo StartTrigger => startTrigger;

        public ITriggerInfo StopTrigger => stopTrigger;

        #endregion Properties
    }
}
