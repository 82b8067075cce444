/*
 * Code-behind for a firmware selection control that shows a tree of FirmwareItem nodes, switches
 * them between update and repair mode, and starts an update through UpdateFunctor. Callers load
 * nodes through FirmwareTree, which copies them into TreeList and applies the current mode. Mode
 * switches set each node's Update flag and visibility, and UpdateUpdateButtonState recomputes
 * IsFirmwareUpdateEnabled, which is what the UpdateFirmware command's CanExecute reports.
 * StatusListener hands out a callback that finds the node whose Identifier matches a Guid and sets
 * its status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using torneTec.PlatformManagement.BasicControls.Extensions;
using torneTec.PlatformManagement.BasicControls.Properties;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.HelpAccess;

namespace torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareControl.xaml
    /// </summary>
    public partial class UpdateFirmwareControl : UserControl, IHelpIDSupporter
    {
        private bool _handleUpdateCommand;        
        /// <summary>
        /// Static, so one control's mode switch affects IsCheckBoxEnabled for items in every
        /// instance, and a newly assigned FirmwareTree adopts whichever mode was set last.
        /// </summary>
        internal static bool RepairMode = false;
        private bool _isFirmwareUpdateEnabled;

        public UpdateFirmwareControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True if the UpdateFirmwareControl shall handle the AppCommands.FirmwareUpdate command.
        /// </summary>
        public bool HandleUpdateCommand
        {
            get { return _handleUpdateCommand; }
            set
            {
                _handleUpdateCommand = value;
                // Each true assignment adds another binding for the command; a false assignment
                // removes only the first binding found for it.
                if (_handleUpdateCommand)
                {
                    var cb = new CommandBinding(AppCommands.UpdateFirmware, UpdateFirmwareExecuted, UpdateFirmwareCanExecute);
                    CommandBindings.Add(cb);
                }
                else
                {
                    var cb = CommandBindings.Cast<CommandBinding>().FirstOrDefault(x => x.Command == AppCommands.UpdateFirmware);
                    if (cb != null)
                        CommandBindings.Remove(cb);
                }
            }
        }

        private void UpdateFirmwareCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Reads the cached flag rather than scanning items, so it is only as current as the
            // last UpdateUpdateButtonState call.
            e.CanExecute = IsFirmwareUpdateEnabled;
            e.Handled = true;
        }

        private void UpdateFirmwareExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            StartFirmwareUpdate();          
            e.Handled = true;
        }

        public Action<IEnumerable<FirmwareItem>> UpdateFunctor { get; set; }

        public Func<bool> AdvancedModeDelegate { get; set; }

        public IEnumerable<FirmwareItem> FirmwareTree
        {
            get
            {   
                List<FirmwareItem> items = new List<FirmwareItem>();
                foreach (FirmwareItem item in TreeList.Items)
                {
                    items.Add(item);
                }
                return items;
            }
            set
            {
                // The nodes are copied into TreeList.Items, so later changes to the source
                // collection do not reach the tree unless this setter runs again.
                TreeList.Items.Clear();
                foreach (FirmwareItem item in value)
                {
                    TreeList.Items.Add(item);
                }
                // Applying the mode resets every node's Update flag, to IsUpdateable or to false,
                // discarding flags set on the incoming items.
                if (RepairMode)
                    ActivateRepairMode();
                else
                    ActivateUpdateMode();
                UpdateLayout();
                UpdateUpdateButtonState();                
            }
        }


        public StatusListenerDelegate StatusListener
        {
            get
            {
                return StatusChanged;
            }
        }


        public bool UpdateFirmware()
        {
            // Dispatcher.Invoke runs the update synchronously on the control's UI thread, so this
            // can be called from another thread and returns StartFirmwareUpdate's result.
            return Dispatcher.Invoke(new Func<bool>(StartFirmwareUpdate));
        }
       
        internal bool StartFirmwareUpdate()
        {
            var retVal = false;
          
            var allItems = new List<FirmwareItem>();
            foreach (var item in FirmwareTree)
            {
                allItems.AddRange(item.AllItems);   
            }
            foreach (var item in allItems)
            {
                // Statuses are cleared on every node first, even when no UpdateFunctor is set and
                // nothing starts.
                item.SetUpdateStatus(string.Empty);
            }

            if (UpdateFunctor != null)
            {
                var itemsToUpdate = new List<FirmwareItem>();
                foreach (var item in FirmwareTree)
                {
                    itemsToUpdate.AddRange(item.AllItems);
                }
                // Parents and children are flattened alike, so a checked group node is passed
                // along with its checked descendants. The method returns true whenever the functor
                // was called, even with an empty list.
                var itemsToUpdateList = itemsToUpdate.FindAll(z => z.Update);            
                UpdateFunctor(itemsToUpdateList);
                retVal = true;
            }
            return retVal;
        }

   
        private void StatusChanged(Guid itemID, string status)
        {
            var allitems = new List<FirmwareItem>();
            foreach (var item in FirmwareTree)
                allitems.AddRange(item.AllItems);

            try
            {          
                // Identifier must equal Guid.ToString() exactly, which is lowercase hex with
                // hyphens and no braces; an uppercase or braced identifier never matches, and an
                // unknown ID changes nothing.
                var item = allitems.FirstOrDefault(x => !string.IsNullOrEmpty(x.Identifier) && x.Identifier.Equals(itemID.ToString()));
                if(item != null)
                    item.SetUpdateStatus(status);
            }
            catch (NullReferenceException)
            {

            }          
        }

        public void SetMode(bool repair)
        {
            if (repair)
                ActivateRepairMode();
            else
                ActivateUpdateMode();
        }

        private void ActivateRepairMode()
        {
            RepairMode = true;
            UpdateButton.Content = Properties.Resources.ButtonRepairMode;
            var items = new List<FirmwareItem>();
            foreach (FirmwareItem item in TreeList.Items)
            {
                items.AddRange(item.AllItems);
            }
            foreach (var item in items)
            {
                item.Update = false;
                // Example: a node with firmware installed but not repairable is hidden; a node
                // without CurrentFirmware stays visible only if it or a descendant is repairable,
                // so a group with one repairable child remains. Visibility.Hidden keeps the node's
                // layout space.
                if (!item.IsRepairable && !string.IsNullOrEmpty(item.CurrentFirmware))
                    item.Visibility = Visibility.Hidden;
                if(string.IsNullOrEmpty(item.CurrentFirmware))
                    if(!item.AllItems.Any(x => x.IsRepairable))
                        item.Visibility = Visibility.Hidden;

                // Raised through the item so its head relays it and the checkbox re-reads the new
                // RepairMode.
                item.FirePropertyChanged("IsCheckBoxEnabled");
            }
            // All Update flags were just cleared, so this leaves IsFirmwareUpdateEnabled false
            // until a node is checked and the state is recomputed.
            UpdateUpdateButtonState();
        }


        private void ActivateUpdateMode()
        {
            RepairMode = false;
            UpdateButton.Content = Properties.Resources.ButtonUpdateMode;
            var items = new List<FirmwareItem>();
            foreach (FirmwareItem item in TreeList.Items)
            {
                items.AddRange(item.AllItems);
            }
            foreach (var item in items)
            {
                item.Visibility = Visibility.Visible;
                item.Update = item.IsUpdateable;
                item.FirePropertyChanged("IsCheckBoxEnabled");
            }
            UpdateUpdateButtonState();
        }

        private void FirmwareItem_Selected(object sender, RoutedEventArgs e)
        {
            UpdateUpdateButtonState();
        }

        public void UpdateUpdateButtonState()
        {
            var allitems = new List<FirmwareItem>();
            foreach (FirmwareItem item in TreeList.Items)
            {
                allitems.AddRange(item.AllItems);
            }
            IsFirmwareUpdateEnabled = allitems.Any(z => z.Update);
        }

         public bool IsFirmwareUpdateEnabled
        {
            get { return _isFirmwareUpdateEnabled; }
            set
            {
                // No change notification is raised; the command picks the value up only when WPF
                // re-queries CanExecute.
                _isFirmwareUpdateEnabled = value;               
            }
        }

         /// <summary>
         /// gets the HelpID. 
         /// </summary>
         /// <value></value>
         public int HelpID
         {
             get { return Convert.ToInt32(PlatformManagementHelpIDs.IDS_HELP_FIRMWARE_SELECTION_DIALOG); }
         }         

         private void TreeList_KeyUp(object sender, KeyEventArgs e)
         {
             switch (e.Key)
             {
                 case Key.Space:
                     {
                         var item = TreeList.SelectedItem as FirmwareItem;
                         if (item != null)
                         {
                             // Space toggles the selected node only when the current mode allows
                             // it: repairable nodes in repair mode, updateable nodes in update
                             // mode. IsFirmwareUpdateEnabled is not recomputed here.
                             if ((item.IsRepairable && RepairMode) || (item.IsUpdateable && !RepairMode))
                             {
                                 item.Update = !item.Update;
                             }
                         }
                     }
                     break;
             }
         }
    }
}
