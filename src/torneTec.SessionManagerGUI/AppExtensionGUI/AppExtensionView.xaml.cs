/*
 * Collects the visible application extensions from every installation set of the session manager
 * into one flat observable list for the view. Each entry is a read-only wrapper that forwards to
 * its extension. The view builds its view model from the application's shared session manager,
 * loads the XAML, then fills the list. Update rebuilds the list from scratch, so entries are new
 * wrapper objects after each refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManagerGUI.AppExtensionGUI
{
    /// <summary>
    /// Every property except Applications reads the wrapped extension again on each get, so the
    /// values always reflect the extension's current state.
    /// </summary>
    public class AppExtItem
    {
        private IAppExtension appExt;
        public AppExtItem(IAppExtension appExt)
        {
            this.appExt = appExt;
        }

        public string Description
        {
            get
            {
                return appExt.Description;
            }
        }
        public string DisplayName
        {
            get
            {
                return appExt.DisplayName;
            }
        }
        public string RootPath
        {
            get
            {
                return appExt.RootPath;
            }
        }
        public string UniqueName
        {
            get
            {
                return appExt.UniqueName;
            }
        }
        public Version Version
        {
            get
            {
                // A new Version object is built on every read from the extension's raw version
                // value.
                return VersionHelper.CreateVersion(appExt.Version);
            }
        }

        private System.Collections.Generic.List<string> applications;
        public System.Collections.Generic.List<string> Applications
        {
            get
            {
                // The display-name list is built on first read and then cached, so later changes
                // to the extension's applications show only in a new wrapper, which ReInit
                // creates.
                if (applications == null)
                { 
                    applications = new System.Collections.Generic.List<string>();
                    foreach (var app in appExt.Applications)
                    {
                        applications.Add(app.DisplayName);
                    }
                }
                return applications;
            }
        }
    }



    public class AppExtViewModel
    {
        private InstallationSetServer sessionManager;

        private ObservableCollection<AppExtItem> appExtensions = new ObservableCollection<AppExtItem>();
        public ObservableCollection<AppExtItem> AppExtensions
        {
            get
            {
                return appExtensions;
            }

        }

        public AppExtViewModel(InstallationSetServer sessionManager)
        {
            this.sessionManager = sessionManager;
        }

        /// <summary>
        /// With a null session manager the existing list is left unchanged rather than emptied.
        /// </summary>
        internal void ReInit()
        {
            if (sessionManager != null)
            {
                // Clearing first stops repeated calls from adding duplicates; the Clear and each
                // Add raise collection-change notifications for bound controls.
                appExtensions.Clear();

                foreach (var infoSet in sessionManager.InstallationSets)
                { 
                    foreach (var appExt in infoSet.AppExtensions)
                    {
                        if (!appExt.Hidden)
                        {
                            var ext = new AppExtItem(appExt);
                            appExtensions.Add(ext);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Interaction logic for AppExtensionView.xaml
    /// </summary>
    public partial class AppExtensionView : UserControl, IUpdateView
    {
        public AppExtViewModel ViewModel
        {
            get;
            set;
        }

        public AppExtensionView()
        {
            // The view model is assigned before InitializeComponent so it already exists when the
            // XAML is loaded.
            ViewModel = new AppExtViewModel(ApplicationState.Instance.SessionManager);
            InitializeComponent();
            // The list is filled only after the components exist.
            ViewModel.ReInit();
        }


        public void Update()
        {
            // Refreshes the list by rebuilding it through ReInit.
            ViewModel.ReInit();
        }

    }
}
