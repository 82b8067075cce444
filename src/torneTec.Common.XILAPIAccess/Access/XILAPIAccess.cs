using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler;
using torneTec.Common.XILAPIInterfaces.Enums.Exception;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model.Access.Calibration;

namespace torneTec.Common.XILAPIAccess.Access
{
  using System.Windows.Forms;
  using torneTec.Common.XILAPIInterfaces.Enums;
  using torneTec.Common.XILAPIInterfaces.Interfaces.Model.MessageIDs;
  using Exception;
  using Messages;
  using Model;
  using Resource = torneTec.Common.XILAPIAccess.Resource;
  using Wrapper;
  using Wrapper.Interfaces;
  using Wrapper.XIL;
  using APIState = torneTec.Common.XILAPIInterfaces.Enums.APIState;
  using APIStateInternal = Wrapper.Interfaces.APIStateInternal;

  /// <summary>
  /// Class which provides the access to <c>torneTec XIL API</c>.
  /// </summary>
  public class XILAPIAccess : IXILAPIAccess
  {
    #region Fields

    /// <summary>
    /// The main module number.
    /// </summary>
    /// <remarks>
    /// This is an auto generated constant. Do not change.
    /// </remarks>
    public const int MainModuleNumber = 6;

    /// <summary>
    /// The sub module number.
    /// </summary>
    public const int SubModuleNumber = 1847;

    /// <summary>
    /// The api configuration info.
    /// </summary>
    private IAPIConfigurationInfo apiConfiguration;
    /// <summary>
    /// The API information.
    /// </summary>
    private IAPIInfo apiInfo;

    /// <summary>
    /// The ICalibration interface.
    /// </summary>
    private ICalibration calibration;

    /// <summary>
    /// The disposed.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// The signal data capture.
    /// </summary>
    private Measurement measurement;

    /// <summary>
    /// The messages handler.
    /// </summary>
    private readonly MessageHandlerWrapper messagesHandler;

    /// <summary>
    /// The data request context.
    /// </summary>
    private IMAPortWrapper modelAccessPortWrapper;

    /// <summary>
    /// The task infos.
    /// </summary>
    private List<ITaskInfo> tasks;

