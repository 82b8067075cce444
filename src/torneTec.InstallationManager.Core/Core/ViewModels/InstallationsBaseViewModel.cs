/*
 * Builds the list of installation view models that derived view models share and routes status bar
 * requests to them. Construction fetches the InstallationSetServer, calls InitializeDecryptionApi
 * on each installation set and then wraps the set in an InstallationViewModel. It also subscribes
 * to the StatusBarRelevantSelectionChanged event, so that WriteToStatusBar runs when this instance
 * is the event's payload. The fields are static, so each construction replaces the collection and
 * server seen by every instance.
 */
using torneTec.InstallationManager.Events;
using torneTec.InstallationManager.Interfaces;
using torneTec.SessionManager;
using Prism;
using Prism.Events;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommonServiceLocator;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// Defines the ViewModel base class for all installation ViewModels
    /// </summary>
    public class InstallationsBaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Static and reassigned in every constructor call, so InnerCollection and SessionManager
        /// reflect the most recently constructed instance.
        /// </summary>
        private static InstallationSetServer sessionManager;
        private static ObservableCollection<InstallationViewModel> innerCollection;
        /// <summary>
        /// Constructor.
        /// </summary>
        public InstallationsBaseViewModel()
        {
            sessionManager = ServiceLocator.Current.GetInstance<InstallationSetServer>();
            innerCollection = new ObservableCollection<InstallationViewModel>();

            foreach (var item in sessionManager.InstallationSets)
            {
                // The decryption API is initialized before the set is wrapped, so the view model
                // is created around an initialized set.
                item.InitializeDecryptionApi();
                innerCollection.Add(new InstallationViewModel(item));
            }

            var eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();

            if (eventAggregator != null)
            {
                var statusBarRelevantSelectionChangedEvent = eventAggregator.GetEvent<StatusBarRelevantSelectionChanged>();

                if (statusBarRelevantSelectionChangedEvent != null)
                {
                    statusBarRelevantSelectionChangedEvent.Subscribe(StatusBarRelevantSelectionChanged);
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), "Could not get a StatusBarRelevantSelectionChanged event to subscribe.", ".ctor");
                }
            }
            else
            {
                SessionManagerLogging.WriteErrorLogEntry(GetType(), "Could not get an IEventAggregator instance.", ".ctor");
            }
        }

        /// <summary>
        /// List of all installaitons.
        /// </summary>
        protected static ObservableCollection<InstallationViewModel> InnerCollection
        {
            get
            {
                return innerCollection;
            }
        }

        /// <summary>
        /// Gets the session manager.
        /// </summary>
        /// <value>The session manager.</value>
        protected static InstallationSetServer SessionManager
        {
            get
            {
                return sessionManager;
            }
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void StatusBarRelevantSelectionChanged(object selectedItem)
        {
            // A reference comparison, so only the instance passed as the payload updates the
            // status bar.
            if (selectedItem == this)
            {
                WriteToStatusBar();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name; callers pass an empty string to
        /// refresh all bindings.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IStatusBarSelection
        /// <summary>
        /// Does nothing by default; derived view models override it to write their selection.
        /// </summary>
        protected virtual void WriteToStatusBar()
        {

        }
        #endregion
    }

}
