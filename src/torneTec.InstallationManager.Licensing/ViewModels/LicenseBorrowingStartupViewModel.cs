/*
 * Runs the license borrowing scenario as a fixed four-page wizard. State 0 is served by this
 * object and states 1 to 3 by one lazily created LicenseBorrowingViewModel that receives this
 * object as its owner. Navigation is always confirmed, with no server check.
 */
using System;
using Prism.Regions;
using torneTec.InstallationManager.Licensing.Properties;
using System.Collections.Generic;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class LicenseBorrowingStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
  {
    private LicenseBorrowingViewModel licenseBorrowingViewModel;

    public LicenseBorrowingStartupViewModel()
    {
      
    }

    public override string DisplayName
    {
      get { return "Borrow Licenses"; }
    }

    public override string Description
    {
      get { return Resources.LicenseBorrowingStartupViewModel_LongDescription; }
    }

    public override bool IsVisibleAdministrationSzenario
    {
      get { return true; }
    }

    public LicenseBorrowingViewModel LicenseBorrowingViewModel
    {
      // Created on first read; Reset reads through this getter, so resetting creates the child if
      // it is missing.
      get { return licenseBorrowingViewModel ?? (licenseBorrowingViewModel = new LicenseBorrowingViewModel(this)); }
    }

    protected override List<string> GenerateSupportedStates()
    {
      return new List<string> { "LicenseBorrowingStartView", "LicenseBorrowingChooseLicensesView", "ChooseTargetContainerView", "LicenseBorrowingFinishView" };
    }

    protected override object GetViewModel(int state)
    {
      // Every state after the start page, including the target container and finish pages, shares
      // the one child view model.
      return state == 0 ? this : (object)LicenseBorrowingViewModel;
    }

    internal protected sealed override void Reset()
    {
      base.Reset();
      // The base state is reset first, then the child, so both halves start over together.
      LicenseBorrowingViewModel.Reset();
    }

    public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
    {
      // Accepts every navigation request without any condition.
      continuationCallback.Invoke(true);
    } 
  }
}
