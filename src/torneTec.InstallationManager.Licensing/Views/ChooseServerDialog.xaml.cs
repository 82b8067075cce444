/*
 * Modal window for choosing a licensing server, listed either by name or by address depending on a
 * radio button. Both lists are cached in static fields shared by every dialog instance. Initialize
 * fills them from CmServer, and InitializeAsync runs the same call on a background worker so the
 * lists can be loaded before the dialog opens. Reset marks the cache stale, so the next Initialize
 * fetches both lists again. Toggling the radio button raises a change for AvailableServers so
 * bindings pick up the other list. The button confirms the choice.
 */
using torneTec.SessionManager.Licensing;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for ChooseServerDialog.xaml
    /// </summary>
    public partial class ChooseServerDialog : Window, INotifyPropertyChanged

    {
        /// <summary>
        /// Null until Initialize first runs; AvailableServers returns null until then.
        /// </summary>
        private static string[] availableServerNames;
        private static string[] availableServerAddresses;
        /// <summary>
        /// Set by Reset so that the next Initialize refetches both lists even when they are already
        /// loaded.
        /// </summary>
        private static bool needsRefresh;

        public ChooseServerDialog()
        {
            InitializeComponent();
            // The dialog is its own binding source, so bindings resolve against AvailableServers
            // and CurrentServer on this instance.
            DataContext = this;
        }

        internal static void Reset()
        {
            needsRefresh = true;
        }

        internal static void Initialize()
        {
            // Each list is fetched only when missing or stale; the flag is cleared after both
            // checks, so one Reset leads to one refetch of both lists.
            if ((availableServerNames == null) || needsRefresh)
            {
                availableServerNames = CmServer.GetServerNames();
            }
            if ((availableServerAddresses == null) || needsRefresh)
            {
                availableServerAddresses = CmServer.GetServerAddresses();
            }
            needsRefresh = false;
        }

        internal static void InitializeAsync()
        {
            // Moves the CmServer calls off the calling thread; no completion handler is attached,
            // so callers get no signal when loading ends.
            BackgroundWorker preparationWorker = new BackgroundWorker();
            preparationWorker.DoWork += new DoWorkEventHandler(PrepareChooseServerDialogDoWork);
            preparationWorker.RunWorkerAsync();
        }

        #region Members

        private bool DisplayAddresses
        {
            get
            {
                // IsChecked is a nullable bool, and null counts as unchecked, so server names are
                // shown.
                if (RadioShowAddress.IsChecked != null)
                    return RadioShowAddress.IsChecked.Value;
                return false;
            }
        }

        public string[] AvailableServers
        {
            get
            {
                if (DisplayAddresses)
                {
                    return availableServerAddresses;
                }
                return availableServerNames;

            }
        }

        public string CurrentServer { get; set; }

        #endregion

        #region Events

        private void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            // Bindings re-read AvailableServers and get the other cached array; the first entry is
            // then selected if the new list is not empty.
            OnPropertyChanged("AvailableServers");
            if (ComboBoxAvailableServers.Items.Count > 0)
            {
                ComboBoxAvailableServers.SelectedIndex = 0;
            }
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }
        #endregion

        #region implement INotifyPropertyChanged interface
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Helper Methods
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Preselects the first server when the window opens with a non-empty list.
            if (ComboBoxAvailableServers.Items.Count > 0)
            {
                ComboBoxAvailableServers.SelectedIndex = 0;
            }
        }

        private static void PrepareChooseServerDialogDoWork(object sender, DoWorkEventArgs e)
        {
            Initialize();
        }
    }
}
