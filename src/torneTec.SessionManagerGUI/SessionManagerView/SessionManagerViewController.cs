/*
 * Single controller that holds the main view model, the sub-views and the custom view manager, and
 * refreshes them for the selected installation set. Initialize must run first, because it stores
 * these references and sets the list sorting; TriggerInstallationSetViewUpdate reads all of them
 * and needs them non-null. Each update reassembles the data for the set, adapts the custom tabs,
 * keeps a visible tab selected and may reinitialize the preferred MATLAB.
 */
using System.Windows;
using System.Windows.Controls;
using torneTec.SessionManagerGUI.InstallationsVM;
using torneTec.SessionManagerGUI.SessionManagerView.ConnectToTornetec;
using torneTec.SessionManagerGUI.SessionManagerView.ConnectToMatlab;
using torneTec.SessionManagerGUI.SessionManagerView.Extensions;
using torneTec.SessionManagerGUI.SessionManagerView.InstallationSets;
using torneTec.SessionManagerGUI.SessionManagerView.LicenseFiles;
using torneTec.SessionManagerGUI.SessionManagerView.Products;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManagerGUI.Validator;

using torneTec.Common.Matlab;

namespace torneTec.SessionManagerGUI.SessionManagerView
{
    internal class SessionManagerViewController
    {
        /// <summary>
        /// Created lazily on first access and reused afterwards. The private constructor stops any
        /// other code from creating further instances.
        /// </summary>
        internal static SessionManagerViewController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SessionManagerViewController();
                }
                return instance;
            }
        }

        private SessionManagerViewController()
        {
            // intentionally left emtpy
        }

        private InstallationsViewModel viewModel;
        private ProductsView productsView;
        private ConnectToTornetecView connectToTornetecView;
        private LicenseFilesView licenseFilesView;
        private InstallationSetsView installationSetsView;
        private ExtensionsView extensionsView;
        private ConnectToMatlabView connectToMatlabView;
        private SessionManagerView sessionManagerView;
        private CustomViewManager customViewManager;

        /// <summary>
        /// Must be called before any update. A later call replaces every stored reference and
        /// applies the sort descriptions again.
        /// </summary>
        internal void Initialize(InstallationsViewModel viewModel, ProductsView productsView, ConnectToTornetecView connectToTornetecView,
            LicenseFilesView licenseFilesView, InstallationSetsView installationSetsView, ExtensionsView extensionsView, ConnectToMatlabView connectToMatlabView,
            SessionManagerView sessionManagerView, CustomViewManager customViewManager)
        {
            this.viewModel = viewModel;
            this.productsView = productsView;
            this.connectToTornetecView = connectToTornetecView;
            this.licenseFilesView = licenseFilesView;
            this.installationSetsView = installationSetsView;
            this.extensionsView = extensionsView;
            this.connectToMatlabView = connectToMatlabView;
            this.sessionManagerView = sessionManagerView;
            this.customViewManager = customViewManager;
            // Runs only after all fields are assigned, because it calls methods on the stored
            // views.
            SetSortingOrderOfListboxes();
        }

        internal void TriggerInstallationSetViewUpdate()
        {
            InstallationSetInfo isInfo = viewModel.SelectedInstallationSet;

            // When no set is selected, the assembly steps and the custom view adaption are
            // skipped. The tab selection and the MATLAB step below still run.
            if (isInfo != null)
            {
                // Each Assemble call receives the same selected set and rebuilds view model data
                // for it before the custom views are adapted.
                viewModel.AssembleMatlabIntegrationInfos(isInfo);
                viewModel.AssembleLicenseFileInfos(isInfo);
                viewModel.AssembleProductInfos(isInfo);
                viewModel.AssembleAppExtensionInfos(isInfo);
                viewModel.AssembleTornetecClassicInfos(isInfo);

                // adapt the custom views to the installation set
                customViewManager.AdaptCustomViewsForInstallationSet(isInfo.InstallationSet, sessionManagerView.tabControl_InstallationSetContent);
            }

            // Select the Products-tab if no tab is selected or the selected tab is not visible.
            var selectedTab = sessionManagerView.tabControl_InstallationSetContent.SelectedItem as TabItem;
            if (selectedTab == null)
            {
                sessionManagerView.tabControl_InstallationSetContent.SelectedItem = sessionManagerView.tabItem_Products;
            }
            else
            {
                // A selected tab that is Hidden or Collapsed counts as not visible and is replaced
                // by the Products tab. A visible one is kept.
                if (selectedTab.Visibility == Visibility.Visible)
                {
                    // don't switch tab if selected by user
                }
                else
                {
                    sessionManagerView.tabControl_InstallationSetContent.SelectedItem = sessionManagerView.tabItem_Products;
                }
            }

            // The preferred MATLAB is reinitialized only when there is write access to the current
            // MATLAB integration, whether or not a set is selected.
            if (PreconditionValidator.Instance.HasCurrentMatlabIntegrationWriteAccess)
            {
                // trigger Matlab collection reinitialization in case of changed installation
                ApplicationState.Instance.MatlabIntegrationManager.ReInitializePreferredMatlab();
            }
        }

        private void SetSortingOrderOfListboxes()
        {
            // Sort descriptions are set on five of the stored views; the extensions view is not
            // among them.
            licenseFilesView.SetSortDescriptions();
            productsView.SetSortDescriptions();
            connectToMatlabView.SetSortDescriptions();
            connectToTornetecView.SetSortDescriptions();
            installationSetsView.SetSortDescriptions();
        }

        /// <summary>
        /// Backing field for Instance, which stays null until first access.
        /// </summary>
        private static SessionManagerViewController instance = null;
    }
}
