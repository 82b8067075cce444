/*
 * Tracks whether a start or a stop trigger has been seen in the current capture state. Setting the
 * start flag to true also clears the stop flag, and a state change clears both flags.
 */
namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    internal class CaptureStateHandler
    {
        private bool startTriggerOccurred;
        private bool stopTriggerOccurred;
        /// <summary>
        /// Starts as Finished with both trigger flags false.
        /// </summary>
        private CaptureState state = CaptureState.Finished;

        public bool StartTriggerOccurred
        {
            get
            {
                return startTriggerOccurred;
            }
            set
            {
                // A new start trigger clears any earlier stop trigger, so the stop flag only
                // reflects stops seen after the latest start.
                if (value)
                {
                    stopTriggerOccurred = false;
                }
                startTriggerOccurred = value;
            }
        }

        public CaptureState State
        {
            get
            {
                return state;
            }
            set
            {
                // The flags are kept when the same state is set again or when the new value is
                // Unknown; for example, going from Running to Unknown leaves a seen stop trigger
                // set.
                if (state != value && value != CaptureState.Unknown)
                {
                    startTriggerOccurred = false;
                    stopTriggerOccurred = false;
                }
                state = value;
            }
        }

        public bool StopTriggerOccurred
        {
            get
            {
                return stopTriggerOccurred;
            }
            set
            {
                stopTriggerOccurred = value;
            }
        }
    }
}
