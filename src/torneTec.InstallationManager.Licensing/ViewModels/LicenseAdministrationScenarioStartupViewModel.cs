/*
 * Base for every license administration wizard. It keeps the index of the current page and turns
 * Back, Next and Cancel into Prism region navigation into the fixed wizard pane. A new index is
 * adopted only once navigation reports success. Subclasses supply the ordered page names and the
 * view model for each index; the list is rebuilt on every read, so its length can change while the
 * wizard runs. Static events tell the administration view model when a scenario's view was shown
 * or its state was reset, and construction needs the ServiceLocator ready because the event
 * aggregator is resolved there.
 */
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Types;
using CommonServiceLocator;
using Prism.Commands;
using Prism.Events;
using Prism.Mef;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public abstract class LicenseAdministrationScenarioStartupViewModel : INotifyPropertyChanged, INavigationAware, IRegionMemberLifetime
    {
        #region Fields

        /// <summary>
        /// Index into States of the page last confirmed by NavigationCallback; navigation requests
        /// alone never change it.
        /// </summary>
        private int currentState;
        private readonly ICommand backCommand;
        private readonly ICommand nextCommand;
        private readonly ICommand cancelCommand;

        private bool tornetecServerAvailable;
        private readonly ICommand verifyTornetecServerCommand;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Static, so one subscriber hears every scenario; the sender is the scenario instance.
        /// </summary>
        internal static event EventHandler NavigatedTo;

        /// <summary>
        /// Raised only when Reset actually moves the index back from a nonzero value.
        /// </summary>
        internal static event EventHandler ResetExecuted;

        #endregion

        #region Constructor

        protected LicenseAdministrationScenarioStartupViewModel()
        {
            this.currentState = 0;
            this.nextCommand = new DelegateCommand(this.Next);
            this.backCommand = new DelegateCommand(this.Back);
            this.cancelCommand = new DelegateCommand(this.Cancel);

            // Manual check from the start page: it shows dialogs for both outcomes and does not
            // advance automatically.
            this.verifyTornetecServerCommand = new DelegateCommand(()=> { this.VerifyConnectionToTornetecServer(true, true, false); });


            // Listens for reset requests addressed by type; see OnRequestReset.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<RequestResetEvent>().Subscribe(OnRequestReset);

            // Re-announces the abstract visibility flag whenever the global show-all switch
            // changes.
            LicenseAdministrationViewModel.LicenseSzenarioVisibilityChanged += (sender, args) => this.OnPropertyChanged(nameof(this.IsVisibleAdministrationSzenario));
        }

        #endregion

        #region LicenseAdministrationStartupViewModel
        
        /// <summary>
        /// Written only by the server check callback; every write raises PropertyChanged, even with
        /// the same value.
        /// </summary>
        public bool TornetecServerAvailable
        {
            get
            {
                return this.tornetecServerAvailable;
            }
            private set
            {
                this.tornetecServerAvailable = value;
                this.OnPropertyChanged(nameof(this.TornetecServerAvailable));
            }
        }

        public ICommand VerifyTornetecServerCommand
        {
            get { return this.verifyTornetecServerCommand; }
        }
        #endregion

        #region LicenseAdministrationScenarioViewModel

        public abstract string DisplayName { get; }

        public bool BackEnabled
        {
            // True only for middle pages. With four pages, Back works on pages 1 and 2 but not on
            // start page 0 or closing page 3.
            get { return this.States.Count > 1 && this.currentState > 0 && this.currentState < this.States.Count - 1; }
        }
        public bool CancelEnabled
        {
            get { return this.States.Count > 1 && this.currentState > 0 && this.currentState < this.States.Count - 1; }
        }

        public bool NextEnabled
        {
            // Depends only on the page count, so Next stays available on the last page, where it
            // wraps to the start.
            get { return this.States.Count > 1; }
        }

        public string NextButtonDisplayString
        {
            get { return this.GetNextButtonDisplayString(this.currentState, this.States.Count); }
        }

        public abstract string Description { get; }

        public abstract bool IsVisibleAdministrationSzenario { get; }

        /// <summary>
        /// Keeps the view in the region after it is deactivated.
        /// </summary>
        public bool KeepAlive
        {
            get { return true; }
        }

        public ICommand BackCommand
        {
            get { return this.backCommand; }
        }

        public ICommand NextCommand
        {
            get { return this.nextCommand; }
        }

        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
        }


        /// <summary>
        /// Calls GenerateSupportedStates on each access, so a subclass whose list depends on other
        /// state is read fresh every time.
        /// </summary>
        private List<string> States
        {
            get { return this.GenerateSupportedStates(); }
        }


        #endregion

        #region private methods

        private void Back()
        {
            try
            {
                SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.Back));

                // Clamped at 0, so Back on the start page re-requests page 0.
                var newState = Math.Max(this.currentState - 1, 0);
                this.NavigateTo(newState);

                SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.Back));
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.Back));
            }
        }

        private void Next()
        {
            try
            {
                SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.Next));

                // Moves forward one page, clamped to the last index, and wraps to 0 from the last
                // page. With four pages, 1 goes to 2 and 3 goes to 0. With an empty list this
                // yields -1, which NavigateTo ignores.
                var newState = Math.Min(this.currentState + 1, this.States.Count - 1);
                if (this.currentState == this.States.Count - 1)
                {
                    newState = 0;
                }
                this.NavigateTo(newState);

                SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.Next));
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.Next));
            }
        }

        private void Cancel()
        {
            try
            {
                SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.Cancel));

                // The index is reset before navigating, so a running wizard always returns to its
                // start page. When this is the selected scenario, the ResetExecuted handler may
                // already have requested page 0 as well.
                this.Reset();
                this.NavigateTo(0);

                SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.Cancel));
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.Cancel));
            }

        }

        private void NavigationCallback(NavigationResult navigationResult)
        {
            try
            {
                // Result is a nullable bool, and only an explicit true updates the index. Refused
                // or failed navigations leave the wizard on its previous page.
                if (navigationResult.Result != null)
                {
                    SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"NavigationResult.Result.Value is '{navigationResult.Result.Value}'.", nameof(this.NavigationCallback));
                    if (navigationResult.Result.Value)
                    {
                        SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Navigated to '" + this.States[this.currentState] + "'.", nameof(this.NavigationCallback));
                        var previousStateWasLastState = this.currentState == this.States.Count - 1;
                        // The new index comes back through the "NewState" parameter set in
                        // NavigateTo, so it matches the request that succeeded.
                        this.currentState = (int)navigationResult.Context.Parameters["NewState"];
                        var currentStateIsInitialState = this.currentState == 0;

                        // This is the wrap from the last page that Next produces. The index is
                        // already 0 here, so the base Reset does nothing and raises no event; only
                        // subclass overrides clear their page models.
                        if (previousStateWasLastState && currentStateIsInitialState)
                        {
                            this.Reset();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.NavigationCallback));
            }
        }

        private void OnRequestReset(Type targetType)
        {
            // Exact type match, so a request naming a base type does not reset derived scenarios.
            if (this.GetType() == targetType)
            {
                this.Reset();
            }
        }

        #endregion

        #region protected methods

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // An empty property name, as used by NavigateTo and subclasses, tells bindings that
            // every property changed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected abstract List<string> GenerateSupportedStates();
        protected abstract object GetViewModel(int state);

        protected void VerifyConnectionToTornetecServer(bool showDialogOnSuccess, bool showDialogOnFailure, bool navigateNextOnSuccess)
        {
            GatewayAccess.VerifyConnectionToTornetecServer(showDialogOnSuccess, showDialogOnFailure, (sender, args) =>
            {
                // The flag is updated first, so the decision below reads the fresh check result.
                this.TornetecServerAvailable = (bool)args.Result;
                // Used by subclass navigation confirmation: after a refused step, a successful
                // check runs Next again.
                if (navigateNextOnSuccess && this.TornetecServerAvailable)
                {
                    this.NextCommand.Execute(null);
                }
            });
        }

        protected virtual string GetNextButtonDisplayString(int state, int stateCount)
        {
            // The last page reads "Close", the one before it "Finish", and earlier pages "Next".
            // With four pages, 0 and 1 give "Next", 2 gives "Finish" and 3 gives "Close". With no
            // pages, state 0 gives "Close".
            if (state < stateCount - 2)
            {
                return "Next";
            }
            else if (state == stateCount - 2)
            {
                return "Finish";
            }
            else return "Close";
        }

        protected internal virtual void Reset()
        {
            // Only a nonzero index is changed, so resetting on the start page raises no
            // ResetExecuted.
            if (this.currentState != 0)
            {
                this.currentState = 0;
                ResetExecuted?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void NavigateToCurrentState()
        {
            this.NavigateTo(this.currentState);
        }

        internal void NavigateTo(int newState)
        {
            try
            {
                torneTec.SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.NavigateTo));
                // Out-of-range indexes, including -1 from Next on an empty list, are dropped
                // without navigation, apart from the log entries.
                if (0 <= newState && newState < this.States.Count)
                {
                    IRegionManager manager = ServiceLocator.Current.GetInstance<IRegionManager>();

                    if (manager != null)
                    {
                        // "ViewModel" carries the object for the target page, and "NewState" the
                        // index that NavigationCallback adopts on success.
                        var parameters = new NavigationParameters
                                                                    {
                                                                        { "ViewModel", this.GetViewModel(newState) },
                                                                        { "NewState", newState }
                                                                    };

                        SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Trying to navigate to '" + this.States[newState] + "'.", nameof(this.NavigateTo));
                        // The page name is the navigation target, and completion is reported to
                        // NavigationCallback.
                        manager.RequestNavigate("InstallationManager.MainView.TabControl.LicenseAdministration.WizardPane", this.States[newState], this.NavigationCallback, parameters);

                    }

                    else
                    {
                        SessionManager.SessionManagerLogging.WriteErrorLogEntry(this.GetType(), "Failed to get an IRegionManager from ServiceLocator.", nameof(this.NavigateTo));
                    }
                    // Refreshes every binding, including button states and captions, after the
                    // request.
                    this.OnPropertyChanged(string.Empty);
                }

                torneTec.SessionManager.SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.NavigateTo));
            }
            catch (Exception ex)
            {
                SessionManager.SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, nameof(this.NavigateTo));
            }
        }
        #endregion

        #region INavigationAware

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so Prism reuses this instance instead of creating a new one.
            return true;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Lets the administration view model select this scenario when its start view is
            // shown.
            NavigatedTo?.Invoke(this, EventArgs.Empty);
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        #endregion
    }
}
