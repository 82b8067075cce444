/*
 * Wraps one XIL capture for a measurement task: it configures it, starts and stops it, and fetches
 * results from it. Results come either from the testbench capture or from hardware polling that
 * reads each variable directly. The interface methods run the public methods through the parallel
 * helper and the target-time lock. The public methods hold captureLock around every use of the
 * shared capture object. The expected order is InitialCapturing, then StartCapture, then repeated
 * FetchRawResult, then StopCapture. Start also registers a clock-failure detector, which Stop
 * always unregisters.
 */
using ASAM.XIL.Interfaces.Testbench.Common.Capturing;
using ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Error;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.WatcherHandling;
using torneTec.Common.MessageHandler;
using torneTec.Common.XILAPIAccess.Access.Capture;
using torneTec.Common.XILAPIAccess.Exception;
using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CaptureState = ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum.CaptureState;
using DurationUnit = ASAM.XIL.Interfaces.Testbench.Common.Capturing.Enum.DurationUnit;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
	internal class CaptureWrapper : ICaptureWrapper
	{
		/// <summary>
		/// Built in the constructor from the task, metadata support, target frequency and the name
		/// converter; FetchCaptureResult feeds every fetched block through it.
		/// </summary>
		private readonly CaptureResultProcessor captureResultProcessor;
		private readonly MessageHandlerWrapper messageHandlerWrapper;
		private readonly MAPortWrapper modelAccessPortWrapper;
		private readonly ParallelHelper parallelHelper;
		private readonly TargetTimeHelper targetTimeHelper;
		/// <summary>
		/// The measurement task that supplies the signals, trigger settings, duration unit and
		/// event handler for every step here.
		/// </summary>
		private readonly Capture task;
		private readonly VariableNameConverter variableNameConverter;
		/// <summary>
		/// Null until the first non-polling InitialCapturing and again after DisposeCapture; a
		/// later InitialCapturing creates a new one.
		/// </summary>
		private ICapture capture;
		/// <summary>
		/// Guards every read and write of capture, so configuring, starting, fetching and stopping
		/// never overlap on the same object.
		/// </summary>
		private readonly CriticalSection captureLock = new CriticalSection ();
		/// <summary>
		/// Replaced on each StartCapture and set to null by ReleaseClockFailerDetector; passed into
		/// result processing on every fetch.
		/// </summary>
		private ClockFailerDetector clockFailerDetector;
		
		public CaptureWrapper (MAPortWrapper modelAccessPortWrapper, MessageHandlerWrapper messageHandlerWrapper, TargetTimeHelper targetTimeHelper, Capture task, ParallelHelper parallelHelper)
		{
			this.modelAccessPortWrapper = modelAccessPortWrapper;
			this.messageHandlerWrapper = messageHandlerWrapper;
			this.parallelHelper = parallelHelper;
			this.targetTimeHelper = targetTimeHelper;
			this.task = task;
			// Must run before the processor is built on the next line, because the processor is
			// given this converter.
			variableNameConverter = CreateValueNameConverter ();
			captureResultProcessor = new CaptureResultProcessor (task, this.modelAccessPortWrapper.APIInfo.SupportMetaData, this.modelAccessPortWrapper.TargetTimeFrequency, variableNameConverter);
		}

		private bool AllowConfigurationNoAutorepeat {
			get {
				// True only when a trigger exists, auto-repeat is on and its behaviour is Trial.
				bool autoRepeatTrial = task.Trigger != null && task.Trigger.AutoRepead && task.Trigger.AutoRepeadBehavior == AutoRepeadBehavior.Trial;
				// Because && binds tighter than ||, this is true with no trigger at all, or with a
				// trigger whose start and stop triggers are both null.
				bool noStartOrStopTrigger = task.Trigger == null || task.Trigger.StartTrigger == null && task.Trigger.StopTrigger == null;
				return autoRepeatTrial || noStartOrStopTrigger;
			}
		}

		ICaptureResult ICaptureWrapper.FetchRawResult ()
		{
			ICaptureResult result = null;
			// The result is captured into a local from inside the lambda, because Execute and Lock
			// return nothing.
			parallelHelper.Execute (() => targetTimeHelper.Lock (() => result = FetchRawResult ()), APICall.Fetch);
			return result;
		}

		void ICaptureWrapper.InitialCapturing ()
		{
			parallelHelper.Execute (() => targetTimeHelper.Lock (InitialCapturing), APICall.InitialCapturing);
		}

		void ICaptureWrapper.StartCapture ()
		{
			parallelHelper.Execute (() => targetTimeHelper.Lock (StartCapture), APICall.StartCapture);
		}

		void ICaptureWrapper.StopCapture (CaptureStopOption captureStopOption)
		{
			parallelHelper.Execute (() => targetTimeHelper.Lock (() => StopCapture (captureStopOption)), APICall.StopCapture);
		}

		public ICaptureResult FetchRawResult ()
		{
			ICaptureResult captureResult = null;
			try {
				// Hardware-polling tasks never create a capture (see InitialCapturing), so they
				// read variables directly instead of calling Fetch.
				captureResult = task.TaskInfo.IsHardwarePolling ? FetchResultByPolling () : FetchCaptureResult ();
			} catch (TestbenchPortException e) {
				// Only the codes listed in IsFatalError put the task into the Error capture state
				// and map to the fetch-failed code; every other port error maps to the softer
				// fetch-error code.
				if (IsFatalError (e.Code)) {
					task.CaptureEventHandler.UpdateCaptureState (torneTec.Common.XILAPIAccess.Access.Capture.CaptureState.Error);
					MAPortWrapper.ThrowApiException (e, ErrorCode.XIL_API_CAPTURE_FETCH_FAILED);
				} else {
					MAPortWrapper.ThrowApiException (e, ErrorCode.XIL_API_CAPTURE_FETCH_ERROR);
				}
			}
			return captureResult;
		}

		public void InitialCapturing ()
		{
			try {
				// Polling tasks need no capture object, so nothing is configured for them.
				if (task.TaskInfo.IsHardwarePolling) return;
				using (new LockHandler (captureLock)) {
					// Reusing an existing capture lets a repeated call reconfigure the same object
					// rather than create a second one.
					if (capture == null) {
						capture = modelAccessPortWrapper.ModelAccessPort.CreateCapture (task.TaskInfo.Name);
					}
					InitDurationUnit ();
					InitRetriggering ();
					DisableSaveMeasurementDataForDSPACEXILAPI ();
					Initialvariables ();
					InitialDownsamplingFactor ();
					InitialTriggerCondition ();
				}
			} catch (TestbenchPortException e) {
				MAPortWrapper.ThrowApiException (e, ErrorCode.XIL_API_CAPTURE_INIT_FAILED);
			}
		}

		public void ResetCapture ()
		{
			// Assumes the capture exists; clears its configuration and the processor's accumulated
			// state together.
			capture.ClearConfiguration ();
			captureResultProcessor.Reset ();
		}

		public void StartCapture ()
		{
			try {
				using (new LockHandler (captureLock)) {
					// A fresh detector is subscribed to the simulation-started event on every
					// start; the catch below unsubscribes it if starting fails.
					InitClockFailerDetector ();
					// A capture that is running or finished is stopped first so that it returns to
					// the configured state.
					if (capture.State != CaptureState.eCONFIGURED) {
						capture.Stop ();
					}
					// Checked again after the stop: if the capture did not reach the configured
					// state, Start is skipped and no error is raised.
					if (capture.State == CaptureState.eCONFIGURED) {
						var testbench = modelAccessPortWrapper.Testbench;
						var captureWriteFactory = testbench.CapturingFactory;
						var captureWriter = captureWriteFactory.CreateCaptureResultMemoryWriter ();
						capture.Start (captureWriter);
					}
				}
			} catch (TestbenchPortException e) {
				ReleaseClockFailerDetector ();
				MAPortWrapper.ThrowApiException (e, ErrorCode.XIL_API_CAPTURE_START_FAILED);
			}
		}

		public void StopCapture (CaptureStopOption captureStopOption)
		{
			try {
				switch (captureStopOption) {
					case CaptureStopOption.Wait:
						StopCapture ();
						break;
					case CaptureStopOption.Stop:
					case CaptureStopOption.Dispose:
						// Stop and Dispose both end in disposal; Stop also stops the capture and
						// clears its configuration first, as DisposeCapture shows.
						DisposeCapture (captureStopOption);
						break;
				}
			} catch (TestbenchPortException e) {
				MAPortWrapper.ThrowApiException (e, ErrorCode.XIL_API_CAPTURE_STOP_FAILED);
			} finally {
				// Runs for every option, and also on failure, so the detector's event subscription
				// never outlives the capture session.
				ReleaseClockFailerDetector ();
			}
		}
		
		private IDictionary<string, string> ConvertVariableMappings (IDictionary<string, string> mapping)
		{
			IDictionary<string, string> convertedMapping = new Dictionary<string, string> ();

			// With sub-element support, each mapped variable name is converted to the port format
			// and its key is kept; without it, the caller's dictionary is returned as the same
			// instance, not a copy.
			if (modelAccessPortWrapper.APIInfo.SupportSubElementMeasurement) {
				foreach (KeyValuePair<string, string> entry in mapping) {
					string convertValue = variableNameConverter.ConvertToMAPortFormat (entry.Value);
					convertedMapping.Add (entry.Key, convertValue);
				}
			} else {
				convertedMapping = mapping;
			}

			return convertedMapping;
		}

		private VariableNameConverter CreateValueNameConverter ()
		{
			VariableNameConverter converter = null;
			parallelHelper.Execute (() => {
				// The port's variable-name list is read under the same parallel helper and
				// target-time lock as the other port calls.
				targetTimeHelper.Lock (() => converter = new VariableNameConverter (modelAccessPortWrapper.ModelAccessPort.VariableNames, modelAccessPortWrapper.APIInfo));
			}, APICall.VariableNames);
			return converter;
		}

		private void DisableSaveMeasurementDataForDSPACEXILAPI ()
		{
			try {
				// The property is set only when the port reports the vendor and product named
				// here; ports from other vendors skip this step.
				if (modelAccessPortWrapper.APIInfo.MAPortIdentifier.VendorName == "torneTec GmbH" &&
					modelAccessPortWrapper.APIInfo.MAPortIdentifier.ProductName == "XIL API") {
					var type = capture.GetType ();
					// DeclaredOnly limits the search to public instance members declared on the
					// capture's own runtime type, so an inherited property is not found and leads
					// to the exception below.
					var members = type.GetMember ("DisableGetCaptureResult", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
					if (members.Length > 0) {
						type.InvokeMember ("DisableGetCaptureResult", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, null,
							capture, new object[] { true });
					} else {
						throw new NotSupportedException (Resource.Member_DisableGetCaptureResult_not_found);
					}
				}
			} catch (System.Exception e) {
				var message = new IDS_COULD_NOT_DISABLE_CLEAR_CAPTURE_RESULT (e.Message);
				messageHandlerWrapper.ShowMessage (message);
			}
		}

		private void DisposeCapture (CaptureStopOption captureStopOption)
		{
			// Returns at once when there is no capture, so calling it twice or before
			// initialization does nothing.
			if (capture == null) return;
			using (new LockHandler (captureLock)) {
				try {
					// For Stop, the stop runs, then the inner finally resets the configuration,
					// and the outer finally still disposes the capture despite the return.
					if (captureStopOption == CaptureStopOption.Stop) {
						try {
							StopCapture ();
							return;
						} finally {
							ResetCapture ();
						}
					}
				} finally {
					DisposeCapture ();
				}
			}
		}

		private ICaptureResult FetchCaptureResult ()
		{
			ICaptureResult tbCaptureResult = null;
			var performanceMonitor = PerformanceMonitor.GetInstance (task.Name);
			using (performanceMonitor.GetElement (PerformanceMonitor.MonitorElementType.Wrapper)) {
				ASAM.XIL.Interfaces.Testbench.Common.CaptureResult.ICaptureResult result = null;
				CaptureState currentCaptureState;
				using (new LockHandler (captureLock)) {
					// The state is read once under the lock, and the same value decides whether to
					// fetch and is also passed to the processor.
					currentCaptureState = capture.State;
					// A capture that is only configured has no data, so result stays null and the
					// processor receives null with the eCONFIGURED state.
					if (currentCaptureState != CaptureState.eCONFIGURED) {
						using (performanceMonitor.GetElement (PerformanceMonitor.MonitorElementType.XIL)) {
							// The flag passed to Fetch is true only when the capture has finished.
							result = capture.Fetch (currentCaptureState == CaptureState.eFINISHED); 
						}
					}
				}
				tbCaptureResult = captureResultProcessor.Process (result, currentCaptureState, clockFailerDetector);
			}
			performanceMonitor.WriteStep ();
			return tbCaptureResult;
		}

		private ICaptureResult FetchResultByPolling ()
		{
			// The buffer is sized for the whole sample, and its first 8 bytes are later
			// overwritten with the timestamp.
			int captureResultSize = (int)task.GetSize ();
			var buffer = new byte[captureResultSize];
			var messages = new List<string> ();

			var performanceMonitor = PerformanceMonitor.GetInstance (task.Name);
			using (performanceMonitor.GetElement (PerformanceMonitor.MonitorElementType.Wrapper)) {
				long before;
				if (!NativeMethods.QueryPerformanceCounter (out before))
					before = 0;
				// Add cache read result by variablename
				Dictionary<string, byte[]> cacheForVariableNameResult = new Dictionary<string, byte[]> ();
				foreach (var signals in task.SignalInfos) {
					// Empty groups are skipped because each group's variable is taken from its
					// first signal.
					if (signals.Count <= 0)
						continue;
					try {
						var firstSignalInfo = signals [0];
						string variableName = firstSignalInfo.VariableInfo.UniqueName;
						byte[] readedResult = null;
						if (cacheForVariableNameResult.ContainsKey (variableName)) {
							readedResult = cacheForVariableNameResult [variableName];
						}
						else {
							IBaseValue value = modelAccessPortWrapper.ModelAccessPort.Read (variableName);
							if(value != null) {
								readedResult = ValueConverter.ConverteToByteArray (value);
								cacheForVariableNameResult.Add (variableName, readedResult);
							}
						}
						
						if (readedResult != null) {
							// Every signal in the group copies its part of the same read bytes
							// into the shared buffer.
							foreach (var signal in signals) {
								var copyHelper = new ByteCopyHelper (buffer);
								copyHelper.CopyToResult (readedResult, signal);
							}
						} else {
							// For any task other than the one named here, a null value is an
							// error. The APIException thrown here is caught below and rethrown for
							// the same task.
							if (task.Name != "VariableObserver") {
								throw new APIException (string.Format (Resource.XilCalibrationWrapper_Read_Value_Is_Null, firstSignalInfo.VariableInfo.UniqueName),
									ErrorCode.XIL_API_READ_VARIABLE_FAILED);
							}
							// For the observer task, the message is reported unless the port is
							// set to ignore null values. Either way, the group's signal names are
							// recorded in messages and polling continues.
							if (!modelAccessPortWrapper.APIInfo.ObserverIgnoreNullValue) {
								task.ErrorHandler.HandleMessage ("IDS_READ_FAIL_VALUE_IS_NULL_" + firstSignalInfo.VariableInfo.UniqueName,
									() => {
										BaseMessage message = new IDS_READ_FAIL_VALUE_IS_NULL (firstSignalInfo.VariableInfo.UniqueName);
										messageHandlerWrapper.ShowMessage (message);
									}, (number) => { });
							}
							messages.AddRange (signals.Select (signal => signal.Name));
						}
					}
					catch (System.Exception e) {
						// Only the observer task tolerates read failures; every other task fails
						// the whole poll on the first failing variable.
						if (task.Name != "VariableObserver") {
							throw e;
						}

						string variableName = signals [0].VariableInfo.UniqueName;
						string exMessage = e.Message;
						// The key includes the variable name and the exception text, so each
						// distinct failure gets its own message key.
						task.ErrorHandler.HandleMessage ("IDS_READ_FAIL_VALUE_EXCEPTION_" + variableName + 
							" " + exMessage,
							() => {
							BaseMessage message = new IDS_READ_FAIL_VALUE_EXCEPTION (variableName, exMessage);
							messageHandlerWrapper.ShowMessage (message);
						}, (number) => { });
						messages.AddRange (signals.Select (signal => signal.Name));
					}
				}

				long after;
				if (!NativeMethods.QueryPerformanceCounter (out after))
					after = 0;

				// The timestamp is the midpoint of the two counter readings. For example, before
				// 1000 and after 1400 give 1200. If a counter query fails, that reading counts as
				// 0.
				var cpuTick = unchecked(before + (after - before) / 2);
				byte[] cpuTickBytes = BitConverter.GetBytes (cpuTick);
				// The 8-byte tick value fills the start of the buffer.
				Buffer.BlockCopy (cpuTickBytes, 0, buffer, 0, 8);
			}
			performanceMonitor.UpdateSampleCount (1);
			performanceMonitor.WriteStep ();
			// A polled result holds exactly one sample, matching the sample count of 1 reported
			// above.
			return new CaptureResult (buffer, task.CaptureEventHandler.EventStates.GetOccurredEvents (), false, messages);
		}
		
		private void InitClockFailerDetector ()
		{
			// Detection is enabled only when both synchronization and the detector setting are on;
			// the detector is created either way.
			bool enabled = modelAccessPortWrapper.APIInfo.Settings.EnableSynchronization && modelAccessPortWrapper.APIInfo.EnableClockFailerDetector;
			clockFailerDetector = new ClockFailerDetector (() => modelAccessPortWrapper.ModelAccessPort.DAQClock, enabled);
			modelAccessPortWrapper.SimulationStartedEvent += clockFailerDetector.SimulationStartedStarted;
		}

		private void InitDurationTriggerTrigger ()
		{
			try {
				// A duration watcher is built from the trigger's Duration and set as the stop
				// condition with the trigger's delay.
				var triggerInfo = this.task.Trigger.StopTrigger as IDurationTriggerInfo;
				var durationWatcher = modelAccessPortWrapper.Testbench.WatcherFactory.CreateDurationWatcher (triggerInfo.Duration);
				capture.SetStopTriggerCondition (durationWatcher, triggerInfo.Delay);
			} catch (TestbenchPortException e) {
				throw new APIException (string.Format (Resource.XilMeasurementWrapper_InitialTriggerCondition_Duration, MAPortWrapper.ExceptionMessage (e)), ErrorCode.XIL_API_CAPTURE_START_FAILED);
			}
		}

		private void InitDurationUnit ()
		{
			// Second maps to seconds; any other task unit maps to cycle number.
			capture.DurationUnit = task.DurationUnit == Common.XILAPIInterfaces.Enums.DurationUnit.Second ? DurationUnit.eSECONDS : DurationUnit.eCYCLE_NUMBER;
		}

		private void InitialDownsamplingFactor ()
		{
			// Factors of 1 or less leave the capture's downsampling as it is. If the port rejects
			// the value, a message is shown and initialization continues.
			if (task.DownsamplingFactor > 1) {
				try {
					capture.Downsampling = task.DownsamplingFactor;
				} catch (TestbenchPortException e) {
					var message = new IDS_DOWNSAMPLING_NOT_SUPPORTED (MAPortWrapper.ExceptionMessage (e));
					messageHandlerWrapper.ShowMessage (message);
				}
			}
		}

		private void InitialTriggerCondition ()
		{
			// Only condition start triggers are applied. Stop triggers can be condition, duration
			// or sample-count; any other kind is ignored.
			if (task.Trigger == null) {
				return;
			}
			if (task.Trigger.StartTrigger is IConditionTriggerInfo) {
				InitStartTrigger ();
			}
			if (task.Trigger.StopTrigger is IConditionTriggerInfo) {
				InitStopTrigger ();
			} else if (task.Trigger.StopTrigger is IDurationTriggerInfo) {
				InitDurationTriggerTrigger ();
			}else if (task.Trigger.StopTrigger is ISampleCountTriggerInfo) {
				InitSampleCountTriggerTrigger ();
			}
		}

		private void Initialvariables ()
		{
			var displayNames = task.SignalVariableNames;
			// A task without signals cannot be captured, so initialization fails with an error
			// that names the task.
			if (displayNames.Count () == 0) {
				throw new APIException (string.Format (Resource.XilMeasurementWrapper_Initialvariables_No_Variables, task.TaskInfo.Name),
					ErrorCode.XIL_API_CAPTURE_INIT_FAILED);
			}

			// Display names are converted to the port's naming format before they are assigned.
			capture.Variables = displayNames.Select (item => variableNameConverter.ConvertToMAPortFormat(item)).ToList ();
		}

		private void InitRetriggering ()
		{
			if (this.task.Trigger == null) {
				return;
			}
			var autoRepead = this.task.Trigger.AutoRepead;
			// Trial auto-repeat, and triggers with neither start nor stop, are configured as
			// non-repeating.
			if (AllowConfigurationNoAutorepeat) {
				autoRepead = false;
			}
			try {
				// Retriggering is written only when the port's own behaviour is not Trial: -1 when
				// auto-repeat is on, 0 otherwise.
				if (modelAccessPortWrapper.APIInfo.AutoRepeadBehavior != AutoRepeadBehavior.Trial)
					capture.Retriggering = autoRepead ? -1 : 0;
			} catch (TestbenchPortException e) {
				// A rejected setting is an error only when auto-repeat was requested; rejecting 0
				// is ignored.
				if (autoRepead) {
					throw new APIException (string.Format (Resource.XilMeasurementWrapper_InitialCapturing_Enable_auto_repead_failed, task.TaskInfo.Name) + MAPortWrapper.ExceptionMessage (e),
						ErrorCode.XIL_API_CAPTURE_INIT_FAILED);
				}
			}
		}

		private void InitSampleCountTriggerTrigger ()
		{
			try {
				var triggerInfo = this.task.Trigger.StopTrigger as ISampleCountTriggerInfo;
				// The watcher is created by the duration factory method, with the sample count as
				// its argument, and set as the stop condition.
				var durationWatcher = modelAccessPortWrapper.Testbench.WatcherFactory.CreateDurationWatcher (triggerInfo.SampleCount);
				capture.SetStopTriggerCondition (durationWatcher, triggerInfo.Delay);
			} catch (TestbenchPortException e) {
				throw new APIException (string.Format (Resource.XilMeasurementWrapper_InitialTriggerCondition_Duration, MAPortWrapper.ExceptionMessage (e)), ErrorCode.XIL_API_CAPTURE_START_FAILED);
			}
		}

		private void InitStartTrigger ()
		{
			try {
				var triggerInfo = this.task.Trigger.StartTrigger as IConditionTriggerInfo;
				SetStartTriggerCondition (triggerInfo);
			} catch (TestbenchPortException e) {
				throw new APIException (string.Format (Resource.XilMeasurementWrapper_InitialTriggerCondition_Start_Condition_Watcher, MAPortWrapper.ExceptionMessage (e)),
					ErrorCode.XIL_API_CAPTURE_START_FAILED);
			}
		}

		private void InitStopTrigger ()
		{
			try {
				var triggerInfo = this.task.Trigger.StopTrigger as IConditionTriggerInfo;
				SetStopTriggerCondition (triggerInfo);
			} catch (TestbenchPortException e) {
				throw new APIException (string.Format (Resource.XilMeasurementWrapper_InitialTriggerCondition_Stop_Condition_Watcher, MAPortWrapper.ExceptionMessage (e)),
					ErrorCode.XIL_API_CAPTURE_START_FAILED);
			}
		}

		private void ReleaseClockFailerDetector ()
		{
			if (clockFailerDetector != null) {
				// Unsubscribes the exact handler added in InitClockFailerDetector; the null check
				// makes repeated calls harmless.
				modelAccessPortWrapper.SimulationStartedEvent -= clockFailerDetector.SimulationStartedStarted;
				clockFailerDetector = null;
			}
		}

		private void StopCapture ()
		{
			using (new LockHandler (captureLock)) {
				// Skips stopping when there is no capture or it is only configured, so a capture
				// that is not running is not stopped.
				if (capture != null && capture.State != CaptureState.eCONFIGURED) {
					capture.Stop ();
				}
			}
		}

		public void DisposeCapture ()
		{
			// Expects a non-null capture; nulling the field makes the next InitialCapturing create
			// a new one.
			capture.Dispose ();
			capture = null;
		}
		
		private bool IsFatalError (ulong errorCode)
		{
			// The three codes listed are the only ones treated as fatal by FetchRawResult.
			return errorCode == 1014 || errorCode == 1039 || errorCode == 1041;
		}
		
		private void SetStartTriggerCondition (IConditionTriggerInfo conditionTriggerInfo)
		{
			var conditionWatcher = modelAccessPortWrapper.Testbench.WatcherFactory.CreateConditionWatcher (conditionTriggerInfo.Condition, ConvertVariableMappings (conditionTriggerInfo.VariableMappings));
			// When the timeout is disabled, the watcher gets -1 instead of the configured value.
			conditionWatcher.TimeOut = conditionTriggerInfo.TimeoutEnabled ? conditionTriggerInfo.Timeout : -1;
			capture.SetStartTriggerCondition (conditionWatcher, conditionTriggerInfo.Delay);
		}

		private void SetStopTriggerCondition (IConditionTriggerInfo conditionTriggerInfo)
		{
			var conditionWatcher = modelAccessPortWrapper.Testbench.WatcherFactory.CreateConditionWatcher (conditionTriggerInfo.Condition, ConvertVariableMappings (conditionTriggerInfo.VariableMappings));
			// Same as the start condition: the mapped variables are converted, and the timeout is
			// -1 when disabled.
			conditionWatcher.TimeOut = conditionTriggerInfo.TimeoutEnabled ? conditionTriggerInfo.Timeout : -1;
			capture.SetStopTriggerCondition (conditionWatcher, conditionTriggerInfo.Delay);
		}
	}
}
