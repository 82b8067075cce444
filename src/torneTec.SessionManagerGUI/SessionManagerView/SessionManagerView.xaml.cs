/*
 * Code-behind for the session manager user control. The constructor takes the installations view
 * model from the application state, sets it as DataContext and hands the named child controls,
 * itself and a view manager to the shared controller. It then registers itself as the view model's
 * View, so the view model can call Update. Loading and unloading read and save the user
 * annotations.
 */
namespace torneTec.SessionManagerGUI.SessionManagerView
{
    using System.Windows;
    using System.Windows.Controls;
	using System.ComponentModel;
    using torneTec.SessionManagerGUI.InstallationsVM;
	    

    ///<summary>SessionManagerView interaction logic</summary>
    public partial class SessionManagerView : UserControl, IUpdateView
    {
        #region Fields and Properties
        private InstallationsViewModel ViewModel { get; set; }
        private bool initializeComponentPerformed = false;
        private CustomViewManager customViewManager = new CustomViewManager();

        #endregion

        public SessionManagerView()
        {
            ViewModel = ApplicationState.Instance.MainWindowViewModel.InstallationsVM;

            InitializeComponent();

            this.DataContext = ViewModel;

            initializeComponentPerformed = true;
            SessionManagerViewController.Instance.Initialize(this.ViewModel, userControl_ProductView, userControl_ConnectToTorneTec, userControl_LicenseFilesView, userControl_InstallationSetsView,
                userControl_Extensions, userControl_ConnectToMatlab, this, this.customViewManager);
            this.ViewModel.View = this;
        }
        /// <summary>
        /// Ignored until the constructor has finished InitializeComponent, so an update cannot
        /// reach the controller while the components are still being created.
        /// </summary>
        public void Update()
        {
            if(initializeComponentPerformed)
                SessionManagerViewController.Instance.TriggerInstallationSetViewUpdate();
        }

        /// <summary>
        /// Setting Cancel keeps the window open for as long as the view model reports that it
        /// cannot close.
        /// </summary>
        internal void IsClosing(object sender, CancelEventArgs e)
        {
            if (!ViewModel.CanCloseWindow)
            {
                e.Cancel = true;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveUserAnnotations();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadUserAnnotations();
        }
    }
}
