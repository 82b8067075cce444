/*
 * Runs the return-borrowed-licenses scenario as a fixed three-page wizard. State 0 is served by
 * this object and states 1 and 2 by one lazily created ReturnBorrowedViewModel that receives this
 * object as its owner. Navigation is always confirmed, with no server check.
 */
using torneTec.InstallationManager.Licensing.Properties;
using Prism.Regions;
using System;
using System.Collections.Generic;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
  public class ReturnBorrowedStartupViewModel : LicenseAdministrationScenarioStartupViewModel, IConfirmNavigationRequest
  {
    private ReturnBorrowedViewModel returnBorrowedViewModel;

    public ReturnBorrowedStartupViewModel()
    {
      
    }

    public override string DisplayName
    {
      get { return "Return Borrowed Licenses"; }
    }

    public override string Description
    {
      get { return Resources.ReturnBorrowedStartupViewModel_LongDescription; }
    }

    public override bool IsVisibleAdministrationSzenario
    {
      get { return true; }
    }

    public ReturnBorrowedViewModel ReturnBorrowedViewModel
    {
      // Created on first read; Reset reads through this getter, so resetting creates the child if
      // it is missing.
      get { return returnBorrowedViewModel ?? (returnBorrowedViewModel = new ReturnBorrowedViewModel(this)); }
    }

    protected override List<string> GenerateSupportedStates()
    {
      return new List<string> { "ReturnBorrowedStartView", "ReturnBorrowedChooseLicensesView", "ReturnBorrowedFinishView"};
    }

    protected override object GetViewModel(int state)
    {
      // The choose and finish pages share the one child view model.
      return state == 0 ? this : (object)ReturnBorrowedViewModel;
    }

    internal protected sealed override void Reset()
    {
      base.Reset();
      // The base state is reset first, then the child, so both start over together.
      ReturnBorrowedViewModel.Reset();
    }

    public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
    {
      continuationCallback.Invoke(true);
    }
  }
}
