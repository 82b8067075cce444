/*
 * Manages one measurement capture for a task. Signals are added first: each gets a byte offset and
 * length in a result buffer and is grouped by unique variable name. Start, Stop and the restart
 * methods then drive the XIL capture wrapper, which is skipped when the task is hardware-polled,
 * and keep the local Configured/Activated state in step. A CaptureResultHandler polls
 * GetDataInternal for results, and reading CaptureResult may stop or restart the capture.
 * measurementLock guards signals, state and settings, while captureResultHandlerLock guards only
 * the handler reference. The expected order is AddNewSignal calls, then InitialMeasurement
 * followed by Start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using torneTec.Common.MessageHandler;
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIAccess.Wrapper.XIL;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    public class Capture : IDisposable
    {
        #region Constants and Variables

        private readonly IAPIInfo apiInfo;

        private readonly ICaptureEventHandler captureEventHandler;

        private readonly CriticalSection captureResultHandlerLock = new CriticalSection();

        private readonly ErrorHandler errorHandler = new ErrorHandler();

        private readonly MeasurementStateHandler measurementStateHandler;

        private readonly MessageHandlerWrapper messageHandler;

        private readonly string name;

        /// <summary>
        /// Signal descriptors grouped by UniqueVariableName. A list is only created together with
        /// its first entry, so every list has at least one item and the lookups below can read
        /// index 0.
        /// </summary>
        private readonly Dictionary<string, List<SignalInfo>> signalInfos = new Dictionary<string, List<SignalInfo>>();

        private readonly CriticalSection measurementLock = new CriticalSection();

        private readonly ITaskInfo taskInfo;

        private readonly ICaptureWrapper xilCaptureWrapper;

        /// <summary>
        /// Created lazily by StartResultCaptureThread. It is set back to null only by
        /// DisposeCaptureResultHandler, which runs on Dispose and on Stop with RestartCapturing.
        /// </summary>
        private CaptureResultHandler captureResultHandler;

        private ulong downsamplingFactor = 1;

        /// <summary>
        /// Next free byte offset for a new signal. It starts at 8, so the first 8 bytes of the
        /// buffer come before any signal data, matching the 8 that GetSize starts from.
        /// </summary>
        private ulong lastOffset = 8;

        /// <summary>
        /// Cached total buffer size. Zero means stale: AddNewSignal resets it, and GetSize then
        /// recomputes it.
        /// </summary>
        private ulong taskSize;

        private XILAPIInterfaces.Enums.CaptureState state = XILAPIInterfaces.Enums.CaptureState.Configured;

        #endregion


        #region Construction and Destruction

        /// <summary>
        /// The fields are assigned before this instance is passed to CreateCapture and to the event
        /// handler factory.
        /// </summary>
        public Capture(string name, ITaskInfo taskInfo, IAPIInfo apiInfo, MessageHandlerWrapper messageHandler, IMAPortWrapper maPortWrapper, MeasurementStateHandler measurementStateHandler)
        {
            this.name = name;
            this.taskInfo = taskInfo;
            this.apiInfo = apiInfo;
            this.messageHandler = messageHandler;
            this.measurementStateHandler = measurementStateHandler;
            xilCaptureWrapper = maPortWrapper.CreateCapture(this);
            captureEventHandler = CaptureEventHandlerBase.CreateInstance(apiInfo, this);
        }

        #endregion


        #region Public Properties

        public ICaptureEventHandler CaptureEventHandler
        {
            get { return captureEventHandler; }
        }

        /// <summary>
        /// Takes the result under the handler lock and releases it, then checks the result under
        /// the measurement lock. A finished capture whose trigger has auto-repeat off is stopped.
        /// An unexpected error instead stops with RestartCapturing, which discards the handler.
        /// </summary>
        public ICaptureResult CaptureResult
        {
            get
            {
                ICaptureResult result = null;
                using (new LockHandler(captureResultHandlerLock))
                {
                    if (captureResultHandler != null)
                    {
                        result = captureResultHandler.CaptureResult;
                    }
                }
                if (result != null)
                {
                    using (new LockHandler(measurementLock))
                    {
                        if (StopTriggerOccuredAndAutoRepeadDisabled(result))
                        {
                            Stop(CaptureStopOption.StopCapturing);
                        }
                        else if (result.UnexpectedErroroccurred)
                        {
                            Stop(CaptureStopOption.RestartCapturing);
                        }
                    }
                }
                return result;
            }
        }

        public ulong DownsamplingFactor
        {
            get { return downsamplingFactor; }
        }

        public DurationUnit DurationUnit
        {
            // With no trigger configured, the unit falls back to seconds.
            get { return Trigger != null ? Trigger.DurationUnit : DurationUnit.Seconds; }
        }

        public ErrorHandler ErrorHandler
        {
            get { return errorHandler; }
        }

        public CriticalSection MeasurementLock
        {
            get { return measurementLock; }
        }

        public string Name
        {
            get { return name; }
        }

        public IEnumerable<List<SignalInfo>> SignalInfos
        {
            get { return signalInfos.Values; }
        }

        public IEnumerable<string> SignalVariableNames
        {
            get { return signalInfos.Keys; }
        }

        public XILAPIInterfaces.Enums.CaptureState State
        {
            get
            {
                using (new LockHandler(measurementLock))
                {
                    return state;
                }
            }

            // The event handler is told only on a transition into Configured or Activated, so
            // setting the same value twice raises nothing. The setter takes no lock itself; Start
            // and Stop call it while holding measurementLock.
            private set
            {
                if (state != XILAPIInterfaces.Enums.CaptureState.Configured && value == XILAPIInterfaces.Enums.CaptureState.Configured)
                {
                    CaptureEventHandler.UpdateCaptureState(CaptureState.Configured);
                }
                if (state != XILAPIInterfaces.Enums.CaptureState.Activated && value == XILAPIInterfaces.Enums.CaptureState.Activated)
                {
                    CaptureEventHandler.UpdateCaptureState(CaptureState.Activated);
                }
                state = value;
            }
        }

        public ITaskInfo TaskInfo
        {
            get { return taskInfo; }
        }

        public ITriggeredCaptureInfo Trigger { get; private set; }

        #endregion


        #region Private Properties

        private bool IsVariableObserverTask
        {
            // The task is identified purely by comparing its name with this literal.
            get { return TaskInfo.Name == "VariableObserver"; }
        }

        #endregion


        #region Public Methods and Operators

        /// <summary>
        ///     This method adds information about a new signal that is connected to this capture.
        /// </summary>
        /// <param name="signalName">The name of the signal.</param>
        /// <param name="variableInfo">Information object of the variable to configure.</param>
        /// <param name="xPosition">Position of an element of an vector variable/x dimension of a matrix variable.</param>
        /// <param name="yPosition">y dimension of a matrix variable.</param>
        public void AddNewSignal(string signalName, IVariableInfo variableInfo, long xPosition = -1, long yPosition = -1)
        {
            using (new LockHandler(measurementLock))
            {
                // A vector or matrix given without positions is expanded into one signal per
                // element, unless the task is hardware-polled. A hardware-polled task takes the
                // whole-variable path and gets a single signal sized for the full array.
                if (IsVectorOrMatrixVariable(variableInfo) && xPosition == -1 && yPosition == -1 && !taskInfo.IsHardwarePolling)
                {
                    AddNewComplexSignal(signalName, variableInfo);
                }
                else
                {
                    SignalInfo signalInfo;
                    // Both positions set means a matrix element; only x set means a vector
                    // element. A y position without an x position falls through to the
                    // whole-variable case.
                    if (xPosition != -1 && yPosition != -1)
                    {
                        signalInfo = CreateMatrixElementSignalInfo(signalName, variableInfo, xPosition, yPosition);
                    }
                    else if (xPosition != -1)
                    {
                        signalInfo = CreateVectorElementSignalInfo(signalName, variableInfo, xPosition);
                    }
                    else
                    {
                        signalInfo = CreateSignalInfo(signalName, variableInfo);
                    }
                    AddSignalInfoToCollection(signalInfo);
                    // Each signal occupies the bytes right after the previous one. For example,
                    // scalars of 4 and 8 bytes get offsets 8 and 12, and lastOffset ends at 20.
                    lastOffset += signalInfo.PositionInfo.Length;
                    // Invalidates the cached size so the next GetSize includes the new signal.
                    taskSize = 0;
                }
            }
        }

        /// <summary>
        ///     Disposes the content.
        /// </summary>
        public void Dispose()
        {
            DisposeCaptureResultHandler();
        }

        public SignalInfo GetSignalInfoByVariableName(string variableName, long xPosition, long yPosition)
        {
            SignalInfo result = null;

            // Giving either position switches to element lookup by UniqueName. Otherwise the first
            // list whose first entry has a matching UniqueVariableName is used, and that entry is
            // returned. The result is null when nothing matches.
            if (xPosition != -1 || yPosition != -1)
            {
                result = GetElementSignalInfoByVariableName(variableName, xPosition, yPosition);
            }
            else
            {
                // Indexing [0] is valid because no list in signalInfos is ever empty.
                var matchingSignalInfos = signalInfos.Values.FirstOrDefault(signalInfos => signalInfos[0].UniqueVariableName == variableName);
                if (matchingSignalInfos != null)
                {
                    var enumerator = matchingSignalInfos.GetEnumerator();
                    enumerator.MoveNext();
                    result = enumerator.Current;
                }
            }

            return result;
        }

        /// <summary>
        ///     This method returns all signals that are configured with given name.
        /// </summary>
        /// <param name="signalName">The name of the required signal.</param>
        /// <returns>List of all required signals, otherwise an array with length zero.</returns>
        public IList<SignalInfo> GetSignalInfosByName(string signalName)
        {
            using (new LockHandler(measurementLock))
            {
                var result = new List<SignalInfo>();

                foreach (var listSignalInfo in signalInfos.Values)
                {
                    // Matches on the signal's Name across all groups. A new list is returned, and
                    // it is empty if nothing matches.
                    result.AddRange(listSignalInfo.Where(signalInfo => signalInfo.Name == signalName));
                }
                return result;
            }
        }

        public IEnumerable<SignalInfo> GetSignalInfosBySignalVariableName(string signalVariableName)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown name instead of
            // returning an empty sequence.
            return signalInfos[signalVariableName];
        }

        /// <summary>
        ///     The method calculates the size of all configured signals.
        /// </summary>
        /// <returns>
        ///     Buffer length expressed in bytes.
        /// </returns>
        public ulong GetSize()
        {
            using (new LockHandler(measurementLock))
            {
                // Recomputes only when the cache is stale. The total is 8 plus every signal's
                // length, for example 8 + 4 + 8 = 20 for the two scalars above, which equals
                // lastOffset after they were added.
                if (taskSize == 0)
                {
                    taskSize = 8;

                    foreach (var item in signalInfos.Values.Cast<IEnumerable<SignalInfo>>().SelectMany(signalInfosTemp => signalInfosTemp, (signalInfosTemp, signalInfo) => signalInfo.PositionInfo))
                    {
                        taskSize += item.Length;
                    }
                }
            }

            return taskSize;
        }

        /// <summary>
        ///     This method sets signals active by call start API for activating and starts measurement.
        /// </summary>
        public void InitAndStartMeasurement()
        {
            using (new LockHandler(measurementLock))
            {
                // The wrapper is initialised before capturing starts, the order that
                // InitialMeasurement's remarks require.
                InitialMeasurement();
                Start();
            }
        }

        /// <summary>
        ///     This method configures signals buffer.
        /// </summary>
        /// <remarks>Start needs to be called afterwards to set capture state to activated.</remarks>
        public void InitialMeasurement()
        {
            using (new LockHandler(measurementLock))
            {
                if (!TaskInfo.IsHardwarePolling)
                {
                    xilCaptureWrapper.InitialCapturing();
                }
            }
        }

        /// <summary>
        ///     This method stops measurement and restart it.
        /// </summary>
        public void Restart()
        {
            using (new LockHandler(measurementLock))
            {
                // Stops without RestartCapturing, so the existing result handler is kept and Start
                // only restarts its worker.
                Stop(CaptureStopOption.StopCapturing);
                InitialMeasurement();
                Start();
            }
        }

        public void RestartMeasurementAndUpdateSettings(ulong downSamplingFactor, ITriggeredCaptureInfo trigger)
        {
            using (new LockHandler(measurementLock))
            {
                // The settings are swapped between stop and re-init so that the new trigger and
                // downsampling factor apply from the next start.
                Stop(CaptureStopOption.StopCapturing);
                UpdateSettings(trigger, downSamplingFactor);
                InitialMeasurement();
                Start();
            }
        }

        /// <summary>
        ///     This method starts measurement.
        /// </summary>
        public void Start()
        {
            using (new LockHandler(measurementLock))
            {
                try
                {
                    // This counts signal groups (dictionary entries), not individual element
                    // signals.
                    PerformanceMonitor.GetInstance(Name).Init(SignalInfos.Count());
                    if (!TaskInfo.IsHardwarePolling)
                    {
                        xilCaptureWrapper.StartCapture();
                    }
                    // State becomes Activated only if the wrapper start did not throw. The result
                    // thread is started after that, so the first GetDataInternal call sees
                    // Activated.
                    State = XILAPIInterfaces.Enums.CaptureState.Activated;
                    StartResultCaptureThread();
                }
                catch (APIException ex)
                {
                    // On any failure the capture gets a Deactivate event and a start-capturing
                    // error message, and the exception does not propagate.
                    AddDeaktivateMessageAndShowError(ex.Message);
                }
                catch (System.Exception ex)
                {
                    AddDeaktivateMessageAndShowError(ex.Message);
                }
            }
        }

        public void Stop(CaptureStopOption captureStopOption)
        {
            using (new LockHandler(measurementLock))
            {
                try
                {
                    // RestartCapturing discards the result handler so Start creates a new one.
                    // StopCapturingAndResetErrors clears the error counters. Plain StopCapturing
                    // does neither.
                    switch (captureStopOption)
                    {
                        case CaptureStopOption.RestartCapturing:
                            DisposeCaptureResultHandler();
                            break;
                        case CaptureStopOption.StopCapturingAndResetErrors:
                            errorHandler.ResetAll();
                            break;
                    }

                    if (!TaskInfo.IsHardwarePolling)
                    {
                        xilCaptureWrapper.StopCapture(captureStopOption);
                    }
                }
                catch (APIException ex)
                {
                    IDS_API_ERROR_STOP_CAPTURING stopCapturingMessage = new IDS_API_ERROR_STOP_CAPTURING(TaskInfo.Name, ex.Message);
                    messageHandler.ShowMessage(stopCapturingMessage);
                }
                finally
                {
                    // The state returns to Configured whether or not stopping succeeded.
                    State = XILAPIInterfaces.Enums.CaptureState.Configured;
                }
            }
        }

        public void SynchronizeVariableObserver(string variableName, object value, long xPosition = -1L, long yPosition = -1L)
        {
            // This is a no-op while no result handler exists, for example before the first Start
            // or after a RestartCapturing stop.
            using (new LockHandler(captureResultHandlerLock))
            {
                if (captureResultHandler != null)
                {
                    captureResultHandler.SynchronizeVariableObserver(variableName, value, xPosition, yPosition);
                }
            }
        }

        public void UpdateSettings(ITriggeredCaptureInfo trigger, UInt64 downsampling)
        {
            using (new LockHandler(measurementLock))
            {
                Trigger = trigger;
                downsamplingFactor = downsampling;
            }
        }

        #endregion


        #region Private Members

        private static bool EventsContainsDeactivateMessage(ReadOnlyCollection<IEventStateInfo> events)
        {
            // Only the most recent event is checked; an earlier Deactivate followed by another
            // event does not count.
            return events.Count > 0 && events[events.Count - 1].EventState == EventState.Deactivate;
        }

        private void AddDeaktivateMessageAndShowError(string message)
        {
            CaptureEventHandler.AddEvent(EventState.Deactivate);
            var errorStartCapturingMessage = new IDS_API_ERROR_START_CAPTURING(TaskInfo.Name, message);
            messageHandler.ShowMessage(errorStartCapturingMessage);
        }

        /// <summary>
        /// Anything that is neither a VectorVariableInfo nor a MatrixVariableInfo adds nothing
        /// here.
        /// </summary>
        private void AddNewComplexSignal(string signalName, IVariableInfo variableInfo)
        {
            if (variableInfo is VectorVariableInfo)
            {
                AddNewVectorElements(signalName, variableInfo);
            }
            else if (variableInfo is MatrixVariableInfo)
            {
                AddNewMatrixElements(signalName, variableInfo);
            }
        }

        private void AddNewMatrixElements(string signalName, IVariableInfo variableInfo)
        {
            var matrixVariableInfo = variableInfo as MatrixVariableInfo;

            // Rows form the outer loop, so elements are laid out x-fastest. For XSize 3 and YSize
            // 2 with 4-byte elements starting at offset 8, the order is (0,0) at 8, (1,0) at 12,
            // (2,0) at 16, (0,1) at 20, and so on. Each call passes both positions, so it takes
            // the element path rather than recursing again.
            for (long y = 0; y < (long)matrixVariableInfo.YSize; y++)
            {
                for (long x = 0; x < (long)matrixVariableInfo.XSize; x++)
                {
                    AddNewSignal(signalName, variableInfo, x, y);
                }
            }
        }

        private void AddNewVectorElements(string signalName, IVariableInfo variableInfo)
        {
            var vectorVariableInfo = variableInfo as VectorVariableInfo;

            // Each call passes an x position, so AddNewSignal builds a vector element signal
            // instead of expanding again.
            for (long x = 0; x < (long)vectorVariableInfo.XSize; x++)
            {
                AddNewSignal(signalName, variableInfo, x);
            }
        }

        private void AddSignalInfoToCollection(SignalInfo signalInfo)
        {
            // A new key starts a one-item list, which keeps the invariant that no list is empty.
            if (signalInfos.ContainsKey(signalInfo.UniqueVariableName))
            {
                signalInfos[signalInfo.UniqueVariableName].Add(signalInfo);
            }
            else
            {
                var newSignalInfoList = new List<SignalInfo>();
                newSignalInfoList.Add(signalInfo);
                signalInfos.Add(signalInfo.UniqueVariableName, newSignalInfoList);
            }
        }

        private ulong CalculateSignalLength(IVariableInfo variableInfo)
        {
            // This is the size of one element, scaled by the element count for arrays. For
            // example, 8 bytes with XSize 5 gives 40, and 8 bytes with XSize 3 and YSize 2 gives
            // 48.
            ulong lengthOfTestPoint = VariableHelper.CalculateMeasurementVariableSize(variableInfo);

            if (variableInfo is VectorVariableInfo)
            {
                VectorVariableInfo vectorVariableInfo = variableInfo as VectorVariableInfo;
                lengthOfTestPoint *= vectorVariableInfo.XSize;
            }
            else if (variableInfo is MatrixVariableInfo)
            {
                MatrixVariableInfo matrixVariableInfo = variableInfo as MatrixVariableInfo;
                lengthOfTestPoint = lengthOfTestPoint * matrixVariableInfo.XSize * matrixVariableInfo.YSize;
            }

            return lengthOfTestPoint;
        }

        private bool CheckIfStopMeasurementNecessary(APIException exceptionFetchResult, APIState apiState)
        {
            bool stopMeasurement = false;
            // When the simulation is not running, a stopped simulation only reports a message. Any
            // other state is reported as disconnected and stops the measurement.
            if (apiState != APIState.Simulationrunning)
            {
                BaseMessage errorCantFetchDataMessage;
                if (apiState == APIState.SimulationStopped)
                {
                    errorCantFetchDataMessage = new IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_STOPPED(TaskInfo.Name, exceptionFetchResult.Message);
                }
                else
                {
                    errorCantFetchDataMessage = new IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_DISCONNECTED(TaskInfo.Name, exceptionFetchResult.Message);
                    stopMeasurement = true;
                }
                messageHandler.ShowMessage(errorCantFetchDataMessage);
            }
            else
            {
                // A fatal fetch failure stops at once. Other fetch errors are counted by the error
                // handler, which runs the first callback for the initial report and the second
                // with a repeat count.
                if (exceptionFetchResult.ErrorCode == Exception.ErrorCode.FatalFetchResultFailed)
                {
                    BaseMessage errorCantFetchFatalMessage = new IDS_API_ERROR_FETCH_RESULT_FATAL(TaskInfo.Name, exceptionFetchResult.Message);
                    messageHandler.ShowMessage(errorCantFetchFatalMessage);
                    stopMeasurement = true;
                }
                else
                {
                    var lastOccurrence = ErrorHandler.HandleMessage(exceptionFetchResult.Message, () =>
                    {
                        BaseMessage errorCantFetchDataMessage = new IDS_API_ERROR_FETCH_RESULT(TaskInfo.Name, exceptionFetchResult.Message);
                        messageHandler.ShowMessage(errorCantFetchDataMessage);
                    }, number =>
                    {
                        BaseMessage errorCountMessage = new IDS_API_ERROR_FETCH_RESULT_NO_MORE_MESSAGES(TaskInfo.Name, exceptionFetchResult.Message, string.Format("{0}", number));
                        messageHandler.ShowMessage(errorCountMessage);
                    });

                    // The measurement stops once the count for this message reaches the API's
                    // configured limit.
                    if (lastOccurrence.Last >= apiInfo.StopMeasurementErrorCount)
                    {
                        IDS_TOO_MANY_ERRORS tooManyErrorsMessage = new IDS_TOO_MANY_ERRORS(TaskInfo.Name);
                        messageHandler.ShowMessage(tooManyErrorsMessage);
                        stopMeasurement = true;
                    }
                }
            }
            return stopMeasurement;
        }

        private SignalInfo CreateMatrixElementSignalInfo(string signalName, IVariableInfo variableInfo, long xPosition = -1, long yPosition = -1)
        {
            var lengthOfValueInByte = VariableHelper.CalculateMeasurementVariableSize(variableInfo);
            // Sub-element signals are refused unless the API supports them or the task is
            // hardware-polled. The check does not depend on position, so the first element of an
            // expanded variable already throws and no element is added.
            if (!apiInfo.SupportSubElementMeasurement && !TaskInfo.IsHardwarePolling)
            {
                throw new APIException(string.Format(Resource.SignalInfo_UniqueVariableName_Measure_sub_elements_not_supported_, variableInfo.UniqueName), Exception.ErrorCode.SubElementMeasurementNotSupported);
            }
            // The length is one element's size, not the whole array's.
            var positionInfo = new PositionInfo(lengthOfValueInByte, lastOffset);
            return new MatrixElementSignalInfo(taskInfo, signalName, variableInfo, positionInfo, xPosition, yPosition, apiInfo);
        }

        private SignalInfo CreateSignalInfo(string signalName, IVariableInfo variableInfo)
        {
            ulong lengthOfData = CalculateSignalLength(variableInfo);
            var positionInfo = new PositionInfo(lengthOfData, lastOffset);
            return new SignalInfo(taskInfo, signalName, variableInfo, positionInfo, apiInfo);
        }

        private SignalInfo CreateVectorElementSignalInfo(string signalName, IVariableInfo variableInfo, long xPosition = -1)
        {
            ulong lengthOfValueInByte = VariableHelper.CalculateMeasurementVariableSize(variableInfo);
            // Same rule as for matrix elements: sub-element measurement must be supported unless
            // the task is hardware-polled.
            if (!apiInfo.SupportSubElementMeasurement && !TaskInfo.IsHardwarePolling)
            {
                throw new APIException(string.Format(Resource.SignalInfo_UniqueVariableName_Measure_sub_elements_not_supported_, variableInfo.UniqueName), Exception.ErrorCode.SubElementMeasurementNotSupported);
            }
            PositionInfo positionInfo = new PositionInfo(lengthOfValueInByte, lastOffset);
            
            return new VectorElementSignalInfo(taskInfo, signalName, variableInfo, positionInfo, xPosition, apiInfo);
        }

        private void DisposeCaptureResultHandler()
        {
            using (new LockHandler(captureResultHandlerLock))
            {
                if (captureResultHandler != null)
                {
                    // The disposal and the nulling of the field both run inside the delegate
                    // passed to ParallelHelper.Execute.
                    ParallelHelper.Execute(() =>
                    {
                        captureResultHandler.Dispose();
                        captureResultHandler = null;
                    }, SynchronizationType.NonMeasurementRelated);
                }
            }
        }
        
        /// <summary>
        /// This is the fetch callback given to CaptureResultHandler. It refreshes the simulation
        /// state before taking measurementLock.
        /// </summary>
        private ICaptureResult GetDataInternal()
        {
            ICaptureResult root = null;
            measurementStateHandler.CheckSimulationStateAndUpdateMeasurementState();

            using (new LockHandler(measurementLock))
            {
                APIState apiState = measurementStateHandler.CurrentAPIState;
                // Outside a running simulation, or while not Activated, it returns a result with
                // no data that carries only the events that have occurred.
                if (apiState == APIState.Simulationrunning)
                {
                    bool stopMeasurementNecessary = false;
                    if (State == XILAPIInterfaces.Enums.CaptureState.Activated)
                    {
                        try
                        {
                            root = xilCaptureWrapper.FetchRawResult();
                            // A fetched result may trigger an immediate Restart while
                            // measurementLock is still held.
                            RestartIfAutorepeatNotSuported(root);
                        }
                        catch (APIException ex)
                        {
                            // A failed fetch records an Error event and yields a result without
                            // data. Whether to stop is decided from the exception and the state.
                            CaptureEventHandler.AddEvent(EventState.Error);
                            root = new CaptureResult(null, CaptureEventHandler.EventStates.GetOccurredEvents(), false, false);
                            stopMeasurementNecessary = CheckIfStopMeasurementNecessary(ex, apiState);
                        }
                        catch (System.Exception ex)
                        {
                            BaseMessage errorCantFetchFatalMessage = new IDS_API_ERROR_FETCH_RESULT_FATAL(TaskInfo.Name, ex.Message);
                            messageHandler.ShowMessage(errorCantFetchFatalMessage);
                            stopMeasurementNecessary = true;
                        }
                    }
                    else
                    {
                        root = new CaptureResult(null, CaptureEventHandler.EventStates.GetOccurredEvents(), false, false);
                    }
                    
                    // This adds another Error event and tells the event handler the capture is
                    // Configured; the local state field is not changed here. The returned result
                    // is built with both boolean flags set to true.
                    if (stopMeasurementNecessary)
                    {
                        CaptureEventHandler.AddEvent(EventState.Error);
                        CaptureEventHandler.UpdateCaptureState(CaptureState.Configured);
                        root = new CaptureResult(null, CaptureEventHandler.EventStates.GetOccurredEvents(), true, true);
                    }
                }
                else
                {
                    root = new CaptureResult(null, CaptureEventHandler.EventStates.GetOccurredEvents(), false, false);
                }
            }
            return root;
        }

        private SignalInfo GetElementSignalInfoByVariableName(string variableName, long xPosition, long yPosition)
        {
            var signalInfosList = signalInfos.Values.FirstOrDefault(signalInfos => {
                IVariableInfo variableInfo = signalInfos[0].VariableInfo;
                // Element groups are found by VariableInfo.UniqueName, restricted to lists whose
                // first entry's variable is a vector or matrix.
                return variableInfo.UniqueName == variableName && (variableInfo is IVectorVariableInfo || variableInfo is IMatrixVariableInfo);
            });

            if (signalInfosList != null)
            {
                foreach (var signalInfo in signalInfosList)
                {
                    // A y position of -1 means a vector element matched on x alone. Otherwise a
                    // matrix element must match both x and y.
                    if (yPosition == -1)
                    {
                        if (signalInfo is VectorElementSignalInfo)
                        {
                            VectorElementSignalInfo vectorElementSignalInfo = (VectorElementSignalInfo)signalInfo;
                            if (vectorElementSignalInfo.XPosition == xPosition)
                            {
                                return signalInfo;
                            }
                        }
                    }
                    else
                    {
                        if (signalInfo is MatrixElementSignalInfo)
                        {
                            MatrixElementSignalInfo matrixElementSignalInfo = (MatrixElementSignalInfo)signalInfo;
                            if (matrixElementSignalInfo.XPosition == xPosition && matrixElementSignalInfo.YPosition == yPosition)
                            {
                                return signalInfo;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private bool IsVectorOrMatrixVariable(IVariableInfo variableInfo)
        {
            return variableInfo is VectorVariableInfo || variableInfo is MatrixVariableInfo;
        }

        private void RestartIfAutorepeatNotSuported(ICaptureResult result)
        {
            // A restart is forced only when all of these hold: a result exists, the trigger has
            // auto-repeat on, the last event is Deactivate, the task is not the variable observer,
            // the task is not hardware-polled, and the capture finished.
            if (result != null && Trigger != null && Trigger.AutoRepead && EventsContainsDeactivateMessage(result.EventStates) && !IsVariableObserverTask && !TaskInfo.IsHardwarePolling && result.CaptureStateFinished)
            {
                // With ThrowIfNotSupported, the not-supported message is routed through the error
                // handler before restarting, and the restart happens either way.
                if (Trigger.AutoRepeadBehavior == AutoRepeadBehavior.ThrowIfNotSupported)
                {
                    ErrorHandler.HandleMessage("IDS_AUTOREPEAD_NOT_SUPPORTED", () =>
                    {
                        IDS_AUTOREPEAD_NOT_SUPPORTED errorAutoRepeatNotSupportedMessage = new IDS_AUTOREPEAD_NOT_SUPPORTED(TaskInfo.Name);
                        messageHandler.ShowMessage(errorAutoRepeatNotSupportedMessage);
                    });
                }
                Restart();
            }
        }

        private void StartResultCaptureThread()
        {
            using (new LockHandler(captureResultHandlerLock))
            {
                // The handler is reused across plain stops and created only when none exists; its
                // worker is started every time.
                if (captureResultHandler == null)
                {
                    captureResultHandler = new CaptureResultHandler(this, GetDataInternal, messageHandler);
                }
                captureResultHandler.StartWorker();
            }
        }

        private bool StopTriggerOccuredAndAutoRepeadDisabled(ICaptureResult captureResult)
        {
            // This is true only for a finished capture that has at least one event and a
            // configured trigger with auto-repeat turned off.
            return captureResult.EventStates.Count > 0
                && captureResult.CaptureStateFinished
                && Trigger != null && !Trigger.AutoRepead;
        }
        #endregion
    }
}
