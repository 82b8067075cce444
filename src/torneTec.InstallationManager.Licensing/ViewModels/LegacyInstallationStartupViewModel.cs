/*
 * Runs the legacy installation scenario as a wizard whose pages depend on LicenseInfoSource. The
 * Container source selects the license-choosing page and the Ticket source selects the
 * ticket-choosing page. State 0 is served by this object and every later state by one lazily
 * created LegacyInstallationViewModel that receives this object as its owner. Navigation to the
 * license-choosing view is refused while the server is reported unavailable, and a connection
 * check is started instead.
 */
using System;
using System.Collections.Generic;
using Prism.Regions;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class LegacyInstallationStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
  {
    private LegacyInstallationViewModel legacyInstallationViewModel;
    private LicenseInfoSource licenseInfoSource;

    public LegacyInstallationStartupViewModel()
    {

    }

    public override string DisplayName
    {
      get { return Resources.LegacyInstallationStartupViewModel_DisplayName; }
    }

    public override string Description
    {
      get { return Resources.LegacyInstallationStartupViewModel_Description; }
    }

    private LegacyInstallationViewModel LegacyInstallationViewModel
    {
      // Created on first read, and Reset also reads through this getter, so resetting creates the
      // child if it does not exist yet.
      get { return legacyInstallationViewModel ?? (legacyInstallationViewModel = new LegacyInstallationViewModel(this)); }
    }

    public override bool IsVisibleAdministrationSzenario {
      get { return true; }
    }

    public LicenseInfoSource LicenseInfoSource
    {
      get { return licenseInfoSource; }
      set
      {
        if (value != licenseInfoSource)
        {
          licenseInfoSource = value;
          // An empty property name tells bindings that every property may have changed, so
          // anything that depends on the source refreshes.
          OnPropertyChanged(string.Empty);
        }
      }
    }

    protected override object GetViewModel(int state)
    {
      // For the three-page lists, states 1 and 2 both map to the same child view model.
      return state == 0 ? this : (object)LegacyInstallationViewModel;
    }

    protected override List<string> GenerateSupportedStates()
    {
      switch (LicenseInfoSource)
      {
        case LicenseInfoSource.Container:
          return new List<string> { "LegacyInstallationStartView", "LegacyInstallationChooseLicensesView", "LegacyInstallationFinishView" };
        case LicenseInfoSource.Ticket:
          return new List<string> { "LegacyInstallationStartView", "LegacyInstallationChooseTicketsView", "LegacyInstallationFinishView" };
      }

      // Any source other than Container or Ticket yields null rather than an empty list.
      return null;
    }

    internal protected sealed override void Reset()
    {
      base.Reset();
      LegacyInstallationViewModel.Reset();
    }

    protected override string GetNextButtonDisplayString(int state, int stateCount)
    {
      // With three pages, stateCount - 2 is 1, so only the middle page shows "Next"; every other
      // page uses the base text.
      if (state == stateCount - 2)
      {
        return "Next";  
      }

      return base.GetNextButtonDisplayString(state, stateCount);
    }

    public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
    {
      // Compares the raw URI string, so only the license-choosing view is guarded; the
      // ticket-choosing view always passes.
      if (navigationContext.Uri.OriginalString == "LegacyInstallationChooseLicensesView" && !TornetecServerAvailable)
      {
        // The callback is answered before the check, so the page stays where it is no matter what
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
