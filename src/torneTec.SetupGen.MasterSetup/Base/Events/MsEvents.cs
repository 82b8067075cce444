#region Using directives

using System;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Helper.Registry;

#endregion

namespace torneTec.SetupGen.MasterSetup.Base.Events
{
  /// <summary>
  /// Definition of Common Events which can be used for a easy Implementation on the Master Setup
  /// for the specific Trigger Setup MsInstallSequence
  /// </summary>
  public class MsEvents
  {
    /// <summary>
    /// Undefined is the lowest state, so the first ended event with any higher state is always
    /// raised.
    /// </summary>
    public MsEvents()
    {
      LastFinishState = FinishStateEnum.Undefined;
    }

    /// <summary>
    /// Some Property which represents that last Finish-State (failure etc.)
    /// Making it save to retrigger a InstallSequenceEnded - Event
    /// and not corrupt the Events UI State
    /// </summary>
    private FinishStateEnum LastFinishState { get; set; }

    /// <summary>
    /// Defines that the InstallSequence of the Ms
    /// has been succesfull ended.
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallSequenceEndedBase;

    protected void RaiseInstallationSequenceEndedBase( ValueEventArgs e )
    {

      // The ended event fires only when the new state ranks higher than the last one in
      // FinishStateEnum order. Example: after Error, a later Success or a repeated Error is
      // dropped, but Failure still fires. Reordering the enum changes which events get through.
      if( ( FinishStateEnum ) e.Value <= LastFinishState )
        return;

      LastFinishState = ( FinishStateEnum ) e.Value;

      // Handlers are copied to a local first so a handler unsubscribing on another thread cannot
      // turn the null check into a null call.
      EventHandler<ValueEventArgs> setupSequenceEnded = InstallSequenceEndedBase;

      if( setupSequenceEnded != null )
      {
        // Handlers get a new ValueEventArgs carrying the same value, not the caller's instance.
        setupSequenceEnded( this, new ValueEventArgs( e.Value ) );
      }


    }

    /// <summary>
    /// Defines that the Installation Step of the MasterSetup e.g.
    /// have been changed.
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallStepChangedBase;

    protected void RaiseInstallationStepChangedBase( ValueEventArgs e )
    {
      EventHandler<ValueEventArgs> setupStepChanged = InstallStepChangedBase;

      if( setupStepChanged != null )
      {
        setupStepChanged( this, new ValueEventArgs( e.Value ) );
      }
    }
      
    /// <summary>
    /// Defines that an installation sequence error occured
    /// and the execution of the setup was disabled.
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallationSequenceErrorBase;

 
    protected void RaiseInstallationSequenceErrorBase( ValueEventArgs e)
    {
      EventHandler<ValueEventArgs> setupError = InstallationSequenceErrorBase;

      if( setupError != null )
      {
        setupError(this,new ValueEventArgs(e.Value));
      }
    }

    /// <summary>
    /// Defines that the ui shall be disabled from helper classes.
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallationSequenceDisableAbort;

    protected void RaiseInstallationSequenceDisableAbort( ValueEventArgs e )
    {
      EventHandler<ValueEventArgs> setupDisableAbort = InstallationSequenceDisableAbort;

      if( setupDisableAbort != null )
      {
        setupDisableAbort( this, new ValueEventArgs( e.Value ) ); 
      }
    }

    /// <summary>
    /// Defines that the installation sequence was aborted
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallationSequenceAborted;

    /// <summary>
    /// The payload is EventArgs.Empty itself, so Value is never null but holds no data.
    /// </summary>
    protected void RaiseInstallationSequenceAborted()
    {
      EventHandler<ValueEventArgs> setupAborted = InstallationSequenceAborted;

      if (setupAborted != null)
      {
        setupAborted(this, new ValueEventArgs(EventArgs.Empty )); 
      }
    }

    /// <summary>
    /// Defines that the installation requires a reboot
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallationRebootRequired;

    protected void RaiseInstallationRebootRequired()
    {
      EventHandler<ValueEventArgs> setupReboot = InstallationRebootRequired;

      if (setupReboot != null)
      {
        // The reboot mark is set only when a handler is subscribed; with no subscriber no reboot
        // is recorded.
        MsRebootRequired.MarkForDsReboot( );
        setupReboot(this, new ValueEventArgs(EventArgs.Empty )); 
      }
    }

    /// <summary>
    /// Defines that the user wants to reboot
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallationUserWantsReboot;

    protected void RaiseInstallationUserWantsReboot( )
    {
      EventHandler<ValueEventArgs> setupReboot = InstallationUserWantsReboot;

      if (setupReboot != null)
      {
        MsRebootRequired.MarkForDsReboot( );
        setupReboot(this, new ValueEventArgs(EventArgs.Empty )); 
      }
    }
    
    /// <summary>
    /// Defines that the MsMainApplication Session has been loaded
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallSessionLoaded;

    protected void RaiseInstallSessionLoaded()
    {
      EventHandler<ValueEventArgs> handler = InstallSessionLoaded;

      if (handler != null)
      {
        handler(this, new ValueEventArgs(EventArgs.Empty)); 
      }
    }

    /// <summary>
    /// Defines that the MsMainApplication Session has been loaded cancelled
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallSessionLoadedCancelled;

    protected void RaiseInstallSessionLoadedCancelled()
    {
      EventHandler<ValueEventArgs> handler = InstallSessionLoadedCancelled;

      if (handler != null)
      {
        handler(this, new ValueEventArgs(EventArgs.Empty)); 
      }
    }

    /// <summary>
    /// Defines that the Command line could be parsed successfully
    /// </summary>
    public event EventHandler<ValueEventArgs> InstallSessionCommandLineParsedSuccess;

    protected void RaiseInstallSessionCommandLineParsedSuccess()
    {
      EventHandler<ValueEventArgs> handler = InstallSessionCommandLineParsedSuccess;
      if (handler != null)
      {
        handler(this,new ValueEventArgs(EventArgs.Empty));
      }
    }
  }
}
