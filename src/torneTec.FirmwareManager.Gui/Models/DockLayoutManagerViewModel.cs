/*
 * Keeps two bindable flags, IsPropertiesBarVisible and IsLogBarVisible, in step with whether the
 * dock items named "PropertiesPanel" and "LogPanel" are open in a DevExpress DockLayoutManager.
 * The flags change in three ways: the manager's DockItemClosed and DockItemRestored events, a
 * ToggleControlBarVisibility command bound on the main window that closes or restores one panel
 * through the DockController, and RestoreLayout, which reads ClosedPanels after loading a saved
 * XML layout. Panels are looked up by those names with FindName on the main window, so both names
 * must match the XAML.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;

namespace torneTec.FirmwareManager.Gui.Models
{
    /// <summary>
    /// Describes the model of the Docking view model (MVVM).
    /// </summary>
    public class DockLayoutManagerViewModel : INotifyPropertyChanged
    {
        private DockLayoutManager _dockLayoutManager;
        private Window _mainWindow;
        /// <summary>
        /// Both start true and stay so until a closed event or a restored layout reports a closed
        /// panel.
        /// </summary>
        private bool _isPropertiesBarVisible = true;
        private bool _isLogBarVisible = true;

        /// <summary>
        /// Constructor of the DockLayoutManagerViewModel.
        /// </summary>
        /// <param name="dockLayoutManager">Docking manager.</param>
        /// <param name="mainWindow">Main window.</param>
        public DockLayoutManagerViewModel(DockLayoutManager dockLayoutManager, Window mainWindow)
        {
            _dockLayoutManager = dockLayoutManager;
            _mainWindow = mainWindow;

            // The command is bound on the main window rather than on the dock manager, so it
            // handles the command when raised from any element inside that window.
            CommandBinding cb = new CommandBinding(AppCommands.ToggleControlBarVisibility, CommandExecuted, CommandCanExecute);
            _mainWindow.CommandBindings.Add(cb);
            // Subscribing to the manager's events means panels closed or restored by any route
            // through the manager update the flags, not only those toggled by the command.
            _dockLayoutManager.DockItemClosed += DockLayoutManager_DockItemClosed;
            _dockLayoutManager.DockItemRestored += DockLayoutManager_DockItemRestored;
        }

        /// <summary>
        /// Property for the dockmanager (MVVM).
        /// </summary>
        public DockLayoutManager LayoutManager
        {
            get { return _dockLayoutManager; }
        }

        /// <summary>
        /// Property for the visibility of the properties bar (MVVM).
        /// </summary>
        public bool IsPropertiesBarVisible
        {
            get { return _isPropertiesBarVisible; }
            set
            {
                _isPropertiesBarVisible = value;
                OnPropertyChanged("IsPropertiesBarVisible");
            }
        }

        /// <summary>
        /// Property for the visibility of the log bar (MVVM).
        /// </summary>
        public bool IsLogBarVisible
        {
            get { return _isLogBarVisible; }
            set
            {
                _isLogBarVisible = value;
                OnPropertyChanged("IsLogBarVisible");
            }
        }

        /// <summary>
        /// Saves the layout.
        /// </summary>
        /// <param name="path">Path to where to save the layout.</param>
        public void SaveLayout(string path)
        {
            // Only the dock arrangement is written; the two flags are not saved, and RestoreLayout
            // derives them again from ClosedPanels.
            LayoutManager.SaveLayoutToXml(path);
        }

        /// <summary>
        /// Restores the layout.
        /// </summary>
        /// <param name="path">Path where the layout is saved.</param>
        public void RestoreLayout(string path)
        {
            LayoutManager.RestoreLayoutFromXml(path);
            // After loading, each flag is recomputed from ClosedPanels so it matches the loaded
            // layout; if a name is not found or is not a BaseLayoutItem, that flag keeps its
            // previous value.
            var item = _mainWindow.FindName("PropertiesPanel") as BaseLayoutItem;
            if (item != null)
            {
                IsPropertiesBarVisible = !_dockLayoutManager.ClosedPanels.Contains(item);
            }
            item = _mainWindow.FindName("LogPanel") as BaseLayoutItem;
            if (item != null)
            {
                IsLogBarVisible = !_dockLayoutManager.ClosedPanels.Contains(item);
            }

        }

        private void DockLayoutManager_DockItemRestored(object sender, ItemEventArgs e)
        {
            if (e.Item != null)
            {
                // string.Equals compares ordinally and case-sensitively, so only items named
                // exactly PropertiesPanel or LogPanel change a flag; any other item is ignored.
                if (string.Equals(e.Item.Name, "PropertiesPanel"))
                {
                    IsPropertiesBarVisible = true;
                }
                else if (string.Equals(e.Item.Name, "LogPanel"))
                {
                    IsLogBarVisible = true; 
                }
            }
        }

        /// <summary>
        /// Mirror of the restored handler: closing a matching panel sets its flag to false.
        /// </summary>
        private void DockLayoutManager_DockItemClosed(object sender, DockItemClosedEventArgs e)
        {
            if (e.Item != null)
            {
                if (string.Equals(e.Item.Name, "PropertiesPanel"))
                {
                    IsPropertiesBarVisible = false;
                }
                else if (string.Equals(e.Item.Name, "LogPanel"))
                {
                    IsLogBarVisible = false;
                }
            }
        }

        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Equals(object, object) uses string value equality when the parameter is a string, so
            // "Properties" and "Log" enable the command; any other parameter, including null,
            // leaves CanExecute false. Handled is set in every case, so the query is not routed
            // further.
            if (Equals(e.Parameter, "Properties"))
            {
                e.CanExecute = true;
            }
            else if (Equals(e.Parameter, "Log"))
            {
                e.CanExecute = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Toggles one panel: if it is in ClosedPanels it is restored, otherwise closed. The flags
        /// are not written here; they change in the DockItemClosed and DockItemRestored handlers.
        /// Example: with the log panel open, parameter "Log" leads to Close on LogPanel.
        /// </summary>
        private void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // handle Properties
            if (Equals(e.Parameter, "Properties"))
            {
                var item = _mainWindow.FindName("PropertiesPanel") as BaseLayoutItem;
                if (item != null)
                {
                    if (_dockLayoutManager.ClosedPanels.Contains(item))
                    {
                        _dockLayoutManager.DockController.Restore(item);
                    }
                    else
                    {
                        _dockLayoutManager.DockController.Close(item);
                    }
                }
            }
            else if (Equals(e.Parameter, "Log"))
            {
                var item = _mainWindow.FindName("LogPanel") as BaseLayoutItem;
                if (item != null)
                {
                    if (_dockLayoutManager.ClosedPanels.Contains(item))
                    {
                        _dockLayoutManager.DockController.Restore(item);
                    }
                    else
                    {
                        _dockLayoutManager.DockController.Close(item);
                    }
                } 
            }
        }

        #region Members

        /// <summary>
        /// INotifyPropertyChanged event propagation (MVVM).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, so the setters work before any
        /// binding exists.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
