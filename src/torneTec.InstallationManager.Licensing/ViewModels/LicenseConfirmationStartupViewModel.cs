/*
 * First step of the license-confirmation wizard: it supplies the display texts and three state
 * names, and returns itself for state 0 and one lazily created LicenseConfirmationViewModel for
 * every later state. It refuses navigation to any of its views while the server is unavailable and
 * starts a connection check instead; otherwise it allows navigation and leaves further checks to
 * the child view model.
 */
using torneTec.SessionManager;
using Prism.Regions;
using System;
using System.Collections.Generic;
using P = torneTec.InstallationManager.Licensing.Properties.Resources;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class LicenseConfirmationStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
  {
    private LicenseConfirmationViewModel licenseConfirmationViewModel;

    #region Constructors

    #endregion // Constructors

    #region Overrides

    public override string DisplayName => P.LicenseConfirmationViewModel_DisplayName;
    public override string Description => P.LicenseConfirmationViewModel_LongDescription;

    /// <summary>
    /// Created on first use and reused for every later state and reset.
    /// </summary>
    private LicenseConfirmationViewModel LicenseConfirmationViewModel => licenseConfirmationViewModel ?? (licenseConfirmationViewModel = new LicenseConfirmationViewModel(this));

    public override bool IsVisibleAdministrationSzenario => LicenseAdministrationViewModel.ShowAllLicenseAdministrationSzenarios;

    /// <summary>
    /// Every state other than 0 maps to the same child view model.
    /// </summary>
    protected override object GetViewModel(int state)
    {
      switch (state)
      {
        case 0:
          return this;

        default:
          return LicenseConfirmationViewModel;
      }
    }

    protected override List<string> GenerateSupportedStates()
    {
      var supportedStates = new List<string> { "LicenseConfirmationStartView", "LicenseConfirmationChooseContainerView", "LicenseConfirmationFinishView" };

      return supportedStates;
    }

    protected internal sealed override void Reset()
    {
      base.Reset();

      // Resets the child after the base, creating it if it was never used.
      LicenseConfirmationViewModel.Reset();
    }

    public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
    {
      // All three state names begin with "LicenseConfirmation", so each step of this wizard is
      // blocked while TornetecServerAvailable is false.
      if (navigationContext.Uri.OriginalString.StartsWith("LicenseConfirmation") && !TornetecServerAvailable)
      {
        continuationCallback(false);
        VerifyConnectionToTornetecServer(false, true, true);
        return;
      }

      // immer direkt den Wechsel zulassen.
      // in der LicenseConfirmationViewModel wird dann bei Bedarf ggf. nachträglich das Weiterschalten geblockt (z. B. wenn keine Datei ausgewählt ist o. ä.)
      continuationCallback(true);
    }

    #endregion // Overrides
  }
}
