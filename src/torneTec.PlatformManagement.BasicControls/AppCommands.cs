using System.Windows.Input;


namespace torneTec.PlatformManagement.BasicControls
{
  /// <summary>
  ///   Defines all application commands
  /// </summary>
    public static class AppCommands
    {
        /// <summary>
        /// Each command is built once when the class is first touched and gets at most one key
        /// gesture; commands without a gesture are reached only through explicit bindings.
        /// </summary>
        static AppCommands()
        {
            // Escape is the cancel gesture, so any window binding Cancel closes or aborts on
            // Escape.
            var cancelCommand = new RoutedUICommand();
            InputGesture gesture = new KeyGesture(Key.Escape);
            cancelCommand.InputGestures.Add(gesture);
            Cancel = cancelCommand;

            var refreshCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.F5);
            refreshCommand.InputGestures.Add(gesture);
            Refresh = refreshCommand;

            var okCommand = new RoutedUICommand();
            // Return triggers OK, so a focused control that handles Return itself may keep the
            // command from firing.
            gesture = new KeyGesture(Key.Return);
            okCommand.InputGestures.Add(gesture);
            OK = okCommand;

            var applyCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.A, ModifierKeys.Alt);
            applyCommand.InputGestures.Add(gesture);
            Apply = applyCommand;

