using System.Collections.Generic;

#region Using Directives

using System;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum;
using ASAM.XIL.Interfaces.Testbench.MAPort;
using ASAM.XIL.Interfaces.Testbench.MAPort.Enum;
using torneTec.Common.MessageHandler;
using torneTec.Common.XILAPIAccess.Access;
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIAccess.Wrapper.Interfaces;
using torneTec.Common.XILAPIInterfaces;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIAccess.Access.Capture;
using torneTec.Common.XILAPIAccess.Messages;

#endregion


namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    public class MAPortWrapper : IMAPortWrapper, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Frequency information to convert <see cref="TargetTime"/> to <see cref="float"/> for unit s.
        /// </summary>
        private const long Frequency = 1000000;


        /// <summary>
        /// Identifier used to create the model access port.
        /// </summary>
        private const string MaPortIdentifier = "ASAM MAPort 1";

        /// <summary>
        /// Information reference to the <see cref="APIInfo" /> class
        /// </summary>
        private readonly IAPIInfo apiInfo;

        /// <summary>
        /// The error handler for the identification of exceptions.
        /// </summary>
        private readonly ErrorHandler errorHandler = new ErrorHandler();

        /// <summary>
        /// The message handler wrapper.
        /// </summary>
        private readonly MessageHandlerWrapper messageHandlerWrapper;

        /// <summary>
        /// Reference to the model access port of the interfaces
        /// </summary>
        private readonly IMAPort modelAccessPort;

        /// <summary>
        /// Helper function to ensure the execution on correct thread.
        /// </summary>
        private readonly ParallelHelper parallelHelper;

        /// <summary>
        /// The target time helper
        /// </summary>
        private readonly TargetTimeHelper targetTimeHelper;

        /// <summary>
        /// Reference to the interface interface
        /// </summary>
        private readonly ITestbench testbench;

        private bool disposed;

        /// <summary>
        /// Variable info wrapper.
        /// </summary>
        private IVariableInfosWrapper variableInfoWrapper;

        #endregion

        #region Constructor destructor


        /// <summary>
        /// Constructor of the <see cref="MAPortWrapper" /> class
        /// </summary>
        /// <param name="testbench">The testbench.</param>
        /// <param name="apiInfo">The api information.</param>
        /// <param name="messageHandlerWrapper">The message handler wrapper.</param>
        /// <exception cref="APIException">If no implementation was found.</exception>
        private MAPortWrapper(ITestbench testbench, IAPIInfo apiInfo, MessageHandlerWrapper messageHandlerWrapper)
        {
            try
            {
                parallelHelper = new ParallelHelper(apiInfo);
                this.messageHandlerWrapper = messageHandlerWrapper;
                this.testbench = testbench;
                var factory = Testbench.MAPortFactory;
                modelAccessPort = factory.CreateMAPort(MaPortIdentifier);
                this.apiInfo = apiInfo;
                targetTimeHelper = new TargetTimeHelper();
            }
            catch (TestbenchPortException exception)
            {
                // A failed port creation leaves modelAccessPort null. Dispose tolerates that
                // through the null-conditional call, and then the coded exception replaces the
                // port exception. Only TestbenchPortException is mapped here; any other exception
                // propagates unchanged.
                Dispose();
                ThrowApiException(exception, ErrorCode.NO_IMPLEMENTATION_OF_XIL);
            }
        }

        #endregion

        #region Implementation of the IWrapper interfaces

        #region Events

        /// <summary>
        /// The simulation started event
        /// </summary>
        public event SimulationStartedEventHandler SimulationStartedEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the information about the reference to the <see cref="APIInfo" /> class
        /// </summary>
        public IAPIInfo APIInfo => apiInfo;

        /// <summary>
        /// Gets the state of the model access port.
        /// </summary>
        public APIStateInternal State
        {
            get
            {
                // A missing port counts as not connected rather than as an error.
                if (ModelAccessPort == null)
                {
                    return APIStateInternal.NOT_CONNECTED;
                }
                try
                {
                    switch (ModelAccessPort.State)
                    {
                        case MAPortState.Disconnected:
                            return APIStateInternal.NOT_CONNECTED;
                        case MAPortState.Configured:
                            return APIStateInternal.CONFIGURED;
                        case MAPortState.Connected:
                            return APIStateInternal.CONNECTED;
                        // Any state not mapped above is reported as not connected.
                        default:
                            return APIStateInternal.NOT_CONNECTED;
                    }
                }
                catch (System.Exception exception)
                {
                    var exceptionMessage = ExceptionMessage(exception);
                    errorHandler.HandleMessage(exceptionMessage,
                        () =>
                        {
                            BaseMessage baseMessage = new IDS_STATE_EXCEPTION(exceptionMessage);
                            messageHandlerWrapper.ShowMessage(baseMessage, null);
                        },
                        number =>
                        {
                            BaseMessage baseMessage =
                                new IDS_STATE_EXCEPTION_NO_MORE_MESSAGES(exceptionMessage, string.Format("{0}", number));
                            messageHandlerWrapper.ShowMessage(baseMessage, null);
                        }
                    );
                    return APIStateInternal.PROBLEM;
                }
            }
        }

        /// <summary>
        /// Gets the targetTime
        /// </summary>
        public long TargetTime
        {
            get
            {
                // The -1 is never returned, because every failure path in the try block ends in
                // ThrowApiException.
                long retValue = -1;
                try
                {
                    if (ModelAccessPort == null)
                    {
                        // This is thrown inside the try block, so the catch wraps it again with
                        // the same error code and the message is passed through ExceptionMessage.
                        throw new APIException("Model access port is null", ErrorCode.TARGET_TIME_ERROR);
                    }

                    // DAQClock is in seconds; scaling by 1e6 gives microseconds, matching
                    // Frequency. For example 2.5 s becomes 2500000, and dividing by
                    // TargetTimeFrequency gives 2.5 s back. The cast truncates toward zero, so
                    // 1.0000009 s becomes 1000000.
                    retValue = (long)(ModelAccessPort.DAQClock * 1e6);
                }
                catch (System.Exception exception)
                {
                    ThrowApiException(exception, ErrorCode.TARGET_TIME_ERROR);
                }

                return retValue;
            }
        }

        /// <summary>
        /// Gets the frequency for use in measure time 
        /// </summary>
        public long TargetTimeFrequency => Frequency;

        /// <summary>
        /// Gets the variable information helper.
        /// </summary>
        public IVariableInfosWrapper VariableInfosWrapper => variableInfoWrapper;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets a reference to the interface interface
        /// </summary>
        internal IMAPort ModelAccessPort => modelAccessPort;

        /// <summary>
        /// Gets a reference to the interface interface
        /// </summary>
        internal ITestbench Testbench => testbench;

        #endregion

        #region Methods

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="apiInfo">The api information.</param>
        /// <param name="messageHandlerWrapper">The message handler wrapper.</param>
        /// <returns>A new instance of the <see cref="MAPortWrapper"/> class.</returns>
        /// <exception cref="APIException">If no implementation was found.</exception>
        public static MAPortWrapper CreateInstance(IAPIInfo apiInfo, MessageHandlerWrapper messageHandlerWrapper)
        {
            var testbench = CreateTestbench(apiInfo);
            return new MAPortWrapper(testbench, apiInfo, messageHandlerWrapper);
        }

        /// <summary>
        /// Determines whether the specified apiInfo implements the model access port.
        /// </summary>
        /// <param name="apiInfo">The api information.</param>
        /// <returns>
        ///   <c>true</c> if the specified api information implements the model access port; otherwise, <c>false</c>.
        /// </returns>
        public static bool ImplementMAPort(IAPIInfo apiInfo)
        {
            var retValue = false;
            // When port types are not to be checked, MAPort support is assumed without creating a
            // testbench.
            if (!apiInfo.CheckAvailablePortTypes)
            {
                retValue = true;
            }
            else
            {
                ITestbench testbenchTemp = null;
                try
                {
                    // If creation fails, ThrowApiException always throws, so testbenchTemp is
                    // never used while null.
                    testbenchTemp = CreateTestbench(apiInfo);
                }
                catch (System.Exception exception)
                {
                    ThrowApiException(exception, ErrorCode.CREATE_TESTBENCH_FAILED);
                }

                try
                {
                    // A null list of port types counts as no MAPort support.
                    retValue = testbenchTemp.AvailablePortTypes != null &&
                               testbenchTemp.AvailablePortTypes.Any(type => typeof(IMAPort).IsAssignableFrom(type));
                }
                catch (System.Exception exception)
                {
                    ThrowApiException(exception, ErrorCode.CHECK_FAILED);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Exceptions the message.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>Converts the exception into a human readable exception message.</returns>
        internal static string ExceptionMessage(System.Exception exception)
        {
            // For port exceptions the code description always comes first. The vendor description
            // is added only when it exists and differs from the code description. The inner
            // exception message is appended when present, except when it equals the vendor
            // description; in that case the code falls through to the final return.
            var portException = exception as TestbenchPortException;
            if (portException != null)
            {
                if (portException.InnerException != null)
                {
                    if (portException.VendorCodeDescription == null)
                    {
                        return
                            $"\nCode Description: {portException.CodeDescription} \nInner exception: {portException.InnerException.Message}";
                    }

                    if (portException.InnerException.Message != portException.VendorCodeDescription)
                    {
                        return
                            $"\nCode Description: {portException.CodeDescription} \nVendor Code Description: {portException.VendorCodeDescription} \nInner exception: {portException.InnerException.Message}";
                    }
                }

                return portException.VendorCodeDescription == null ||
                       portException.CodeDescription == portException.VendorCodeDescription
                    ? $"\nCode Description: {portException.CodeDescription}"
                    : $"\nCode Description: {portException.CodeDescription} \nVendor Code Description: {portException.VendorCodeDescription}";
            }

            // The inner message is appended only when it adds text beyond the outer message.
            return exception.InnerException != null && exception.Message != exception.InnerException.Message
                ? $"{exception.Message} Inner exception: {exception.InnerException.Message}"
                : $"{exception.Message}";
        }

        #region Implementation of the IWrapper interfaces


        /// <summary>
        /// Configures XIL API for source clients.
        /// </summary>
        /// <param name="apiConfigurationInfo">API configuration information.</param>
        /// <param name="forceConfiguration">If activated, the port configuration exchange the task names.</param>
        public void Configure(IAPIConfigurationInfo apiConfigurationInfo, bool forceConfiguration)
        {
            try
            {
                var configuration = ModelAccessPort.LoadConfiguration(apiConfigurationInfo.FullPath);
                ModelAccessPort.Configure(configuration, forceConfiguration);
                // Configure can return without throwing yet leave the port disconnected, so the
                // state is checked explicitly.
                if (ModelAccessPort.State == MAPortState.Disconnected)
                {
                    throw new APIException(Resource.XILMAPortWrapper_Configure_Configure_failed__State_is_disconnected_,
                        ErrorCode.CANNOT_PARSE_CONFIGURATION);
                }

                // A configuration is accepted only if the port now reports the same model file as
                // the one just loaded. A null or different configuration means it did not take
                // effect.
                if (ModelAccessPort.Configuration == null ||
                    configuration.ModelFile !=
                    ModelAccessPort.Configuration.ModelFile)
                {
                    throw new ArgumentException(Resource.Configure_Not_Successful);
                }

                // The variable info wrapper is recreated after every successful configuration, so
                // VariableInfosWrapper stays null until Configure has succeeded once.
                variableInfoWrapper = new VariableInfoWrapper(this, messageHandlerWrapper, targetTimeHelper,
                    parallelHelper);
            }
            catch (TestbenchPortException exception)
            {
                ThrowApiException(exception, ErrorCode.CANNOT_PARSE_CONFIGURATION);
            }
        }

        /// <returns>Return a calibration wrapper access to for parameter modifications</returns>
        public ICalibrationWrapper CreateCalibration()
        {
            return new CalibrationWrapper(ModelAccessPort, Testbench, apiInfo, targetTimeHelper, parallelHelper);
        }

        /// <summary>
        /// Creates a wrapper for capture.
        /// </summary>
        /// <param name="capture">The capture definition.</param>
        /// <returns>The capture wrapper.</returns>
        public ICaptureWrapper CreateCapture(Capture capture)
        {
            return new CaptureWrapper(this, messageHandlerWrapper, targetTimeHelper, capture, parallelHelper);
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public void Disconnect()
        {
            ModelAccessPort.Disconnect();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts the simulation.
        /// </summary>
        /// <exception cref="APIException">If the model cannot start.</exception>
        public void StartSimulation()
        {
            try
            {
                ModelAccessPort.StartSimulation();
                // The event is raised only after the port has started. An exception from a
                // subscriber is caught below and reported as a failed start.
                RaiseSimulationStartedEventEvent();
            }
            catch (System.Exception exception)
            {
                ThrowApiException(exception, ErrorCode.START_OF_SIMULATION_FAILED);
            }
        }

        /// <summary>
        /// Stops the simulation.
        /// </summary>
        /// <exception cref="APIException">If the model cannot be stopped.</exception>
        public void StopSimulation()
        {
            try
            {
                ModelAccessPort.StopSimulation();
            }
            catch (System.Exception exception)
            {
                ThrowApiException(exception, ErrorCode.STOP_OF_SIMULATION_FAILED);
            }
        }

        #endregion

        #endregion

        #region Events definition

        private void RaiseSimulationStartedEventEvent()
        {
            SimulationStartedEvent?.Invoke();
        }

        #endregion

        #region Wrapper

        /// <summary>
        /// Gets the state.
        /// </summary>
        APIStateInternal IMAPortWrapper.State
        {
            get
            {
                var returnValue = APIStateInternal.NOT_CONNECTED;
                // All explicit interface members run on the thread chosen by parallelHelper and
                // under the target time lock. That serializes them against GetTargetTimeEx, which
                // goes through targetTimeHelper.Execute instead of Lock.
                parallelHelper.Execute(() => targetTimeHelper.Lock(() => returnValue = State),
                    APICall.GET_API_STATE_INTERNAL);
                return returnValue;
            }
        }

        /// <summary>
        /// Gets the target time frequency.
        /// </summary>
        long IMAPortWrapper.TargetTimeFrequency => TargetTimeFrequency;

        /// <summary>
        /// Gets the tasks to return.
        /// </summary>
        List<ITaskInfo> IMAPortWrapper.Tasks
        {
            get
            {
                List<ITaskInfo> returnValue = null;
                parallelHelper.Execute(() => targetTimeHelper.Lock(() => returnValue = Tasks),
                    APICall.GET_TASK_INFOS);
                return returnValue;
            }
        }

        /// <summary>
        /// Gets the variable information wrapper.
        /// </summary>
        IVariableInfosWrapper IMAPortWrapper.VariableInfosWrapper => variableInfoWrapper;

        /// <summary>
        /// Configures XIL API for source clients.
        /// </summary>
        /// <param name="apiConfigurationInfo">API configuration information.</param>
        /// <param name="forceConfiguration">If activated, the port configuration exchange the task names.</param>
        void IMAPortWrapper.Configure(IAPIConfigurationInfo apiConfigurationInfo, bool forceConfiguration)
        {
            parallelHelper.Execute(() =>
                    targetTimeHelper.Lock(() => Configure(apiConfigurationInfo, forceConfiguration)),
                APICall.CONFIGURE);
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void IMAPortWrapper.Disconnect()
        {
            parallelHelper.Execute(() => targetTimeHelper.Lock(Disconnect),
                APICall.DISCONNECT);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        void IMAPortWrapper.Dispose()
        {
            parallelHelper.Execute(() => targetTimeHelper.Lock(Dispose),
                APICall.DISPOSE);
        }

        /// <summary>
        /// Gets the target time together with the performance counter values taken
        /// directly before and after reading it.
        /// </summary>
        /// <param name="targetTime">Reference to return model time.</param>
        /// <param name="preTime">The pre time.</param>
        /// <param name="postTime">The post time.</param>
        /// <exception cref="APIException">
        /// If the model cannot return the model time.
        /// </exception>
        void IMAPortWrapper.GetTargetTimeEx(out long targetTime, out long preTime, out long postTime)
        {
            // The -1 values remain only if parallelHelper.Execute returns without having run the
            // action.
            long targetTimeTemp = -1;
            long preTimeTemp = -1;
            long postTimeTemp = -1;
            if (parallelHelper == null)
            {
                throw new APIException("Parallel helper is null", ErrorCode.TARGET_TIME_ERROR);
            }

            if (targetTimeHelper == null)
            {
                throw new APIException("Target time helper is null", ErrorCode.TARGET_TIME_ERROR);
            }

            // Both performance counter readings sit around the TargetTime read inside the same
            // helper call, so preTime and postTime bound when the target time was taken. A caller
            // can relate target time to host time, with the uncertainty being postTime minus
            // preTime.
            parallelHelper.Execute(() =>
                    targetTimeHelper.Execute(() =>
                    {
                        NativeMethods.QueryPerformanceCounter(out preTimeTemp);
                        targetTimeTemp = TargetTime;
                        NativeMethods.QueryPerformanceCounter(out postTimeTemp);
                    }
                    ),
                APICall.GET_TARGET_TIME_EX
            );

            targetTime = targetTimeTemp;
            preTime = preTimeTemp;
            postTime = postTimeTemp;
        }

        /// <summary>
        /// Starts the simulation.
        /// </summary>
        void IMAPortWrapper.StartSimulation()
        {
            parallelHelper.Execute(() => targetTimeHelper.Lock(StartSimulation),
                APICall.START_SIMULATION);
        }

        /// <summary>
        /// Stops the simulation.
        /// </summary>
        void IMAPortWrapper.StopSimulation()
        {
            parallelHelper.Execute(() => targetTimeHelper.Lock(StopSimulation),
                APICall.STOP_SIMULATION);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Throws the response application programming interface exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="errorCode">The error code.</param>
        /// <exception cref="APIException">Generic exception with error code.</exception>
        public static void ThrowApiException(System.Exception exception, ErrorCode errorCode)
        {
            // This always throws; callers rely on that to skip their fallback returns.
            throw new APIException(ExceptionMessage(exception), errorCode);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> if the managed resource should be disposed; otherwise, <c>false</c>.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls harmless. The port is released only
            // on the managed path, and the testbench is never disposed here.
            if (!disposed)
            {
                if (disposing)
                {
                    ModelAccessPort?.Dispose();
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Creates the testbench.
        /// </summary>
        /// <param name="apiInfo">The api information.</param>
        /// <returns>The testbench.</returns>
        private static ITestbench CreateTestbench(IAPIInfo apiInfo)
        {
            ITestbench testbench;
            if (string.IsNullOrEmpty(apiInfo.TestbenchManifestFolder))
            {
                var testbenchFactory = new ASAM.XIL.Implementation.TestbenchFactory.Testbench.TestbenchFactory();
                testbench = testbenchFactory.CreateVendorSpecificTestbench(apiInfo.MAPortIdentifier.VendorName,
                    apiInfo.MAPortIdentifier.ProductName, apiInfo.MAPortIdentifier.ProductVersion);
            }
            else
            {
                var currentDirectory = System.IO.Directory.GetCurrentDirectory();
                // The testbench factory resolves its manifest files against the current working
                // directory, so the folder is switched in before the factory is built and the
                // previous directory restored afterwards. The working directory is process-wide,
                // so other threads see the switched folder in between, and if construction throws,
                // the old directory is not restored.
                System.IO.Directory.SetCurrentDirectory(apiInfo.TestbenchManifestFolder);
                var testbenchFactory =
                    new ASAM.XIL.Implementation.TestbenchFactory.Testbench.TestbenchFactory(apiInfo
                        .TestbenchManifestFolder);
                testbench = testbenchFactory.CreateVendorSpecificTestbench(apiInfo.MAPortIdentifier.VendorName,
                    apiInfo.MAPortIdentifier.ProductName, apiInfo.MAPortIdentifier.ProductVersion);
                System.IO.Directory.SetCurrentDirectory(currentDirectory);
            }

            return testbench;
        }

        #endregion

        #region Tasks

        /// <summary>
        /// Gets the available simulator tasks in the configured model.
        /// </summary>
        public List<ITaskInfo> Tasks
        {
            get
            {
                // Tasks are numbered by their position in the port's list. Only periodic tasks
                // carry a period.
                var taskInfos = new List<ITaskInfo>();

                try
                {
                    var modelInfoTasks = ModelAccessPort.TaskInfos;
                    if (modelInfoTasks != null)
                    {
                        for (var index = 0; index < modelInfoTasks.Count; index++)
                        {
                            taskInfos.Add(modelInfoTasks[index].Type == TaskType.Periodic
                                ? new TaskInfo(index, modelInfoTasks[index].Name, modelInfoTasks[index].Period,
                                    false)
                                : new TaskInfo(index, modelInfoTasks[index].Name, false));
                        }
                    }

                    // An empty result is reported to the user but still returned, not thrown.
                    if (taskInfos.Count == 0)
                    {
                        var message = new IDS_NO_TASK_INFOS();
                        messageHandlerWrapper.ShowMessage(message, null);
                    }
                }
                catch (System.Exception exception)
                {
                    var message = new IDS_EXCEPTION_ON_TASK_INFOS(exception.Message);
                    messageHandlerWrapper.ShowMessage(message, null);

                    // The fallback reads TaskNames on the same port whose TaskInfos just failed.
                    // An exception here is not caught and leaves this getter.
                    for (var index = 0; index < ModelAccessPort.TaskNames.Count; index++)
                    {
                        taskInfos.Add(new TaskInfo(index, ModelAccessPort.TaskNames[index], false));
                    }
                }

                return taskInfos;
            }
        }

        #endregion
    }
}
