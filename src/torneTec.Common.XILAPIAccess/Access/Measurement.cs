using System;
using System.Collections.Generic;
using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access;

namespace torneTec.Common.XILAPIAccess.Access
{
  using Capture;
  using torneTec.Common.XILAPIInterfaces.Enums.Exception;
  using torneTec.Common.XILAPIInterfaces.Interfaces.Model.MessageIDs;
  using Exception;
  using Messages;
  using Model;
  using Wrapper;
  using Wrapper.Interfaces;
  using Wrapper.XIL;
  using Resource = torneTec.Common.XILAPIAccess.Resource;
  using CaptureState = torneTec.Common.XILAPIInterfaces.Enums.CaptureState;

  /// <summary>
  /// Class providing measurement data capture functionality.
  /// </summary>
  public class Measurement : IMeasurement
  {
    #region Fields

    /// <summary>
    /// Size of time stamp value.
    /// </summary>
    public const int TimeStampSize = 8;

    /// <summary>
    /// The API information.
    /// </summary>
    private readonly IAPIInfo apiInfo;

    /// <summary>
    /// The behavior model access wrapper.
    /// </summary>
    private readonly IMAPortWrapper maPortWrapper;

    /// <summary>
    /// The message handler.
    /// </summary>
    private readonly MessageHandlerWrapper messageHandler;

    /// <summary>
    /// The task infos.
    /// </summary>
    private readonly List<ITaskInfo> taskInfos;

    /// <summary>
    /// The xilapi access.
    /// </summary>
    private readonly IXILAPIAccess xilapiAccess;

    /// <summary>
    /// This handler shares the capture collection with this class and gets its state updates after
    /// start and stop.
    /// </summary>
    private readonly Capture.MeasurementStateHandler measurementStateHandler;

    /// <summary>
    /// The synchronized strings.
    /// </summary>
    private readonly SynchronizedCaptureCollection synchronizedCaptures = new SynchronizedCaptureCollection();

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="XILAPIAccess.Access.Measurement"/> class.
    /// </summary>
    /// <param name="taskInfos">The task infos.</param>
    /// <param name="xilapiAccess">The xilapi access.</param>
    /// <param name="maPortWrapper">The ma port wrapper.</param>
    /// <param name="messageHandler">The message handler.</param>
    /// <param name="apiInfo">The API information.</param>
    public Measurement(List<ITaskInfo> taskInfos, IXILAPIAccess xilapiAccess, IMAPortWrapper maPortWrapper, MessageHandlerWrapper messageHandler, IAPIInfo apiInfo)
    {
      this.taskInfos = taskInfos;
      this.messageHandler = messageHandler;
      this.apiInfo = apiInfo;
      this.xilapiAccess = xilapiAccess;

      this.maPortWrapper = maPortWrapper;
      this.measurementStateHandler = new MeasurementStateHandler(this.xilapiAccess, this.synchronizedCaptures, this.messageHandler);
    }

    #endregion

    #region Methods

    #region Public Members

    /// <summary>
    /// Creates polling task information.
    /// </summary>
    /// <param name="captureName">Name of the polling task.</param>
    public void CreateHardwarePollingTaskInfo(string captureName)
    {
      // An existing task with this name is reused; otherwise a hardware polling task with ID -1 is
      // added to the shared task list.
      var taskInfo = this.taskInfos.Find(taskInfoArg => taskInfoArg.Name == captureName);

      if (taskInfo == null)
      {
        taskInfo = new TaskInfo(-1, captureName, true);
        this.taskInfos.Add(taskInfo);
      }

      // Replace means that calling it again with the same name swaps in a fresh capture instead of
      // adding a second one.
      this.synchronizedCaptures.Replace(new Capture.Capture(captureName, taskInfo, this.apiInfo,
        this.messageHandler, this.maPortWrapper, this.measurementStateHandler));
    }

