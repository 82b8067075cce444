/*
 * Runs one wizard step for legacy license installation by passing each call to one of two strategy
 * objects, chosen on every access from the parent's LicenseInfoSource. The finish name, outcome
 * flags and result text are read straight from the chosen strategy, so none are stored here. Any
 * property change on the parent raises a change notice for every property, so bindings pick up a
 * switch of strategy. Reset and navigation confirmation are also passed to the strategy, and
 * exceptions from either are logged instead of thrown.
 */
using System;
using Prism.Regions;
using torneTec.SessionManager;
using torneTec.InstallationManager.Licensing.Misc;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>
    /// Step for installing legacy licenses; it forwards everything to the container-based or
    /// ticket-based strategy chosen by the parent's LicenseInfoSource.
    /// </summary>
    public sealed class LegacyInstallationViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
    {
        private readonly LegacyInstallationContainerBasedStrategy containerBasedLicenseInfo;

        private readonly LegacyInstallationTicketBasedStrategy ticketBasedLicenseInfo;

        /// <summary>
        /// Both strategies are made once and kept. Switching the source back returns the same
        /// instance, so any state a strategy holds survives a switch.
        /// </summary>
        public LegacyInstallationViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel) : base(parentViewModel)
        {
            this.containerBasedLicenseInfo = new LegacyInstallationContainerBasedStrategy();
            this.ticketBasedLicenseInfo = new LegacyInstallationTicketBasedStrategy();

            // Notifies all properties whenever the parent changes, since the active strategy
            // depends on the parent's LicenseInfoSource.
            this.ParentViewModel.PropertyChanged += this.ParentViewModelOnPropertyChanged;
        }

        public LicenseInfoSource LicenseInfoSource
        {
            get
            {
                return this.ParentViewModel.LicenseInfoSource;
            }
        }

        /// <summary>
        /// Evaluated on every access, not cached, so each delegating member follows the current
        /// source at once.
        /// </summary>
        public LegacyInstallationStrategy CurrentLegacyInstallationStrategy
        {
            get
            {
                switch (this.LicenseInfoSource)
                {
                    case LicenseInfoSource.Container:
                        return this.containerBasedLicenseInfo;
                    case LicenseInfoSource.Ticket:
                        return this.ticketBasedLicenseInfo;
                }

                // Any other source yields null, and members that use the strategy then throw.
                return null;
            }
        }

        public LegacyInstallationTicketBasedStrategy TicketBasedStrategy
        {
            get
            {
                return this.ticketBasedLicenseInfo;
            }
        }

        public LegacyInstallationContainerBasedStrategy ContainerBasedStrategy
        {
            get
            {
                return this.containerBasedLicenseInfo;
            }
        }

        internal LegacyInstallationStartupViewModel ParentViewModel
        {
            get
            {
                // Null when the parent is not a LegacyInstallationStartupViewModel.
                return base.ParentViewModel as LegacyInstallationStartupViewModel;
            }
        }

        public override string DisplayNameFinish
        {
            get
            {
                return this.CurrentLegacyInstallationStrategy.DisplayNameFinish;
            }
        }

        /// <summary>
        /// Negates the strategy's Succeeded flag rather than storing a value of its own.
        /// </summary>
        public bool Failed
        {
            get
            {
                return !this.CurrentLegacyInstallationStrategy.Succeeded;
            }
        }

        public bool Finished
        {
            get
            {
                // Returns the strategy's Finished flag.
                return this.CurrentLegacyInstallationStrategy.Finished;
            }
        }

        public string Result
        {
            get
            {
                return this.CurrentLegacyInstallationStrategy.Result;
            }
        }

        /// <summary>
        /// Always empty, as is LongDescriptionLicenseFile, so bindings to either show no text.
        /// </summary>
        public string LongDescriptionInstallationFile
        {
            get
            {
                return string.Empty;
            }
        }

        public string LongDescriptionLicenseFile
        {
            get
            {
                return string.Empty;
            }
        }

        private void ParentViewModelOnPropertyChanged(
            object sender, 
            System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // An empty property name tells bindings that every property may have changed, which
            // refreshes all the delegating getters in one notice.
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Exceptions from the strategy, or from a null strategy, are logged and swallowed, so
        /// callers never see them. A failure skips the change notice below.
        /// </summary>
        protected internal override void Reset()
        {
            try
            {
                this.CurrentLegacyInstallationStrategy.Reset();
                this.OnPropertyChanged(string.Empty);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "Reset");
            }
        }

        /// <summary>
        /// The continuation callback is invoked exactly once on every path: with the strategy's
        /// answer, or with false after an exception.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            try
            {
                // The strategy gets NextCommand so it can advance by itself after cancelling this
                // navigation.
                if (!this.CurrentLegacyInstallationStrategy.ConfirmNavigationRequest(navigationContext, this.ParentViewModel.NextCommand))
                {
                    continuationCallback(false);
                    return;
                }

                continuationCallback(true);
                return;
            }
            catch (Exception e)
            {
                // A null strategy or a null ParentViewModel, when the parent is not a
                // LegacyInstallationStartupViewModel, also ends here.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "ConfirmNavigationRequest");
                // Unlike the return step, an error here blocks navigation.
                continuationCallback(false);
            }
        }
    }
}
