/*
 * Target path page. On the first visit of each instance, it asks DialogConnector to reset an
 * invalid target directory and shows a hint explaining either that reset or why a loaded target
 * directory is ignored. It then copies the global installation path into the view model, and
 * leaving the page logs the path held there.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    public partial class Path : ContentBase, IContent
    {
        /// <summary>
        /// This hides the base Obj and holds the most recently constructed page.
        /// </summary>
        public new static Path Obj { get; private set; }
        private bool _checkedOnce;

        public Path()
        {
            InitializeComponent();
            _checkedOnce = false;
            DataContext = new PathViewModel();
            Obj = this;
        }
        
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Later visits skip this block, so the view model keeps the path it already holds
            // instead of being reloaded.
            if (!_checkedOnce)
            {

                // The reset hint takes precedence, and the ignored-directory hint appears only
                // when a load file name was given and OnlyFixedTargetDirs is true.
                if (DialogConnector.Obj.ResetInvalidTargetDir())
                {
                    ((PathViewModel)DataContext).__PathHintVisibility = Visibility.Visible;
                    ((PathViewModel)DataContext).__PathHint = Properties.Resources.Path_has_been_set_to_default_value;
                }
                else if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName) && DialogConnector.Obj.OnlyFixedTargetDirs)
                {
                    ((PathViewModel)DataContext).__PathHintVisibility = Visibility.Visible;
                    ((PathViewModel)DataContext).__PathHint = Properties.Resources.Ignoring_TargetDirectory_all_Setups_have_unchangeable_target_directories_;
                }
                ((PathViewModel) DataContext).__GlobalInstallationPath = DialogConnector.Obj.GlobalInstallationPath;

                _checkedOnce = true;
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            Logger.Instance.LogTraceMessage("Leaving path dialog page. Current GlobalInstallationPath: '"+((PathViewModel)DataContext).__GlobalInstallationPath+"'");
        }
    }
}
