/*
 * Base for the page view models behind a scenario's start page. It holds the Failed, Finished and
 * Result outcome values that pages bind to, and keeps a link back to the owning start view model.
 * A static NavigatedTo event lets the administration view model select the owning scenario when
 * one of these pages is shown.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Prism.Commands;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public abstract class LicenseAdministrationScenarioViewModel : INavigationAware, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; the administration view model follows it to map a page back
        /// to its scenario.
        /// </summary>
        private readonly LicenseAdministrationScenarioStartupViewModel parentViewModel;
        private bool failed;
        private bool finished;
        private string result;

        #endregion

        #region Constructor

        protected LicenseAdministrationScenarioViewModel(LicenseAdministrationScenarioStartupViewModel parentViewModel)
        {
            this.parentViewModel = parentViewModel;
        }

        #endregion

        #region LicenseAdministrationScenartioViewModel

        public abstract string DisplayNameFinish { get; }

        public bool Failed
        {
            get { return this.failed; }
            protected set
            {
                // Only a real change notifies. Succeeded and DisplayNameFinish are notified along
                // with it because both depend on this flag.
                if (this.failed != value)
                {
                    this.failed = value;
                    this.OnPropertyChanged(nameof(this.Failed));
                    this.OnPropertyChanged(nameof(this.DisplayNameFinish));
                    this.OnPropertyChanged(nameof(this.Succeeded));
                }
            }
        }

        public bool Succeeded
        {
            // Plain negation, so a page that has not failed, including a fresh one, reports
            // success.
            get { return !this.Failed; }
        }

        public bool Finished
        {
            get { return this.finished; }
            // Unlike Failed, every write notifies, even with an unchanged value.
            protected set
            {
                this.finished = value;
                this.OnPropertyChanged(nameof(this.Finished));
            }
        }

        public string Result
        {
            get { return this.result; }
            protected set
            {
                this.result = value;
                this.OnPropertyChanged(nameof(this.Result));
            }
        }

        internal LicenseAdministrationScenarioStartupViewModel ParentViewModel
        {
            get { return this.parentViewModel; }
        }

        /// <summary>
        /// Called from the owning start view model's Reset, after it has reset its own index.
        /// </summary>
        protected internal abstract void Reset();

        #endregion

        #region INavigationAware, INotifyPropertyChanged

        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Static, so one event serves all page models; the sender is the page model.
        /// </summary>
        internal static event EventHandler NavigatedTo;

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (NavigatedTo != null)
            {
                NavigatedTo(this, EventArgs.Empty);
            }
        }
        
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
        /// <summary>
        /// Reads the current journal entry of the wizard pane region. Any failure, such as a
        /// missing region or region manager, is logged and gives null.
        /// </summary>
        internal static IRegionNavigationJournalEntry CurrentNavigationJournalEntry
        {
            get
            {
                try
                {
                    var manager = CommonServiceLocator.ServiceLocator.Current.GetInstance<IRegionManager>();
                    return manager.Regions["InstallationManager.MainView.TabControl.LicenseAdministration.WizardPane"].NavigationService.Journal.CurrentEntry;
                }
                catch (Exception ex)
                {
                    SessionManager.SessionManagerLogging.WriteExceptionLogEntry(typeof(LicenseAdministrationScenarioViewModel), true, ex, nameof(CurrentNavigationJournalEntry));
                }
                return null;
            }
        }
    }
}
