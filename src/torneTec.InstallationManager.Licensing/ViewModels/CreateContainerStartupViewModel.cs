/*
 * First step of the create-container wizard: it supplies the display texts and three state names,
 * returns itself for state 0 and one lazily created CreateContainerViewModel for every later
 * state, and always allows navigation, leaving the checks to that child.
 */
using Prism.Regions;
using System;
using System.Collections.Generic;
using P = torneTec.InstallationManager.Licensing.Properties.Resources;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class CreateContainerStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
  {
    private CreateContainerViewModel createContainerViewModel;

    #region Constructors

    #endregion // Constructors

    #region Overrides

    public override string DisplayName => P.CreateContainerViewModel_DisplayName;
    public override string Description => P.CreateContainerViewModel_LongDescription;

    /// <summary>
    /// Created on first use and kept afterwards, so every later state and every reset works on the
    /// same instance; Reset creates it if it was never used.
    /// </summary>
    private CreateContainerViewModel CreateContainerViewModel => createContainerViewModel ?? (createContainerViewModel = new CreateContainerViewModel(this));

    /// <summary>
    /// Whether this scenario is offered follows the ShowAllLicenseAdministrationSzenarios flag
    /// alone.
    /// </summary>
    public override bool IsVisibleAdministrationSzenario => LicenseAdministrationViewModel.ShowAllLicenseAdministrationSzenarios;

    /// <summary>
    /// Any state other than 0, including indexes beyond the three listed states, maps to the child
    /// view model.
    /// </summary>
    protected override object GetViewModel(int state)
    {
      switch (state)
      {
        case 0:
          return this;

        default:
          return CreateContainerViewModel;
      }
    }

    protected override List<string> GenerateSupportedStates()
    {
      var supportedStates = new List<string> { "CreateContainerStartView", "CreateContainerChooseContextFile", "CreateContainerFinishView" };

      return supportedStates;
    }

    protected internal sealed override void Reset()
    {
      // The base state is reset first, then the child's paths, results and flags are cleared.
      base.Reset();

      CreateContainerViewModel.Reset();
    }

    public void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
    {
      // immer direkt den Wechsel zulassen.
      // in der CreateContainerViewModel wird dann bei Bedarf ggf. nachträglich das Weiterschalten geblockt (z. B. wenn keine Datei ausgewählt ist o. ä.)
      continuationCallback(true);
    }

    #endregion // Overrides
  }
}
