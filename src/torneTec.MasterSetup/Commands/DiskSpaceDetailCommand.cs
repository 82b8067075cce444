/*
 * Shows a disk-space detail dialog for the global installation path, in a short or long layout
 * picked by the command parameter, and hands DsModernDialog.ShowMessage a check callback for the
 * entered path. The callback transforms the path and rejects it in this order: reparse points,
 * paths failing IsValidGlobalInstallPath, folders without write access, and folders holding
 * another torneTec installation. Each rejection puts the reason into the dialog's message button
 * and logs a warning. On OK the transformed path is copied to Path, to DialogConnector.Obj, and to
 * the path page's view model when that page exists, and then the release page's disk-space items
 * are recomputed.
 */
using System.ComponentModel.DataAnnotations;
using torneTec.SetupGen.MasterSetup.Helper.FileSystem;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Dialogs;
using System.Windows;
using System.Windows.Controls;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Content.Release;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.DialogConfiguration.DataTypeAttributes;
using torneTec.SetupGen.MasterSetup.Pages;
using torneTec.SetupGen.MasterSetup.Properties;
using System.Windows.Input;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;
using Path = torneTec.SetupGen.MasterSetup.Content.Release.Path;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command indicating to show global installation path details
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class DiskSpaceDetailCommand : BaseCommand
    {
        /// <summary>
        /// Holds the transformed global installation path accepted by the last OK.
        /// </summary>
        private string _path;

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string Path
        {
            get => _path;
            set
            {
                // An unchanged value returns early, so PropertyChanged is raised only on a real
                // change.
                if (_path == value)
                {
                    return;
                }

                _path = value;
                OnPropertyChanged(nameof(Path));
            }
        }

        /// <summary>
        /// The parameter must not be null, because parameter.ToString() throws a
        /// NullReferenceException on null.
        /// </summary>
        public void Execute(object parameter)
        {
            DiskSpaceDetail detail = new DiskSpaceDetail();

            // Only the exact string "true" selects the short item list; any other value, such as
            // "True" or "false", shows the long list.
            if (
                parameter.ToString() == "true")
            {
                ((DiskSpaceDetailViewModel)detail.DataContext).__DiskSpaceItemsShortVisible = Visibility.Visible;
                ((DiskSpaceDetailViewModel)detail.DataContext).__DiskSpaceItemsLongVisible = Visibility.Collapsed;
            }
            else
            {
                ((DiskSpaceDetailViewModel)detail.DataContext).__DiskSpaceItemsShortVisible = Visibility.Collapsed;
                ((DiskSpaceDetailViewModel)detail.DataContext).__DiskSpaceItemsLongVisible = Visibility.Visible;
            }

            DsModernDialog.DefaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
            // The lambda returns true only when the path passes every check; before each false
            // return it shows the reason in BtnMessage and logs it.
            var res = DsModernDialog.ShowMessage(detail, Resources.Details_of_Global_Settings, MessageBoxButton.OKCancel, (() =>
            {
                // The checks run on the transformed path, the same form that is stored on OK.
                string selectedPath = PathTransform.GetTransformedPath(((DiskSpaceDetailViewModel)detail.DataContext).__GlobalInstallationPath);
                // The reparse-point test comes first, so such a folder is refused before validity,
                // access or installation checks are run.
                if (PathTransform.GetIsReparsePoint(selectedPath))
                {
                    DsModernDialog.BtnMessage.Content = Resources.DiskSpaceDetailCommand_Execute_Folder_is_a_reparse_point_;
                    DsModernDialog.BtnMessage.Visibility = Visibility.Visible;
                    Logger.Instance.LogWarningMessage($"Invalid Path: '{selectedPath}': {Resources.DiskSpaceDetailCommand_Execute_Folder_is_a_reparse_point_}");
                    return false;
                }
                // When IsValid fails, its ErrorMessage becomes the text shown in the dialog.
                IsValidGlobalInstallPath globalValid = new IsValidGlobalInstallPath();
                if (globalValid.IsValid(selectedPath))
                {
                    if (!ReadWriteAccess.CheckWriteAccess(selectedPath))
                    {
                        DsModernDialog.BtnMessage.Content = Resources.DiskSpaceDetailCommand_Execute_No_write_access_to_this_folder_;
                        DsModernDialog.BtnMessage.Visibility = Visibility.Visible;
                        Logger.Instance.LogWarningMessage($"Invalid Path: '{selectedPath}': {Resources.DiskSpaceDetailCommand_Execute_No_write_access_to_this_folder_}");
                        return false;
                    }

                    // Even a writable, valid folder is refused when another torneTec installation
                    // is found in it.
                    if (OtherInstallations.FindDSInstallationInPath(selectedPath))
                    {
                        DsModernDialog.BtnMessage.Content = Resources.DiskSpaceDetailCommand_Execute_Path_is_part_of_another_torneTec_installation_;
                        DsModernDialog.BtnMessage.Visibility = Visibility.Visible;
                        Logger.Instance.LogWarningMessage($"Invalid Path: '{selectedPath}': {Resources.DiskSpaceDetailCommand_Execute_Path_is_part_of_another_torneTec_installation_}");
                        return false;
                    }

                    return true;
                }

                // Reached only when IsValid returned false.
                DsModernDialog.BtnMessage.Content = globalValid.ErrorMessage;
                DsModernDialog.BtnMessage.Visibility = Visibility.Visible;
                Logger.Instance.LogWarningMessage($"Invalid Path: '{selectedPath}': {globalValid.ErrorMessage}");
                return false;
            }));
            // Any other result, such as Cancel, leaves Path and the global settings unchanged.
            if (res == MessageBoxResult.OK)
            {
                // The view model's path is read and transformed again here, because selectedPath
                // exists only inside the lambda.
                Path = torneTec.SetupGen.MasterSetup.Helper.FileSystem.PathTransform.GetTransformedPath(((DiskSpaceDetailViewModel)detail.DataContext).__GlobalInstallationPath);
                DialogConnector.Obj.GlobalInstallationPath = Path;
                // The product set list is rebuilt only when PromoteNewTargetDirToCore reports
                // true.
                if (DialogConnector.Obj.PromoteNewTargetDirToCore(Path))
                {
                    Product.SetProductSetList();
                }

                // The path page may not exist yet, so its view model is updated only when Obj is
                // set.
                if (Content.Release.Path.Obj != null)
                {
                    ((PathViewModel)Content.Release.Path.Obj.DataContext).__GlobalInstallationPath = Path;
                }

                // Disk-space items are recomputed for the new path, with GetDiskSpace called with
                // null.
                Pages.Release.SetDiskSpaceItems(DialogConnector.Obj.GetDiskSpace(null));
            }
        }
    }
}
