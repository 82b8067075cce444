using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;

namespace torneTec.SetupGen.MasterSetup.Pages
{
    /// <summary>
    /// The main window's page: the wizard's pages in the navigation tab, the post-install choices
    /// (start the installation manager, shut down) and the disk space of the volumes.
    /// </summary>
    public partial class Release : PageBase, IContent
    {
        public Release()
        {
            InitializeComponent();
            Obj = this;
        }

        public static Release Obj { get; private set; }

        /// <summary>A volume that the selection needs lacks space.</summary>
        public static bool HasDiskSpaceErrors { get; private set; }

        protected override ModernTab LeftMainNavigationModernTab => LeftMainNavigation;

        public static void SetDiskSpaceItems(List<DiskSpaceItem> items)
        {
            HasDiskSpaceErrors = items.Any(i => i.IsRequired && i.Error);
            if (Obj != null)
            {
                Obj.DiskSpaceList.ItemsSource = items.Where(i => i.IsRequired).ToList();
            }
        }

        /// <summary>The installation manager starts afterwards only as a recorded configuration says.</summary>
        public static void ResetRunImCheckBox()
        {
            SetCheckBox(Obj?.ReleaseCbxStartIM, DialogConnector.Obj.UseRecordedDataRunIm && DialogConnector.Obj.StartInstallationManager);
        }

        public static void ResetCheckboxShutdown()
        {
            SetCheckBox(Obj?.ReleaseCbxShutdown, false);
        }

        /// <summary>After an install, modify or repair the installation manager starts by default; not after an uninstall.</summary>
        public static void SetPostInstallCheckboxRunIm()
        {
            if (!DialogConnector.Obj.UseRecordedDataRunIm)
            {
                SetCheckBox(Obj?.ReleaseCbxStartIM, DialogConnector.Obj.RunMode != InstallStateEnum.Uninstall);
            }
        }

        /// <summary>
        /// Ends the waiting for the session (its load was cancelled), on the UI thread; the main
        /// window stays only when asked.
        /// </summary>
        public static void ThreadedOnSessionLoadedCancelled(bool keepWindow)
        {
            ((DialogConnector)DialogConnector.Obj).RaiseSessionLoadedCancelled();
            if (!keepWindow)
            {
                Application.Current?.MainWindow?.Hide();
            }
        }

        private static void SetCheckBox(System.Windows.Controls.CheckBox checkBox, bool value)
        {
            if (checkBox != null)
            {
                checkBox.IsChecked = value;
                Obj.OnPostInstallCheckBoxClick(checkBox, null);
            }
        }

        private void OnPostInstallCheckBoxClick(object sender, RoutedEventArgs e)
        {
            DialogConnector.Obj.StartInstallationManager = ReleaseCbxStartIM.IsChecked == true;
            DialogConnector.Obj.ShutdownAfterInstallation = ReleaseCbxShutdown.IsChecked == true;
        }
    }
}