            var exportCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.E, ModifierKeys.Alt);
            exportCommand.InputGestures.Add(gesture);
            Export = exportCommand;

            var importCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.I, ModifierKeys.Alt);
            importCommand.InputGestures.Add(gesture);
            Import = importCommand;

            var clearCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.Delete, ModifierKeys.Shift);
            clearCommand.InputGestures.Add(gesture);
            Clear = clearCommand;

            var helpCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.F1);
            helpCommand.InputGestures.Add(gesture);
            Help = helpCommand;

            var activateCommand = new RoutedUICommand();
            // Alt+A is also the gesture of Apply, so a window binding both commands gets two
            // commands on one key.
            gesture = new KeyGesture(Key.A, ModifierKeys.Alt);
            activateCommand.InputGestures.Add(gesture);
            Activate = activateCommand;

            var deactivateCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.D, ModifierKeys.Alt);
            deactivateCommand.InputGestures.Add(gesture);
            Deactivate = deactivateCommand;

            var selectCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.A, ModifierKeys.Control);
            selectCommand.InputGestures.Add(gesture);
            Select = selectCommand;

            //CheckedAll and DecheckedAll commands: Ctrl+S
            var checkedAll = new RoutedUICommand();
            // Ctrl+S is shared by CheckedAll and DecheckedAll, so a view handles it as one toggle
            // or binds only one of the two.
            gesture = new KeyGesture(Key.S, ModifierKeys.Control);
            checkedAll.InputGestures.Add(gesture);
            CheckedAll = checkedAll;

            var decheckedAll = new RoutedUICommand();
            gesture = new KeyGesture(Key.S, ModifierKeys.Control);
            decheckedAll.InputGestures.Add(gesture);
            DecheckedAll = decheckedAll;

            var checkedCommand = new RoutedUICommand();
            // Alt+C is shared by Checked and DeChecked in the same way as the Ctrl+S pair.
            gesture = new KeyGesture(Key.C, ModifierKeys.Alt);
            checkedCommand.InputGestures.Add(gesture);
            Checked = checkedCommand;

            var deCheckedCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.C, ModifierKeys.Alt);
            deCheckedCommand.InputGestures.Add(gesture);
            DeChecked = deCheckedCommand;

            var expandCommand = new RoutedUICommand();
            // Ctrl+Right and Ctrl+Left leave plain Right and Left to the tree's own expand and
            // collapse keys.
            gesture = new KeyGesture(Key.Right, ModifierKeys.Control);
            expandCommand.InputGestures.Add(gesture);
            Expand = expandCommand;

            var collapseCommand = new RoutedUICommand();
            gesture = new KeyGesture(Key.Left, ModifierKeys.Control);
            collapseCommand.InputGestures.Add(gesture);
            Collapse = collapseCommand;

            // SwitchView, DeleteMultiprocessor, SelectFirmwareUpdateMode and Browse get no gesture
            // and fire only from bound buttons or menus.
            var switchViewCommand = new RoutedUICommand();
            SwitchView = switchViewCommand;

            var multiprocessorCommand = new RoutedUICommand();
            DeleteMultiprocessor = multiprocessorCommand;

            var firmwareCommand = new RoutedUICommand();
            SelectFirmwareUpdateMode = firmwareCommand;

            var browseCommand = new RoutedUICommand();
            Browse = browseCommand;

            var updateFirmwareCommand = new RoutedUICommand();
            // Ctrl+F starts a firmware update, so the key is not free for a find command where
            // this one is bound.
            gesture = new KeyGesture(Key.F, ModifierKeys.Control);
            updateFirmwareCommand.InputGestures.Add(gesture);
            UpdateFirmware = updateFirmwareCommand;

            var sendWakeUpCallCommand = new RoutedUICommand();
            // Alt+S sends the wake-up call; it differs from the Ctrl+S check commands only by the
            // modifier.
            gesture = new KeyGesture(Key.S, ModifierKeys.Alt);
            sendWakeUpCallCommand.InputGestures.Add(gesture);
            SendWakeUpCall = sendWakeUpCallCommand;
        }

        /// <summary>
        /// Gets the update firmware command
        /// </summary>
        public static ICommand UpdateFirmware { get; set; }

        /// <summary>
        /// Gets the browse command
        /// </summary>
        public static ICommand Browse { get; set; }

        /// <summary>
        /// Gets the select the current firmware update mode command
        /// </summary>
        public static ICommand SelectFirmwareUpdateMode { get; set; }

        /// <summary>
        /// Gets the command to delete a multiprocessor system configuration.
        /// </summary>
        public static ICommand DeleteMultiprocessor { get; set; }

        /// <summary>
        /// Gets the command to switch to the selected view.
        /// </summary>
        public static ICommand SwitchView { get; set; }

        /// <summary>
        /// Gets the expand command
        /// </summary>
        public static ICommand Expand { get; set; }

        /// <summary>
        /// Gets the collapse command
        /// </summary>
        public static ICommand Collapse { get; set; }

        /// <summary>
        /// Gets the select command
        /// </summary>
        public static ICommand Select { get; set; }

        /// <summary>
        /// Gets the CheckedAll command
        /// </summary>
        public static ICommand CheckedAll { get; set; }

        /// <summary>
        /// Gets the DecheckedAll command
        /// </summary>
        public static ICommand DecheckedAll { get; set; }

        /// <summary>
        /// Gets the checked command
        /// </summary>
        public static ICommand Checked { get; set; }

        /// <summary>
        /// Gets the deChecked command
        /// </summary>
        public static ICommand DeChecked { get; set; }

        /// <summary>
        /// Gets the disable command
        /// </summary>
        public static ICommand Deactivate { get; set; }

        /// <summary>
        /// Gets the enable command
        /// </summary>
        public static ICommand Activate { get; set; }

        /// <summary>
        /// Gets the help command
        /// </summary>
        public static ICommand Help { get; set; }

        /// <summary>
        /// Gets the cancel command
        /// </summary>
        public static ICommand Cancel { get; set; }

        /// <summary>
        /// Gets the ok command
        /// </summary>
        public static ICommand OK { get; set; }

        /// <summary>
        /// Gets the apply command
        /// </summary>
        public static ICommand Apply { get; set; }

        /// <summary>
        ///  Gets the export command
        /// </summary>
        public static ICommand Export { get; set; }

        /// <summary>
        ///   Gets the import command
        /// </summary>
        public static ICommand Import { get; set; }

        /// <summary>
        ///   Gets the clear command
        /// </summary>
        public static ICommand Clear { get; set; }

        /// <summary>
        ///   Gets the send wake up call command
        /// </summary>
        public static ICommand SendWakeUpCall { get; set; }

        /// <summary>
        ///   Gets the refresh command
        /// </summary>
        public static ICommand Refresh{ get; set; }
    }
}
