/*
 * Hosts the license administration tab. It builds the list of wizard scenarios and shows it
 * through a ListCollectionView whose current item is the selected scenario. Whenever the selection
 * changes, the wizard pane is navigated to that scenario's current page. Static events feed back
 * into it: a shown page selects its scenario, a reset re-navigates the selected scenario, and the
 * show-all switch jumps back to the first entry. The selected scenario and the show-all flag are
 * static, so all instances share them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using Prism.Commands;
using Prism.Mef;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    [Export]
    public class LicenseAdministrationViewModel : INotifyPropertyChanged, INavigationAware
    {
        #region Fields

        private readonly ListCollectionView administrationSzenarios;
        /// <summary>
        /// Static, so it is shared with all scenarios, which learn of changes through the
        /// visibility event.
        /// </summary>
        private static bool showAllLicenseAdministrationSzenarios;
        private readonly ObservableCollection<LicenseAdministrationScenarioStartupViewModel> innerCollection;
        /// <summary>
        /// Static, so GetCurrentLicenseAdministrationSzenario can return it without an instance.
        /// </summary>
        private static LicenseAdministrationScenarioStartupViewModel currentSzenario;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        internal static event EventHandler LicenseSzenarioVisibilityChanged;

        #endregion

        #region Constructor

        public LicenseAdministrationViewModel()
        {
            try
            {
                // The order here is the list order. Position 0, the activation scenario, is where
                // the view returns whenever the show-all switch changes.
                this.innerCollection = new ObservableCollection<LicenseAdministrationScenarioStartupViewModel>
                                           {
                                               new LicenseActivationStartupViewModel(),
                                               new LicenseUpdateStartupViewModel(),
                                               new LicenseDeactivationStartupViewModel()
                                           };
                // The two borrowing scenarios are added only when the settings allow borrowing;
                // the others are always present.
                if (SessionManager.ApplicationSettings.SupportBorrowing)
                {
                    this.innerCollection.Add(new LicenseBorrowingStartupViewModel());
                    this.innerCollection.Add(new ReturnBorrowedStartupViewModel());
                }
                this.innerCollection.Add(new TicketInfoStartupViewModel());
                this.innerCollection.Add(new MigrationStartupViewModel());
                this.innerCollection.Add(new LegacyInstallationStartupViewModel());
                this.innerCollection.Add(new LicenseConfirmationStartupViewModel());
                this.innerCollection.Add(new LostUpdateFileStartupViewModel());
                this.innerCollection.Add(new CreateContainerStartupViewModel());

                this.administrationSzenarios = new ListCollectionView(this.innerCollection);
                // Selection drives navigation; see ListCollectionViewOnCurrentChanged and
                // CurrentSzenario.
                this.administrationSzenarios.CurrentChanged += this.ListCollectionViewOnCurrentChanged;

                LicenseSzenarioVisibilityChanged += this.OnLicenseSzenarioVisibilityChanged;

                // Page models and start view models both report navigation through the same
                // handler.
                LicenseAdministrationScenarioViewModel.NavigatedTo += this.LicenseAdministrationScenarioViewModelOnNavigatedTo;
                LicenseAdministrationScenarioStartupViewModel.NavigatedTo += this.LicenseAdministrationScenarioViewModelOnNavigatedTo;

                LicenseAdministrationScenarioStartupViewModel.ResetExecuted +=
                    this.LicenseAdministrationScenarioStartupViewModelOnResetExecuted;
            }
            catch (Exception ex)
            {
                // Construction failures are logged, not rethrown, so the collections may stay
                // unset.
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, ".ctor");
            }
        }

        #endregion

        #region LicenseAdministrationViewModel

        public string Title => "License Administration";

        public Visibility CustomTabItemHeaderVisibility => Visibility.Visible;

        public Visibility DefaultTabItemHeaderVisibility => Visibility.Collapsed;

        public ListCollectionView AdministrationSzenarios
        {
            get { return this.administrationSzenarios; }
        }

        public LicenseAdministrationScenarioStartupViewModel CurrentSzenario
        {
            get { return currentSzenario; }
            private set
            {
                // Setting the same instance does nothing. A new value is stored, announced, then
                // navigated to at its kept page index. A null value throws at that call, and the
                // caller's catch logs it.
                if (!ReferenceEquals(currentSzenario, value))
                {
                    currentSzenario = value;
                    this.OnPropertyChanged(nameof(this.CurrentSzenario));
                    currentSzenario.NavigateToCurrentState();
                }
            }
        }

        public static bool ShowAllLicenseAdministrationSzenarios
        {
            get { return showAllLicenseAdministrationSzenarios; }
            set
            {
                showAllLicenseAdministrationSzenarios = value;
                // The sender is a type rather than an instance. Every scenario and every instance
                // of this view model hears the event.
                LicenseSzenarioVisibilityChanged?.Invoke(typeof(LicenseAdministrationScenarioViewModel), EventArgs.Empty);
            }
        }

        public bool ShowAllLicenseAdministrations
        {
            get { return ShowAllLicenseAdministrationSzenarios; }
            set
            {
                ShowAllLicenseAdministrationSzenarios = value;
                // Notifies under its own name via CallerMemberName.
                this.OnPropertyChanged();
            }
        }

        #endregion

        #region private methods

        private void LicenseAdministrationScenarioStartupViewModelOnResetExecuted(object sender, EventArgs eventArgs)
        {
            // Only the selected scenario is re-navigated, now to its start page because Reset set
            // its index to 0.
            if (sender == CurrentSzenario)
            {
                CurrentSzenario.NavigateToCurrentState();
            }
        }

        private void LicenseAdministrationScenarioViewModelOnNavigatedTo(object sender, EventArgs eventArgs)
        {
            try
            {
                LicenseAdministrationScenarioStartupViewModel modelToFind = sender as LicenseAdministrationScenarioStartupViewModel;
                if (modelToFind == null)
                {
                    // A page model is mapped to its owning start view model.
                    var scenarioViewModel = sender as LicenseAdministrationScenarioViewModel;
                    if (scenarioViewModel != null)
                    {
                        modelToFind = scenarioViewModel.ParentViewModel;
                    }
                }

                // If the scenario is already selected nothing happens, so showing its pages does
                // not trigger navigation again.
                if (modelToFind != null && !ReferenceEquals(modelToFind, CurrentSzenario))
                {
                    // A hidden scenario first turns show-all on, which moves the selection to
                    // position 0. The MoveCurrentTo below therefore has to come after it to end on
                    // the wanted scenario.
                    if (!modelToFind.IsVisibleAdministrationSzenario)
                    {
                        this.ShowAllLicenseAdministrations = true;
                    }

                    this.administrationSzenarios.MoveCurrentTo(modelToFind);
                }
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.LicenseAdministrationScenarioViewModelOnNavigatedTo));
            }
        }

        private void ListCollectionViewOnCurrentChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                ICollectionView collectionView = sender as ICollectionView;
                if (collectionView != null)
                {
                    // A current item of another type, or no current item, gives null here.
                    this.CurrentSzenario = collectionView.CurrentItem as LicenseAdministrationScenarioStartupViewModel;
                }
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.ListCollectionViewOnCurrentChanged));
            }
        }

        private void OnLicenseSzenarioVisibilityChanged(object sender, EventArgs eventArgs)
        {
            // Any change of the show-all switch selects the first scenario, which navigates to it.
            this.AdministrationSzenarios.MoveCurrentToPosition(0);
        }

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal static LicenseAdministrationScenarioStartupViewModel GetCurrentLicenseAdministrationSzenario()
        {
            return currentSzenario;
        }
        #endregion

        #region INavigationAware

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            try
            {
                // The optional "TargetScenario" parameter is a Type naming the scenario to open;
                // without it nothing happens.
                var type = navigationContext.Parameters["TargetScenario"] as Type;
                if (type != null)
                {
                    foreach (LicenseAdministrationScenarioStartupViewModel model in this.innerCollection)
                    {
                        var modelType = model.GetType();
                        // Exact type match; only the first match is opened, at the page it was
                        // last on.
                        if (modelType == type)
                        {
                            // This does not select the scenario directly. Selection follows if the
                            // shown page's view model raises NavigatedTo.
                            model.NavigateToCurrentState();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.OnNavigatedTo));
            }

        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        #endregion
    }
}
