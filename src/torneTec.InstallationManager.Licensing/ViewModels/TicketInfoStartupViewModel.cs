/*
 * Runs the ticket information scenario as a two-page wizard. The start page is served by this
 * object and the ticket info page by one lazily created TicketInfoViewModel that receives this
 * object as its owner. Both known input modes produce the same page list, and any other mode
 * produces an empty one. Navigation to the info page is refused while the server is reported
 * unavailable, and a connection check is started instead.
 */
using System;
using System.Collections.Generic;
using Prism.Regions;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class TicketInfoStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
  {
    private TicketInfoViewModel ticketInfoViewModel;

    public TicketInfoStartupViewModel()
    {
      
    }

    public override string DisplayName
    {
      get { return Resources.TicketInfoViewModel_DisplayName; }
    }

    public override string Description
    {
      get { return Resources.TicketInfoViewModel_LongDescription; }
    }

    private TicketInfoViewModel TicketInfoViewModel
    {
      // Created on first read; Reset reads through this getter, so resetting creates the child if
      // it is missing.
      get { return ticketInfoViewModel ?? (ticketInfoViewModel = new TicketInfoViewModel(this)); }
    }

    public override bool IsVisibleAdministrationSzenario {
      get { return true; }
    }

    private TicketIdInputMode ticketIdInputMode;

    public TicketIdInputMode TicketIdInputMode
    {
      get { return ticketIdInputMode; }
      set
      {
        if (value != ticketIdInputMode)
        {
          ticketIdInputMode = value;
          // An empty property name refreshes every binding, so the page list and anything tied to
          // the mode update together.
          OnPropertyChanged(string.Empty);
        }
      }
    }

    public bool LanLicenseContainerAccessSupported
    {
      // Mirrors IsLicAdminModeEnabled directly and raises no change notification of its own.
      get { return ApplicationSettings.IsLicAdminModeEnabled; }
    }

    protected override object GetViewModel(int state)
    {
      return state == 0 ? this : (object)TicketInfoViewModel;
    }

    protected override List<string> GenerateSupportedStates()
    {
      switch (TicketIdInputMode)
      {
        case TicketIdInputMode.Explicit:
          return new List<string> { "TicketInfoStartView", "TicketInfoView" };
        case TicketIdInputMode.DirectContainerAccess:
          return new List<string> { "TicketInfoStartView", "TicketInfoView" };
      }

      // An unknown mode gives no pages at all, not null.
      return new List<string>();
    }

    internal protected sealed override void Reset()
    {
      base.Reset();
      TicketInfoViewModel.Reset();
    }

    protected override string GetNextButtonDisplayString(int state, int stateCount)
    {
      // With two pages, stateCount - 2 is 0, so the start page's button reads "Next".
      if (state == stateCount - 2)
      {
        return "Next";
      }

      return base.GetNextButtonDisplayString(state, stateCount);
    }

    public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
    {
      // Matches the raw URI string of the info view only; going back to the start view always
      // passes.
      if (navigationContext.Uri.OriginalString == "TicketInfoView" && !TornetecServerAvailable)
      {
        // The callback is answered before the check, so the user stays on the start page whatever
        // the check finds.
        continuationCallback.Invoke(false);
        VerifyConnectionToTornetecServer(false, true, true);
      }
      else
      {
        continuationCallback.Invoke(true);
      }
    }
  }
}
