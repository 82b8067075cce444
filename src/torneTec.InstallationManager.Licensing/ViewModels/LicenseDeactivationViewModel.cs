/*
 * Drives the license deactivation step of the administration scenario by delegating to one of
 * three strategies, chosen on every access by the parent's LicenseContainerInfoSource. The result
 * properties, report creation, container change notifications, reset, navigation arrival and
 * navigation confirmation all go to whichever strategy is current. Any property change on the
 * parent raises a change for every property here, so bindings re-read the strategy-derived values
 * after the source switches. A separate ticket visibility model is edited through a modal dialog.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using torneTec.InstallationManager.Licensing.Models;
    using torneTec.InstallationManager.Licensing.Misc;
    using torneTec.InstallationManager.Views;
    using torneTec.SessionManager;
    using Prism.Commands;
    using Prism.Regions;
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using SM = torneTec.SessionManager;

    public class LicenseDeactivationViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        /// <summary>
        /// Each strategy is built once per view model and keeps its own state, so switching the
        /// source away and back returns to the same object. Field initializers run before the base
        /// constructor, so all three exist before the constructor body calls Reset.
        /// </summary>
        private readonly LicenseDeactivationStrategy directLicenseDeactivation = LicenseDeactivationStrategy.Create(LicenseContainerInfoSource.Direct);
        private readonly LicenseDeactivationStrategy fileBasedLicenseDeactivation = LicenseDeactivationStrategy.Create(LicenseContainerInfoSource.FileBased);
        private readonly LicenseDeactivationStrategy implicitFileBasedLicenseDeactivation = LicenseDeactivationStrategy.Create(LicenseContainerInfoSource.ImplicitFileBased);

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseDeactivationViewModel"/> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        public LicenseDeactivationViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            this.CreateReportCommand = new DelegateCommand(this.CreateReport);
            this.ConfigureTicketVisibilityCommand = new DelegateCommand(this.ConfigureTicketVisibility);

            this.ParentViewModel.PropertyChanged += this.ParentViewModelOnPropertyChanged;
            LicenseContainers.Instance.PropertyChanged += this.LicenseContainersOnPropertyChanged;
            this.Reset();
        }

        /// <summary>
        /// Hides the base property with a narrower type through an as cast; it yields null when the
        /// parent passed in is not a LicenseDeactivationStartupViewModel.
        /// </summary>
        internal new LicenseDeactivationStartupViewModel ParentViewModel
        {
            get { return base.ParentViewModel as LicenseDeactivationStartupViewModel; }
        }

        /// <summary>
        /// Evaluated on each read, so it follows the parent's current source with no cached copy. A
        /// value other than the three listed falls through to null.
        /// </summary>
        public LicenseDeactivationStrategy CurrentLicenseDeactivationStrategy
        {
            get
            {
                switch (this.LicenseContainerInfoSource)
                {
                    case LicenseContainerInfoSource.Direct:
                        return this.directLicenseDeactivation;
                    case LicenseContainerInfoSource.FileBased:
                        return this.fileBasedLicenseDeactivation;
                    case LicenseContainerInfoSource.ImplicitFileBased:
                        return this.implicitFileBasedLicenseDeactivation;
                }

                return null;
            }
        }

        public ICommand CreateReportCommand { get; }

        public LicenseContainerInfoSource LicenseContainerInfoSource => this.ParentViewModel.LicenseContainerInfoSource;

        public override string DisplayNameFinish => this.CurrentLicenseDeactivationStrategy.DisplayNameFinish;
        /// <summary>
        /// Failed is simply the negation of the current strategy's Succeeded flag.
        /// </summary>
        public bool Failed => !this.CurrentLicenseDeactivationStrategy.Succeeded;
        public bool Finished => this.CurrentLicenseDeactivationStrategy.Finished;
        public string Result => this.CurrentLicenseDeactivationStrategy.Result;
        public ICommand ConfigureTicketVisibilityCommand { get; }

        private void ParentViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // An empty property name tells WPF bindings that every property changed. This
            // refreshes DisplayNameFinish, Failed, Finished and Result after the parent switches
            // its source.
            this.OnPropertyChanged(string.Empty);
        }

        #region Create Report
        /// <summary>
        /// Exceptions from the strategy are logged rather than rethrown, so the command returns
        /// normally to its caller.
        /// </summary>
        private void CreateReport()
        {
            try
            {
                this.CurrentLicenseDeactivationStrategy.CreateReport();
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.CreateReport));
            }
        }
        #endregion

        #region Visibility
        /// <summary>
        /// Created once with the view model, so values edited in the dialog stay on the same
        /// instance when the dialog is opened again.
        /// </summary>
        public LicenseDeactivationTicketVisibilityViewModel TicketVisibility { get; } = new LicenseDeactivationTicketVisibilityViewModel();

        private void ConfigureTicketVisibility()
        {
            try
            {
                // The dialog edits TicketVisibility directly through its DataContext, and
                // ShowDialog blocks until the user closes it.
                ConfigureBooleanPropertiesDialog configureBooleanPropertiesDialog = new ConfigureBooleanPropertiesDialog { DataContext = this.TicketVisibility };
                configureBooleanPropertiesDialog.ShowDialog();
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.ConfigureTicketVisibility));
            }
        }
        #endregion

        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only the current strategy hears about container changes; the other two do not
                // receive this event while they are inactive.
                this.CurrentLicenseDeactivationStrategy.LicenseContainersOnPropertyChanged(sender, e);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.LicenseContainersOnPropertyChanged));
            }
        }
        #region Reset

        /// <summary>
        /// Sealed, so the call from the constructor cannot reach a derived override. Only the
        /// current strategy is reset, and the other two keep their state.
        /// </summary>
        protected internal sealed override void Reset()
        {
            try
            {
                this.CurrentLicenseDeactivationStrategy.Reset();

                // Raised after the reset so the view picks up the strategy's cleared values.
                this.OnPropertyChanged(string.Empty);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, methodName: nameof(this.Reset));
            }
        }
        #endregion

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // The base handling runs first, and then the current strategy receives the same
            // navigation context.
            this.CurrentLicenseDeactivationStrategy.OnNavigatedTo(navigationContext);
        }

        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            try
            {
                // The strategy decides whether leaving is allowed, given the parent's NextCommand.
                // Prism keeps the user on this view when the callback receives false.
                if (!this.CurrentLicenseDeactivationStrategy.ConfirmNavigationRequest(navigationContext, this.ParentViewModel.NextCommand))
                {
                    continuationCallback(false);
                    return;
                }

                continuationCallback(true);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.ConfirmNavigationRequest));
                // An exception counts as a refusal, so a failed check keeps navigation on this
                // view.
                continuationCallback(false);
            }

        }
    }
}
