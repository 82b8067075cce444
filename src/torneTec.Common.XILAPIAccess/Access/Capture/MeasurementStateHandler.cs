/*
 * Tracks whether captures are running, suspended or stopped relative to the simulation state
 * reported by the XIL API. UpdateStimulationState seeds the state from the API.
 * CheckSimulationStateAndUpdateMeasurementState then suspends all non-VariableObserver captures
 * when the simulation stops, and restarts them when it runs again. Those captures are reached
 * through the shared SynchronizedCaptureCollection, and the outcome is reported through the
 * message handler.
 */
using System;

using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    public class MeasurementStateHandler
    {
        private enum MeasurementState
        {
            RunningSimulationStarted,
            RunningSimulationStopped,
            Suspendet,
            Stopped,
        }

        private readonly MessageHandlerWrapper messageHandler;
        private readonly SynchronizedCaptureCollection synchronizedCaptures;

        private readonly CriticalSection measurementStateCriticalSection = new CriticalSection();
        private readonly IXILAPIAccess xilapiAccess;
        private MeasurementState measurementState = MeasurementState.Stopped;

        public MeasurementStateHandler(IXILAPIAccess xilapiAccess, SynchronizedCaptureCollection synchronizedCaptures, MessageHandlerWrapper messageHandler)
        {
            this.xilapiAccess = xilapiAccess;
            this.synchronizedCaptures = synchronizedCaptures;
            this.messageHandler = messageHandler;
        }

        public XILAPIInterfaces.Enums.APIState CurrentAPIState
        {
            get { return this.xilapiAccess.State; }
        }

        public void CheckSimulationStateAndUpdateMeasurementState()
        {
            // The API state is read before entering the critical section, and the transition
            // decision is made inside it.
            XILAPIInterfaces.Enums.APIState apiState = this.xilapiAccess.State;
            using (new LockHandler(this.measurementStateCriticalSection))
            {
                // A running measurement whose simulation stopped gets its captures suspended. In
                // the Stopped state no branch matches, so API changes are ignored until
                // UpdateStimulationState is called.
                if (apiState == XILAPIInterfaces.Enums.APIState.SimulationState_STOPPED && this.measurementState == MeasurementState.RunningSimulationStarted)
                {
                    this.StopMeasurementForAllCaptures();
                }
                else if (apiState == XILAPIInterfaces.Enums.APIState.SimulationState_RUNNING && this.measurementState == MeasurementState.RunningSimulationStopped)
                {
                    // Here the simulation has started after being seen as stopped. Nothing was
                    // suspended by this handler, so only the state advances and captures are not
                    // restarted.
                    this.measurementState = MeasurementState.RunningSimulationStarted;
                }
                else if (apiState == XILAPIInterfaces.Enums.APIState.SimulationState_RUNNING && this.measurementState == MeasurementState.Suspendet)
                {
                    // Captures are restarted only if this handler had suspended them. For example,
                    // a run goes to Started, a stop to Suspendet with captures suspended, and a
                    // new run restarts them and returns to Started.
                    this.StartMeasurementForAllCaptures();
                }
            }
        }

        public void UpdateStimulationState()
        {
            // This sets RunningSimulationStarted if the API reports RUNNING, otherwise
            // RunningSimulationStopped. Any other API state, such as STOPPED, counts as not
            // running.
            this.measurementState = this.xilapiAccess.State == XILAPIInterfaces.Enums.APIState.SimulationState_RUNNING ? MeasurementState.RunningSimulationStarted : MeasurementState.RunningSimulationStopped;
        }

        public void SetStateToStopped()
        {
            this.measurementState = MeasurementState.Stopped;
        }

        private void StartMeasurementForAllCaptures()
        {
            // Captures whose task is named VariableObserver are excluded, so they keep running
            // across simulation stops and starts.
            Predicate<Capture> predicate = arg => arg.TaskInfo.Name != "VariableObserver";

            // ExecuteActions runs the restarts outside the collection lock, one capture at a time
            // in list order.
            this.synchronizedCaptures.ExecuteActions(captureTemp => { captureTemp.InitAndStartMeasurement(); }, predicate);
            this.measurementState = MeasurementState.RunningSimulationStarted;

            IDS_SIMULATION_STARTED_START_CAPTURES msg = new IDS_SIMULATION_STARTED_START_CAPTURES();
            this.messageHandler.ShowMessage(msg);
        }

        private void StopMeasurementForAllCaptures()
        {
            Predicate<Capture> predicate = arg => arg.TaskInfo.Name != "VariableObserver";

            this.synchronizedCaptures.ExecuteActions(captureTemp => { captureTemp.Stop(XILAPIInterfaces.Enums.CaptureStopOption.Suspend); }, predicate);
            this.measurementState = MeasurementState.Suspendet;

            IDS_SIMULATION_STOPPED_STOP_CAPTURES msg = new IDS_SIMULATION_STOPPED_STOP_CAPTURES();
            this.messageHandler.ShowMessage(msg);
        }
    }
}
