/*
 * Backs the disk space detail dialog. It starts from the dialog connector's global installation
 * path and disk space list. Whenever the folder command reports a change, it takes the command's
 * Path and asks the dialog connector for that path's list. Each property raises change
 * notification only when its value actually changes, and the short and long list views are
 * controlled by two separate visibility values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using torneTec.SetupGen.MasterSetup.Commands;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    /// <summary>
    /// Disk space detail dialog: the global installation path (its folder picker) and the space
    /// that the selection needs on each volume, as a short (required volumes) or long list.
    /// </summary>
    public class DiskSpaceDetailViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public DiskSpaceDetailViewModel()
        {
            __GlobalInstallationPath = DialogConnector.Obj.GlobalInstallationPath;
            __OpenFolderDialogCommand = new OpenFolderDialogCommand();
            ((OpenFolderDialogCommand)__OpenFolderDialogCommand).PropertyChanged += (s, e) =>
            {
                __GlobalInstallationPath = ((OpenFolderDialogCommand)s).Path;
                __DiskSpaceItems = DialogConnector.Obj.GetDiskSpace(__GlobalInstallationPath);
            };
            // The first list is requested with null rather than with the path read above.
            __DiskSpaceItems = DialogConnector.Obj.GetDiskSpace(null);
        }

        public ICommand __OpenFolderDialogCommand { get; private set; }

        private string _globalInstallationPath;

        public string __GlobalInstallationPath
        {
            get { return _globalInstallationPath; }
            set
            {
                if (Equals(_globalInstallationPath, value)) return;
                _globalInstallationPath = value;
                OnPropertyChanged();
            }
        }

        private List<DiskSpaceItem> _diskSpaceItems;

        public List<DiskSpaceItem> __DiskSpaceItems
        {
            get { return _diskSpaceItems; }
            set
            {
                // Equals compares lists by reference: a new list from GetDiskSpace always
                // notifies, even with the same items, while changing the current list in place
                // does not.
                if (Equals(_diskSpaceItems, value)) return;
                _diskSpaceItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The short list starts visible and the long one collapsed. Nothing here keeps the two
        /// opposite, so switching views means setting both.
        /// </summary>
        private Visibility _diskSpaceItemsShortVisible = Visibility.Visible;

        public Visibility __DiskSpaceItemsShortVisible
        {
            get { return _diskSpaceItemsShortVisible; }
            set
            {
                if (Equals(_diskSpaceItemsShortVisible, value)) return;
                _diskSpaceItemsShortVisible = value;
                OnPropertyChanged();
            }
        }

        private Visibility _diskSpaceItemsLongVisible = Visibility.Collapsed;

        public Visibility __DiskSpaceItemsLongVisible
        {
            get { return _diskSpaceItemsLongVisible; }
            set
            {
                if (Equals(_diskSpaceItemsLongVisible, value)) return;
                _diskSpaceItemsLongVisible = value;
                OnPropertyChanged();
            }
        }
    }
}
