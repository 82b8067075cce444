/*
 * Holds an EventState together with a long timestamp and implements IEventStateInfo. Unlike the
 * trigger classes, it does not derive from TriggerInfo. Both values are fixed at construction and
 * returned unchanged.
 */
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Model.Trigger
{
    public class EventStateInfo : IEventStateInfo
    {
        #region Fields

        private readonly EventState eventState;

        private readonly long timeStamp;

        #endregion Fields

        #region Constructors

        public EventStateInfo(EventState eventState, long timeStamp)
        {
            this.eventState = eventState;
            this.timeStamp = timeStamp;
        }

        #endregion Constructors

        #region Properties

        public EventState EventState => eventState;

        public long TimeStamp => timeStamp;

        #endregion Properties
    }
}
