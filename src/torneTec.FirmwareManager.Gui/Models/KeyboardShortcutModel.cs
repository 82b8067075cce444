/*
 * Fills a keyboard-help dialog with pairs of shortcut text and description, taken from the first
 * key gesture of each listed command. The constructor makes this model the dialog's DataContext,
 * binds OK to close it, then calls AddShortcut once per command; the call order is the order of
 * ShortcutCollection. Commands that are not RoutedUICommand or carry no KeyGesture add nothing.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using torneTec.FirmwareManager.Gui.Utils;
using torneTec.FirmwareManager.Gui.Views;

namespace torneTec.FirmwareManager.Gui.Models
{
    /// <summary>
    /// Describes the model of the keyboard shortcut view (MVVM).
    /// </summary>
    public sealed class KeyboardShortcutModel : INotifyPropertyChanged
    {
        private KeyboardShortcutWindow _view;
        /// <summary>
        /// Created once and never replaced, so the bound list relies only on the collection's
        /// change notifications, not on PropertyChanged.
        /// </summary>
        private ObservableCollection<System.Tuple<string, string>> _shortcutCollection = new ObservableCollection<System.Tuple<string, string>>();

        /// <summary>
        /// Constructor of the KeyboardShortcutModel.
        /// </summary>
        /// <param name="view">View for this Model.</param>
        public KeyboardShortcutModel(KeyboardShortcutWindow view)
        {
            _view = view;
            // DataContext is set before the list is filled; the ObservableCollection raises a
            // change notification for each later Add.
            _view.DataContext = this;

            CommandBinding cb = new CommandBinding(AppCommands.OK, OKExecuted, OKCanExecute);
            _view.CommandBindings.Add(cb);

            // Descriptions come from the resources while the shortcut text is read from the
            // command itself, so changing a command's gesture changes this list without edits
            // here.
            AddShortcut(ApplicationCommands.Help, Properties.Resources.DescriptionHelp);
            AddShortcut(AppCommands.ShowKeyboardHelp, Properties.Resources.DescriptionKeyboardHelp);
            AddShortcut(AppCommands.RegisterPlatform, Properties.Resources.DescriptionRegisterPlatform);
            AddShortcut(AppCommands.ManageRecentPlatformConfiguration, Properties.Resources.DescriptionManageRecent);
            AddShortcut(AppCommands.RefreshPlatformConfiguration, Properties.Resources.DescriptionRefreshPlatformConfiguration);
            AddShortcut(AppCommands.RefreshInterfaceConnections, Properties.Resources.DescriptionRefreshInterfaceConnection);
            AddShortcut(AppCommands.ClearSystem, Properties.Resources.DescriptionClearSystem);
            AddShortcut(AppCommands.CreateSupportInfo, Properties.Resources.DescriptionCreateSupportInfo);
            AddShortcut(AppCommands.UpdateMode, Properties.Resources.DescriptionUpdateMode);
            AddShortcut(AppCommands.RepairMode, Properties.Resources.DescriptionRepairMode);
            AddShortcut(AppCommands.OpenLogFile, Properties.Resources.DescriptionLogFile);
            AddShortcut(AppCommands.Browse, Properties.Resources.DescriptionBrowseArchive);
            AddShortcut(AppCommands.Exit, Properties.Resources.DescriptionExit);
        }

        private void AddShortcut(ICommand command, string description)
        {
            // Only a RoutedUICommand is read for InputGestures; OfType drops gestures that are not
            // KeyGesture, such as mouse gestures.
            if (command is RoutedUICommand)
            {
                var gestures = ((RoutedUICommand)command).InputGestures.OfType<KeyGesture>();
                if (gestures.Any())
                {
                    // Only the first key gesture is used, and only Alt and Control are written,
                    // Alt always first. Example: a gesture Ctrl+Alt+F5 yields the ControlKeyAlt
                    // text, "+", the ControlKeyCtrl text, "+", then "F5".
                    string input = string.Empty;
                    if (gestures.First().Modifiers.HasFlag(ModifierKeys.Alt))
                    {
                        input = input + Properties.Resources.ControlKeyAlt + "+";
                    }

                    if (gestures.First().Modifiers.HasFlag(ModifierKeys.Control))
                    {
                        input = input + Properties.Resources.ControlKeyCtrl + "+";
                    }

                    // Key.ToString gives the enum name, for example "D1" for the 1 key or
                    // "Delete".
                    input += gestures.First().Key.ToString();

                    ShortcutCollection.Add(new System.Tuple<string, string>(input, description));
                }
            }
        }

        /// <summary>
        /// ShortcutCollection (MVVM).
        /// </summary>
        public ObservableCollection<System.Tuple<string, string>> ShortcutCollection
        {
            get { return _shortcutCollection; }
        }

        /// <summary>
        /// OKCanExecute handler for OK button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void OKCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// OKExecuted handler for OK button interacting with the Model (MVVM).
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        public void OKExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog; WPF
            // throws an InvalidOperationException otherwise.
            _view.DialogResult = true;
            _view.Close();
        }

        #region Members
        /// <summary>
        /// INotifyPropertyChanged event propagation (MVVM).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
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
