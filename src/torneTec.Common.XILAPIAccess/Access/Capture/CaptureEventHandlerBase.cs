/*
 * Defines the base contract for objects that receive capture events, new-data notifications and
 * capture state updates, and expose the current capture state and event states. CreateInstance
 * chooses the concrete handler. When the API info reports metadata support it builds the MetaData
 * variant, which takes no arguments. Otherwise it builds the State variant, which is given the
 * capture.
 */
using torneTec.Common.XILAPIAccess.Access.Capture.MetaData;
using torneTec.Common.XILAPIAccess.Access.Capture.State;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    public abstract class CaptureEventHandlerBase : ICaptureEventHandler
    {
        public abstract CaptureState CaptureState
        {
            get;
        }

        /// <summary>
        /// The explicit interface implementation forwards to the protected abstract property.
        /// Subclasses therefore supply the event states, while outside code reaches them only
        /// through ICaptureEventHandler.
        /// </summary>
        IEventStates ICaptureEventHandler.EventStates
        {
            get { return this.EventStates; }
        }

        protected abstract IEventStates EventStates
        {
            get;
        }

        public static ICaptureEventHandler CreateInstance(IAPIInfo apiInfo, Capture capture)
        {
            return apiInfo.SupportMetaData ? (ICaptureEventHandler)new MetaData.CaptureEventHandler() : new State.CaptureEventHandler(capture);
        }

        public abstract void AddEvent(EventState eventState, long timeStamp);

        public abstract void NewData(long absolutTimeStamp, double relativeTimeStamp);

        public abstract void UpdateCaptureState(CaptureState captureState, long firstTimeStampArg, long lastTimeStampArg);
    }
}