    /// <summary>
    /// The variable infos.
    /// </summary>
    private IVariableInfosWrapper variableInfosWrapper;
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="XILAPIAccess.Access.XILAPIAccess" /> class.
    /// </summary>
    /// <param name="messageHandlerWrapper"></param>
    public XILAPIAccess(MessageHandlerWrapper messageHandlerWrapper)
    {
      this.messagesHandler = messageHandlerWrapper;

      ParallelHelper.InitManagedThreadID();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the property apic onfiguration.
    /// </summary>
    public IAPIConfigurationInfo ApiConfiguration
    {
      get { return this.apiConfiguration; }
    }

    /// <summary>
    /// Gets the API information.
    /// </summary>
    /// <value>
    /// The API information.
    /// </value>
    public IAPIInfo ApiInfo
    {
      get { return this.apiInfo; }
    }

    /// <summary>
    /// Gets the calibration.
    /// </summary>
    /// <value>
    /// The calibration.
    /// </value>
    public ICalibration Calibration
    {
      get { return this.calibration; }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="XILAPIAccess.Access.XILAPIAccess" /> is initialized.
    /// </summary>
    public bool IsInitialized
    {
      get { return this.modelAccessPortWrapper != null; }
    }

    /// <summary>
    /// Gets the IMeasurement interface.
    /// </summary>
    /// <value>
    /// The measurement.
    /// </value>
    public IMeasurement Measurement
    {
      get { return this.measurement; }
    }

    /// <summary>
    /// Gets the state.
    /// </summary>
    public APIState State
    {
      get
      {
        APIState state = APIState.Disconnected;
        // With no port created yet, the state is Disconnected without touching the wrapper.
        if (this.modelAccessPortWrapper == null)
        {
          return APIState.Disconnected;
        }

        switch (this.modelAccessPortWrapper.State)
        {
          // Reading the state in the Exception case has a side effect: it disconnects the port,
          // and the result is Disconnected.
          case APIStateInternal.Exception:
            try
            {
              Disconnect();
            }
            catch (System.Exception)
            {
              // If disconnecting also throws, the configuration is still cleared, so
              // ReloadConfiguration later refuses to run.
              this.apiConfiguration = null;
            }

            break;
          case APIStateInternal.SimulationStarted:
            state = APIState.SimulationStarted;
            break;
          case APIStateInternal.SimulationStopped:
            state = APIState.SimulationStopped;
            break;
          default:
            state = APIState.Disconnected;
            break;
        }

        return state;
      }
    }

    /// <summary>
    /// Gets the target time frequency.
    /// </summary>
    public long TargetTimeFrequency
    {
      // This getter throws a NullReferenceException before Initialize has created the port.
      get { return this.modelAccessPortWrapper.TargetTimeFrequency; }
    }
    #endregion

    #region Methods
    #region Public Members

    /// <summary>
    /// Configures the specified API configuration information.
    /// </summary>
    /// <param name="apiConfigurationInfo">The API configuration information.</param>
    /// <param name="forceConfigMode">The force config mode.</param>
    /// <param name="configureEnvironment"></param>
    public void Configure(IAPIConfigurationInfo apiConfigurationInfo, ForceConfigMode forceConfigMode, ConfigureEnvironment configureEnvironment)
    {
      // Fallback and NoFallback go straight to the forced path; Attach and any other mode first
      // try to attach without forcing.
      var forceConfig = (forceConfigMode == ForceConfigMode.Fallback || forceConfigMode == ForceConfigMode.NoFallback);

      if (apiConfigurationInfo != null)
      {
        Cursor.Current = Cursors.WaitCursor;

        // Any active session is dropped before configuring, so a failed attempt leaves no
        // half-connected port behind.
        if (State != APIState.Disconnected)
        {
          this.modelAccessPortWrapper.Disconnect();
        }

        if (!forceConfig)
        {
          try
          {
            ConfigureInternal(apiConfigurationInfo, forceConfig);
          }
          catch (System.Exception ex)
          {
            // In Attach mode a failed attach is not yet fatal: the user may agree to switch to
            // forcing this configuration instead.
            if (forceConfigMode == ForceConfigMode.Attach)
            {
              var msg = new IDS_CONFIGURATION_FAILED_INFO(ex.Message);
              messagesHandler.AddChildMessage(msg);

              var externalConfig = new IDS_XIL_API_CONFIGURED_OTHER_CONFIGURATION_QUESTION(apiConfigurationInfo.FullPath);
              DisplayResult displayResult = messagesHandler.DisplayMessageTree(externalConfig);

              if (displayResult.DialogResultCode == DialogResultCode.Yes)
              {
                // Setting this flag makes the forced block below run in the same call, so attach
                // is retried once before forcing.
                forceConfig = true;
              }
              else
              {
                // If the user declines, the last working configuration is reinstated before the
                // failure is reported as expected.
                RestorePreviousConfiguration();
                throw new APIException(string.Format(Resource.XILAPIAccess_Configure_Attach_Failed, apiConfigurationInfo.FullPath, ex.Message),
                  ErrorCode.ExpectedConfigurationError);
              }
            }
            else
            {
              // Only a dedicated session rolls back to the earlier configuration; otherwise the
              // port stays disconnected and the error propagates.
              if (configureEnvironment == ConfigureEnvironment.DedicatedSession)
              {
                RestorePreviousConfiguration();
              }
              throw new APIException(string.Format(Resource.XILAPIAccess_Configure_Attach_Failed, apiConfigurationInfo.FullPath, ex.Message),
                ErrorCode.UnexpectedConfigurationError);
            }
          }
        }

        if (forceConfig)
        {
          try
          {
            // Attach and Fallback try a non-forced configure first and only force it when that
            // throws; NoFallback forces at once.
            if (forceConfigMode == ForceConfigMode.Attach || forceConfigMode == ForceConfigMode.Fallback)
            {
              try
              {
                Cursor.Current = Cursors.WaitCursor;
                ConfigureInternal(apiConfigurationInfo, false);
              }
              catch (System.Exception ex)
              {
                // The attach failure is shown only in a dedicated session; the forced retry below
                // runs in every environment.
                if (configureEnvironment == ConfigureEnvironment.DedicatedSession)
                {
                  var appErrorMessage2 = new IDS_ATTACH_NOT_POSSIBLE(apiConfigurationInfo.FullPath, ex.Message);
                  messagesHandler.ShowMessage(appErrorMessage2);
                }

                Cursor.Current = Cursors.WaitCursor;
                ConfigureInternal(apiConfigurationInfo, true);
              }
            }
            else
            {
              Cursor.Current = Cursors.WaitCursor;
              ConfigureInternal(apiConfigurationInfo, true);
            }
          }
          catch (System.Exception ex)
          {
            // Any failure of the forced path, including a failed restore, ends as an unexpected
            // configuration error.
            if (configureEnvironment == ConfigureEnvironment.DedicatedSession)
            {
              RestorePreviousConfiguration();
            }
            throw new APIException(string.Format(Resource.XILAPIAccess_Configure_Configure_Failed,
              apiConfigurationInfo.FullPath, ex.Message), ErrorCode.UnexpectedConfigurationError);
          }
        }
      }
    }

    /// <summary>
    /// Disconnects this instance.
    /// </summary>
    public void Disconnect()
    {
      // The wrapper must exist; calling this before Initialize throws.
      this.modelAccessPortWrapper.Disconnect();
      this.apiConfiguration = null;
    }

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets the target time.
    /// </summary>
    /// <param name="targetTime">The target time.</param>
    /// <param name="preTime">The pre time.</param>
    /// <param name="postTime">The post time.</param>
    public void GetTargetTimeEx(out long targetTime, out long preTime, out long postTime)
    {
      this.modelAccessPortWrapper.GetTargetTimeEx(out targetTime, out preTime, out postTime);
    }

    /// <summary>
    /// Gets the variable infos.
    /// </summary>
    /// <returns></returns>
    public IVariableDescriptionInfos GetVariableDescriptionInfos()
    {
      if (State == APIState.Disconnected)
      {
        throw new APIException(Resource.XILAPIAccess_VariableDescriptionInfos_Variable_information_not_available_in_state_disconnected,
          ErrorCode.WrongState);
      }

      // The variable infos and tasks come from the last successful ConfigureInternal call.
      return new VariableDescriptionInfos(this.variableInfosWrapper.VariableInfos, this.tasks);
    }

    /// <summary>
    /// Initializes the specified API information.
    /// </summary>
    /// <param name="apiInfoArg">The API information argument.</param>
    public void Initialize(IAPIInfo apiInfoArg)
    {
      // Initialize may succeed only once per instance; a second call throws even if the first port
      // was disposed.
      if (this.modelAccessPortWrapper == null)
      {
        this.modelAccessPortWrapper = MAPortFactory.CreateApiInstance(apiInfoArg, this.messagesHandler);

        // The factory may return null, and then the API info is not stored and IsInitialized stays
        // false.
        if (this.modelAccessPortWrapper != null)
        {
          this.apiInfo = apiInfoArg;

          var apiCreatedMsg = new IDS_CREATE_XIL_API_SUCCESSFUL(this.apiInfo.ToString());
          this.messagesHandler.ShowMessage(apiCreatedMsg);
        }
      }
      else
      {
        throw new InvalidOperationException(Resource.XilApiAccess_Initialize_Initialization_of_XIL_API_access_not_possible__A_model_access_port_exists_already_);
      }
    }

    /// <summary>
    /// Reloads the configuration.
    /// </summary>
    public void ReloadConfiguration()
    {
      // Reload needs a configuration from a successful earlier Configure or restore.
      if (this.apiConfiguration == null)
      {
        throw new InvalidOperationException(Resource.ReloadConfiguration_Reload_configuration_is_only_possible_if_a_configuration_is_currently_active_);
      }

      if (!System.IO.File.Exists(this.apiConfiguration.FullPath))
      {
        throw new InvalidOperationException(string.Format(Resource.XILAPIAccess_ReloadConfiguration_File_Not_Exsits, this.apiConfiguration.FullPath));
      }

      if (State != APIState.Disconnected)
      {
        this.modelAccessPortWrapper.Disconnect();
      }

      // Reload always forces the configuration and never tries to attach to a running session
      // first.
      ConfigureInternal(this.apiConfiguration, true);
    }

    /// <summary>
    /// Starts the simulation.
    /// </summary>
    public void StartSimulation()
    {
      // Start and stop run through the capture collection's synchronized action, so they cannot
      // interleave with capture changes; the measurement must exist, which takes a successful
      // configure.
      var action = new Action(() =>
      {
        this.modelAccessPortWrapper.StartSimulation();
      });

      this.measurement.ExecuteSyncAction(action);
    }

    /// <summary>
    /// Stops the simulation.
    /// </summary>
    public void StopSimulation()
    {
      var action = new Action(() =>
      {
        this.modelAccessPortWrapper.StopSimulation();
      });

      this.measurement.ExecuteSyncAction(action);
    }
    #endregion

    #region Protected Members

    /// <summary>
    /// Disposes the specified disposing.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        // Only the port wrapper is disposed, and only on an explicit Dispose; the finalizer path
        // frees nothing.
        if (disposing && this.modelAccessPortWrapper != null)
        {
          this.modelAccessPortWrapper.Dispose();
        }

        this.disposed = true;
      }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Configures the internal.
    /// </summary>
    /// <param name="apiConfigurationInfo">The API configuration information.</param>
    /// <param name="forceConfiguration">if set to <c>true</c> [force configuration].</param>
    /// <exception cref="System.Runtime.InteropServices.COMException">
    /// </exception>
    private void ConfigureInternal(IAPIConfigurationInfo apiConfigurationInfo, bool forceConfiguration)
    {
      // If Configure throws, none of the fields below change, so the object keeps its previous
      // tasks, captures and configuration.
      this.modelAccessPortWrapper.Configure(apiConfigurationInfo, forceConfiguration);

      this.tasks = this.modelAccessPortWrapper.Tasks;
      this.variableInfosWrapper = this.modelAccessPortWrapper.VariableInfosWrapper;

      // A new Measurement discards all captures of the earlier configuration. The calibration
      // shares this same instance.
      var measurement = new Measurement(tasks, this, this.modelAccessPortWrapper, this.messagesHandler, this.apiInfo);
      this.calibration = new Calibration(this.modelAccessPortWrapper.CreateCalibration(), measurement, this.messagesHandler);

      this.measurement = measurement;

      // The configuration is stored last, so it names only one that fully succeeded.
      this.apiConfiguration = apiConfigurationInfo;
    }

    /// <summary>
    /// Restores the previous configuration.
    /// </summary>
    /// <exception cref="System.Runtime.InteropServices.COMException">
    /// </exception>
    private void RestorePreviousConfiguration()
    {
      if (this.apiConfiguration != null)
      {
        // Restore
        try
        {
          // The restore never forces and only tries to attach to the earlier configuration.
          ConfigureInternal(this.apiConfiguration, false);
        }
        catch (System.Exception ex)
        {
          string prevPath = this.apiConfiguration.FullPath;

          // On a failed restore, configuration, calibration and measurement are cleared before the
          // COMException is thrown, so nothing points to a stale session.
          this.apiConfiguration = null;
          this.calibration = null;
          this.measurement = null;

          throw new System.Runtime.InteropServices.COMException(string.Format(Resource.XILAPIAccess_RestorePreviousConfiguration_Restore_Failed, prevPath, ex.Message));
        }
      }
      else
      {
        // With no earlier configuration there is nothing to restore, so the dependent objects are
        // cleared instead.
        this.apiConfiguration = null;
        this.calibration = null;
        this.measurement = null;
      }
    }
    #endregion
    #endregion
  }
}
