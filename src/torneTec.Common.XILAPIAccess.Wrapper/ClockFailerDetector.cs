using System;

using torneTec.Common.XILAPIAccess.Exception;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    internal class ClockFailerDetector
    {
        private readonly Func<double> getDAQClock;

        //Since this class shall check that a time of a DAQ fetch is within the evaluation period,
        //two checks are necessary:
        //checkOnlyAfterFetch: Initially only 'time after fetch' is checked as soon as the measurement started.
        //  This is much cheaper and enough in most cases.
        //  This is because in most cases 'time before' is lower than the start time.
        //After that for all further measurements we need to check 'time before' as well, but only until 
        //the next ClockFail has been happend (variable "number of clock fails" on MAPort is altered)
        //that can only be catched after the first fetch of a DAQ.
        private bool checkOnlyAfterFetch;

        /// <summary>
        /// Clock value read at construction; used as the lower bound once the full range check is
        /// active.
        /// </summary>
        private double timeBeforeStart;

        /// <summary>
        /// Turned off when disabled or when the first clock read throws, so a failing clock never
        /// blocks captures.
        /// </summary>
        private bool checkNecessary = true;

        public ClockFailerDetector(Func<double> getDAQClock, bool enabled)
        {
            this.getDAQClock = getDAQClock;
            Init(enabled);
        }

        /// <summary>
        /// After this call only the upper bound is checked until the object is recreated.
        /// </summary>
        public void SimulationStartedStarted()
        {
            checkOnlyAfterFetch = true;
        }

        public void VerifyCaptureStartTime(double captureStartTime)
        {
            if (checkNecessary)
            {
                // The clock is read on every check, so the upper bound is the current time, not a
                // stored one.
                double timeAfterFetch = getDAQClock();
                if (checkOnlyAfterFetch)
                {
                    // A capture that starts later than now cannot belong to the running
                    // measurement.
                    if (captureStartTime > timeAfterFetch)
                    {
                        throw new APIException(String.Format(Resource.ClockFailerDetector_TimeIsGreaterThanStartTime, captureStartTime, timeAfterFetch), ErrorCode.CaptureStartedOutsideMeasurement);
                    }
                }
                else
                {
                    // Example: with timeBeforeStart 10.0 and the clock at 25.0, a start of 9.5 or
                    // 26.0 throws, while 10.0 to 25.0 passes.
                    if (captureStartTime < timeBeforeStart || captureStartTime > timeAfterFetch)
                    {
                        throw new APIException(String.Format(Resource.ClockFailerDetector_TimeIsGreaterThanStartTime_Or_LowerThanStartTime, captureStartTime, timeBeforeStart, timeAfterFetch), ErrorCode.CaptureStartedOutsideMeasurement);
                    }
                }
            }
        }

        private void Init(bool enabled)
        {
            try
            {
                if (enabled)
                {
                    timeBeforeStart = getDAQClock();
                    checkOnlyAfterFetch = false;
                    checkNecessary = true;
                }
                else
                {
                    checkNecessary = false;
                }
            }
            catch (System.Exception)
            {
                checkNecessary = false;
            }
        }
    }
}
