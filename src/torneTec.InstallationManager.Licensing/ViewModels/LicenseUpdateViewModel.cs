/*
 * Runs the update wizard's pages by delegating to one of three update strategies, chosen anew on
 * every access from the parent's LicenseContainerInfoSource. All three are built up front, so
 * switching the source in the parent switches strategy while each keeps its own state. Parent
 * changes re-raise every property here, while changes of the shared licence containers go to the
 * current strategy only. Leaving the page depends on the strategy's answer, with failures logged
 * and treated as a refusal.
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

    /// <summary>
    /// Pages after the start page of the update wizard; every operation goes to the strategy
    /// matching the parent's LicenseContainerInfoSource (direct, file based, implicit file based),
    /// as the deactivation wizard does.
    /// </summary>
    public class LicenseUpdateViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        /// <summary>
        /// Each strategy is created once per page and kept for its lifetime; field initializers run
        /// before the base constructor.
        /// </summary>
        private readonly LicenseUpdateStrategy directLicenseUpdate = LicenseUpdateStrategy.Create(LicenseContainerInfoSource.Direct);
        private readonly LicenseUpdateStrategy fileBasedLicenseUpdate = LicenseUpdateStrategy.Create(LicenseContainerInfoSource.FileBased);
        private readonly LicenseUpdateStrategy implicitFileBasedLicenseUpdate = LicenseUpdateStrategy.Create(LicenseContainerInfoSource.ImplicitFileBased);

        public LicenseUpdateViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            // The lambda reads the current strategy when it executes, so the rescan goes to
            // whichever strategy the parent's source selects at that moment.
            this.RescanCommand = new DelegateCommand(() => this.CurrentLicenseUpdateStrategy.Rescan());
            this.ConfigureTicketVisibilityCommand = new DelegateCommand(this.ConfigureTicketVisibility);
            // Most properties here derive from the parent's source, so any parent change re-raises
            // all of them through an empty property name.
            this.ParentViewModel.PropertyChanged += (sender, args) => this.OnPropertyChanged(string.Empty);
            // Only the current strategy receives container changes; the other two do not see
            // changes made while they are not selected.
            LicenseContainers.Instance.PropertyChanged += this.LicenseContainersOnPropertyChanged;
            // Reset is sealed here, so this call runs this class's version and resets the current
            // strategy as construction ends.
            this.Reset();
        }

        internal new LicenseUpdateStartupViewModel ParentViewModel
        {
            // The as cast yields null when the parent is not a LicenseUpdateStartupViewModel.
            get { return base.ParentViewModel as LicenseUpdateStartupViewModel; }
        }

        public LicenseUpdateStrategy CurrentLicenseUpdateStrategy
        {
            get
            {
                // For an enum value outside these three cases the property returns null.
                switch (this.LicenseContainerInfoSource)
                {
                    case LicenseContainerInfoSource.Direct:
                        return this.directLicenseUpdate;
                    case LicenseContainerInfoSource.FileBased:
                        return this.fileBasedLicenseUpdate;
                    case LicenseContainerInfoSource.ImplicitFileBased:
                        return this.implicitFileBasedLicenseUpdate;
                }

                return null;
            }
        }

        public LicenseContainerInfoSource LicenseContainerInfoSource => this.ParentViewModel.LicenseContainerInfoSource;

        public override string DisplayNameFinish => this.CurrentLicenseUpdateStrategy.DisplayNameFinish;

        /// <summary>
        /// Hides the base member with new, so the value depends on the static type a caller uses;
        /// through this type a strategy that has not succeeded, finished or not, counts as failed.
        /// </summary>
        public new bool Failed => !this.CurrentLicenseUpdateStrategy.Succeeded;

        public new bool Finished => this.CurrentLicenseUpdateStrategy.Finished;

        public new string Result => this.CurrentLicenseUpdateStrategy.Result;

        public ICommand RescanCommand { get; }

        public ICommand ConfigureTicketVisibilityCommand { get; }

        public LicenseUpdateTicketVisibilityViewModel TicketVisibility { get; } = new LicenseUpdateTicketVisibilityViewModel();

        private void ConfigureTicketVisibility()
        {
            try
            {
                new ConfigureBooleanPropertiesDialog { DataContext = this.TicketVisibility }.ShowDialog();
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.ConfigureTicketVisibility));
            }
        }

        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The catch keeps an exception of a strategy from reaching whoever raised the
                // containers' event.
                this.CurrentLicenseUpdateStrategy.LicenseContainersOnPropertyChanged(sender, e);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.LicenseContainersOnPropertyChanged));
            }
        }

        protected internal sealed override void Reset()
        {
            try
            {
                this.CurrentLicenseUpdateStrategy.Reset();
                // Raised after the reset so bindings reread the strategy's values.
                this.OnPropertyChanged(string.Empty);
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.Reset));
            }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // The base handling runs first, then the current strategy gets the same navigation
            // context.
            this.CurrentLicenseUpdateStrategy.OnNavigatedTo(navigationContext);
        }

        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            try
            {
                // The parent's NextCommand is handed to the strategy with the context; the
                // callback gets the strategy's answer, true letting Prism continue the navigation
                // and false cancelling it.
                continuationCallback(this.CurrentLicenseUpdateStrategy.ConfirmNavigationRequest(navigationContext, this.ParentViewModel.NextCommand));
            }
            catch (Exception exception)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exception, nameof(this.ConfirmNavigationRequest));
                // On failure the request is still answered, with false, so the navigation is
                // cancelled rather than left waiting.
                continuationCallback(false);
            }
        }
    }
}