    /// <summary>
    /// Creates signal information.
    /// </summary>
    /// <param name="captureName">Name of the capture.</param>
    /// <param name="signalName">Name of the signal.</param>
    /// <param name="variableInfo">The capture variable.</param>
    /// <param name="xPosition"></param>
    /// <param name="yPosition"></param>
    public void CreateSignalInfo(string captureName, string signalName, IVariableInfo variableInfo, long xPosition = -1, long yPosition = -1)
    {
      var capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        // A variable that cannot be read only raises an info message and adds no signal; it does
        // not throw.
        if (variableInfo.IsReadable)
        {
          try
          {
            capture.AddNewSignal(signalName, variableInfo, xPosition, yPosition);
          }
          catch (APIException ex)
          {
            // A sub-element that cannot be measured is ignored only for the variable observer
            // capture; for any other capture it is rethrown.
            if (ex.ErrorCode == ErrorCode.SubElementMeasurementNotSupported)
            {
              if (capture.TaskInfo.Name != CaptureContainer.VariableObserverName)
              {
                throw;
              }
            }
            else
            {
              throw;
            }
          }
        }
        else
        {
          var infoMsg = new IDS_VARIABLE_IS_NOT_READABLE(variableInfo.UniqueName);
          this.messageHandler.ShowMessage(infoMsg);
        }
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_CreateSignalInfo_RasterNotFound, captureName));
      }
    }

    /// <summary>
    /// Creates task information.
    /// </summary>
    /// <param name="taskId">Id of task.</param>
    /// <param name="captureName">Name of capture.</param>
    /// <param name="downSamplingFactor">The down sampling factor.</param>
    /// <param name="trigger">The trigger.</param>
    /// <exception cref="System.ArgumentException">Task '" + captureName + "'</exception>
    public void CreateTaskInfo(int taskId, string captureName, ulong downSamplingFactor, ITriggeredCaptureInfo trigger)
    {
      var capture = this.synchronizedCaptures.Get(captureName);
      // An existing capture with this name is reused and only gets new settings; the task ID is
      // looked up only when a capture is created.
      if (capture == null)
      {
        var info = this.taskInfos.Find(taskInfoArg => taskInfoArg.ID == taskId);
        if (info != null)
        {
          capture = new Capture.Capture(captureName, info, this.apiInfo, this.messageHandler,
            this.maPortWrapper, this.measurementStateHandler);

          this.synchronizedCaptures.Add(capture);
        }
        else
        {
          throw new ArgumentException(string.Format(Resource.Task__0__not_found_, captureName, taskId));
        }
      }

      capture.UpdateSettings(trigger, downSamplingFactor);
    }

    /// <summary>
    /// Executes the synchronize action.
    /// </summary>
    /// <param name="action">The action.</param>
    public void ExecuteSyncAction(Action action)
    {
      this.synchronizedCaptures.ExecuteSycAction(action);
    }

    /// <summary>
    /// Gets the state of the capture.
    /// </summary>
    /// <param name="captureName">Name of the task.</param>
    /// <returns>Capture state.</returns>
    public CaptureState GetCaptureState(string captureName)
    {
      Capture.Capture capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        return capture.State;
      }

      throw new ArgumentException(string.Format(Resource.Measurement_GetCaptureState_Get_capture_state_failed, captureName));
    }

    /// <summary>
    /// Gets data recorded by capture.
    /// </summary>
    /// <param name="captureName">Name of capture.</param>
    /// <returns>Recorded data.</returns>
    /// <exception cref="System.ArgumentException">Raster '" + captureName + "'</exception>
    public ICaptureResult GetData(string captureName)
    {
      ICaptureResult result = null;
      var capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        // The variable observer's result is read through the thread synchronization helper; other
        // captures are read directly.
        if (captureName == CaptureContainer.VariableObserverName)
        {
          ParallelHelper.Execute(() => { result = capture.CaptureResult; }, SynchronizationType.Thread);
        }
        else
        {
          result = capture.CaptureResult;
        }
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_GetData_RasterNotFound, captureName));
      }

      return result;
    }

    /// <summary>
    /// Gets the signal position.
    /// </summary>
    /// <param name="captureName">Name of the capture.</param>
    /// <param name="signalName">Name of the signal.</param>
    /// <returns>Position information of signal.</returns>
    /// <exception cref="System.ArgumentException">Raster '" + captureName + "'</exception>
    public IPositionInfo GetSignalPosition(string captureName, string signalName)
    {
      PositionInfo result;
      var capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        IEnumerable<SignalInfo> infos = capture.GetSignalInfosByName(signalName);

        // The position covers all signals of that name: its offset is the smallest one and its
        // length is the sum of their lengths. Example: parts at offset 16 length 4 and offset 8
        // length 8 give offset 8, size 12.
        long offset = 0;
        bool hasOffset = false;
        ulong size = 0;
        foreach (var info in infos)
          {
          if (!hasOffset || (long)info.PositionInfo.Offset < offset)
            {
            offset = (long)info.PositionInfo.Offset;
            hasOffset = true;
          }

          size += (ulong)info.PositionInfo.Length;
        }

        // With no matching signals the result is offset 0 and size 0, and no error is raised.
        result = new PositionInfo(size, (ulong)offset);
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_GetSignalPosition_RasterNotFound, captureName));
      }

      return result;
    }

    /// <summary>
    /// Gets the size of the task.
    /// </summary>
    /// <param name="captureName">Name of the task.</param>
    /// <returns>Size of task in bytes.</returns>
    public ulong GetTaskSize(string captureName)
    {
      ulong taskSize;
      var capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        taskSize = capture.GetSize();
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_GetTaskSize_RasterNotFound, captureName));
      }

      return taskSize;
    }

    /// <summary>
    /// Initialization of measurement.
    /// </summary>
    public void InitialMeasurement()
    {
      // This predicate picks the captures to initialize here: all but null captures and hardware
      // polling tasks.
      Predicate<Capture.Capture> removePredicate =
        arg => arg != null && !arg.TaskInfo.IsHardwarePolling;

      this.synchronizedCaptures.ExecuteActions((capture) =>
      {
        capture.InitialMeasurement();
      }, removePredicate);
    }

    /// <summary>
    /// Initialization of measurement by capture name.
    /// </summary>
    /// <param name="captureName">Name of capture.</param>
    public void InitialMeasurement(string captureName)
    {
      Capture.Capture capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        capture.InitialMeasurement();
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_InitialMeasurement_RasterNotFound, captureName));
      }
    }

    /// <summary>
    /// Prestart measurement.
    /// </summary>
    public void PreStartMeasurement()
    {
      // The variable observer and hardware polling captures are kept; every other capture is
      // removed before a new start.
      this.synchronizedCaptures.RemoveAll(task => task.TaskInfo.Name != CaptureContainer.VariableObserverName &&
                                           !task.TaskInfo.IsHardwarePolling);
    }

    /// <summary>
    /// Prestart measurement by task name.
    /// </summary>
    /// <param name="taskName">Name of the task.</param>
    public void PreStartMeasurement(string taskName)
    {
      this.synchronizedCaptures.RemoveAll((taskArg) => taskArg.TaskInfo.Name == taskName);
    }

    /// <summary>
    /// Removes the task.
    /// </summary>
    /// <param name="taskName">Name of the task.</param>
    public void RemoveTask(string taskName)
    {
      // Only the first task with this name is removed, and only from the task list; a capture
      // already made for it stays.
      var taskToRemove = this.taskInfos.Find((taskInfoArg) => taskInfoArg.Name == taskName);

      if (taskToRemove != null)
      {
        this.taskInfos.Remove(taskToRemove);
      }
    }

    /// <summary>
    /// Restarts measurement.
    /// </summary>
    /// <param name="captureName">Name of the capture.</param>
    /// <param name="downSamplingFactor">The down sampling factor.</param>
    /// <param name="trigger">The trigger.</param>
    /// <exception cref="System.ArgumentException">Raster '" + captureName + "'</exception>
    public void RestartMeasurement(string captureName, ulong downSamplingFactor, ITriggeredCaptureInfo trigger)
    {
      var capture = this.synchronizedCaptures.Get(captureName);

      if (capture != null)
      {
        capture.RestartMeasurementAndUpdateSettings(downSamplingFactor, trigger);
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_RestartMeasurement_RasterNotFound, captureName));
      }
    }

    /// <summary>
    /// Starts measurement.
    /// </summary>
    /// <exception cref="XILAPIAccess.Exception.XILAPIException"></exception>
    public void StartMeasurement()
    {
      // The variable observer is skipped, so it keeps running through global start and stop.
      Predicate<Capture.Capture> removePredicate =
        arg => arg.TaskInfo.Name != CaptureContainer.VariableObserverName;

      var sucessfull = true;
      this.synchronizedCaptures.ExecuteActions((capture) =>
      {
        capture.Start();
        // The flag stays false once any capture fails to reach Started, so a single failure makes
        // the whole call throw, even though the other captures were started.
        sucessfull = sucessfull && capture.State == CaptureState.Started;
      }, removePredicate);

      if (!sucessfull)
      {
        throw new APIException(Resource.Measurement_StartMeasurement_No_capture_started, ErrorCode.NoCaptureStarted);
      }

      this.measurementStateHandler.UpdateStimulationState();
    }

    /// <summary>
    /// Starts measurement by capture name.
    /// </summary>
    /// <param name="captureName">Name of capture.</param>
    /// <exception cref="XILAPIAccess.Exception.XILAPIException"></exception>
    /// <exception cref="System.ArgumentException">Raster '" + captureName + "'</exception>
    public void StartMeasurement(string captureName)
    {
      var capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        capture.Start();
        // This overload fails only on ImplicitlyDefined, unlike the global start, which requires
        // Started.
        if (capture.State == CaptureState.ImplicitlyDefined)
        {
          throw new APIException(Resource.Measurement_StartMeasurement_No_capture_started, ErrorCode.NoCaptureStarted);
        }
      }
      else
      {
        throw new ArgumentException(string.Format(Resource.Measurement_StartMeasurement_No_capture_started, captureName));
      }
    }

    /// <summary>
    /// Stops measurement.
    /// </summary>
    public void StopMeasurement()
    {
      Predicate<Capture.Capture> removePredicate =
        arg => arg.TaskInfo.Name != CaptureContainer.VariableObserverName;

      this.synchronizedCaptures.ExecuteActions((capture) =>
      {
        capture.Stop(CaptureStopOption.WaitForTrigger);
      }, removePredicate);

      // After stopping, every capture except the variable observer is discarded, so it has to be
      // created again before the next start.
      this.synchronizedCaptures.RemoveAll(removePredicate);

      this.measurementStateHandler.SetStateToStopped();
    }

    /// <summary>
    /// Stops measurement by capture name.
    /// </summary>
    /// <param name="captureName">Name of capture.</param>
    public void StopMeasurement(string captureName)
    {
      var capture = this.synchronizedCaptures.Get(captureName);
      if (capture != null)
      {
        // An empty name or the variable observer waits for the trigger; other captures use the
        // default stop. An unknown name is ignored without error.
        capture.Stop((captureName == string.Empty || captureName == CaptureContainer.VariableObserverName) ? CaptureStopOption.WaitForTrigger : CaptureStopOption.Default);
      }
    }

    /// <summary>
    /// Synchronizes the VariableObserver.
    /// </summary>
    /// <param name="variableName">The variable name.</param>
    /// <param name="value">The value.</param>
    /// <param name="xPosition"></param>
    /// <param name="yPosition"></param>
    public void SynchronizeVariableObserver(string variableName, object value, long xPosition = -1, long yPosition = -1)
    {
      // Failures while updating the observer are shown as a message and never thrown; with no
      // observer capture the call does nothing.
      try
      {
        var capture = this.synchronizedCaptures.Get(CaptureContainer.VariableObserverName);
        if (capture != null)
        {
          capture.SynchronizeVariableObserver(variableName, value, xPosition, yPosition);
        }
      }
      catch (System.Exception ex)
      {
        var msg = new IDS_SYN_VARIABLE_OBSERVER(variableName, ex.Message);
        this.messageHandler.ShowMessage(msg);
      }
    }
    #endregion
    #endregion
  }
}
