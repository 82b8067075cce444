/*
 * A tree node for firmware selection that holds current and available firmware, an update flag and
 * rights flags, and installs a FirmwareItemHead as its Header. The head wraps its owning item and
 * passes property reads and writes through to it. It re-raises the item's PropertyChanged with
 * itself as sender, and relays UpdateStatus and IsUpdateableElement notifications from
 * DependencyObjectExtension's static event when they concern its own item. Items nest through
 * Items, and AllItems flattens a subtree so callers can act on every node at once.
 */
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.PlatformManagement.BasicControls.Extensions;

namespace torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware
{
    public class FirmwareItem : TreeListViewItem, INotifyPropertyChanged
    {
        internal class FirmwareItemHead : INotifyPropertyChanged
        {
            /// <summary>
            /// The owning item; every property of the head reads or writes through it, so the head
            /// keeps no state of its own.
            /// </summary>
            private readonly FirmwareItem parent;

            public FirmwareItemHead(FirmwareItem head)
            {
                this.parent = head;
                // Subscribed before the owning constructor assigns Update, so the head already
                // relays that first Update notification.
                Parent.PropertyChanged += parent_PropertyChanged;
                // DependencyObjectExtension.PropertyChanged is static, so every head receives
                // every notification raised on it; the handler keeps only those whose sender is
                // its own item.
                DependencyObjectExtension.PropertyChanged += DependencyObjectExtension_PropertyChanged;
            }

            private void DependencyObjectExtension_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "UpdateStatus":
                    case "IsUpdateableElement":
                        if(Equals(sender, Parent))
                            OnPropertyChanged(e.PropertyName);
                        break;
                }
            }

            private void parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (PropertyChanged != null)
                {
                    // Forwards the original event args unchanged but names the head as sender, so
                    // bindings on the head see changes such as Update or IsCheckBoxEnabled raised
                    // on the item.
                    PropertyChanged(this, e);
                }
            }

            public bool IsUpdateableElement
            {
                get
                {
                    return Parent.GetIsUpdateableElement();
                }
            }
            public string CurrentFirmware
            {
                get { return Parent.CurrentFirmware; }
                set { Parent.CurrentFirmware = value; }
            }
            public string AvailableFirmware
            {
                get { return Parent.AvailableFirmware; }
                set { Parent.AvailableFirmware = value; }
            }
            public bool Update
            {
                get { return Parent.Update; }
                set { Parent.Update = value; }
            }
            public string Text
            {
                get { return Parent.Text; }
                set { Parent.Text = value; }
            }

            public object UpdateStatus
            {
                get
                {
                    return Parent.GetUpdateStatus();
                }
            }

            public string Identifier
            {
                get { return Parent.Identifier; }
                set { Parent.Identifier = value; }
            }

            /// <summary>
            /// This value needs to be set in the first level of the hierarchy, because it applies to all its children.
            /// </summary>
            public bool IsCheckBoxEnabled
            {
                get 
                {
                    // Example: with IsSuperUser false, the box is enabled only while the static
                    // UpdateFirmwareControl.RepairMode is true and the item is repairable; with
                    // IsSuperUser true it is enabled in either mode. Nothing here notifies when
                    // RepairMode changes, so the control raises IsCheckBoxEnabled on each item
                    // after switching mode.
                    return Parent.IsSuperUser || (UpdateFirmwareControl.RepairMode && Parent.IsRepairable); 
                }
                // The setter writes IsSuperUser, so the value read back can differ: setting false
                // still reads true in repair mode for a repairable item.
                set { Parent.IsSuperUser = value; }
            }

            public FirmwareItem Parent
            {
                get { return parent; }
            }

            #region INotifyPropertyChanged Members

            public void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion
         
        }

        public FirmwareItem()
        {
            // Update starts true, but UpdateFirmwareControl overwrites it, from IsUpdateable or
            // with false, whenever it applies a mode.
            Header = new FirmwareItemHead(this);
            Update = true;
            IsExpanded = true;
        }

        public string CurrentFirmware { get; set; }

        /// <summary>
        /// Short helper for easy access to children.
        /// Returns this item and all children recursively.
        /// <remarks>Not part of the GUI binding.</remarks>
        /// </summary>
        public IEnumerable<FirmwareItem> AllItems
        {
            get
            {
                // Builds a new list on each read, in pre-order: a root with children A (which has
                // child A1) and B gives root, A, A1, B. Every entry in Items must be a
                // FirmwareItem, or the foreach cast throws.
                List<FirmwareItem> items = new List<FirmwareItem>();
                items.Add(this);
                foreach (FirmwareItem item in Items)
                {
                    items.AddRange(item.AllItems);
                }
                return items;
            }
        }

        public string AvailableFirmware { get; set; }

        private bool update;
        public bool Update
        {
            get { return update;}
            set
            {
                // Raises Update even when the value is unchanged; the other plain properties raise
                // nothing when set.
                update = value;
                FirePropertyChanged("Update");
            }
        }

        public string Text { get; set; }
        public string Identifier { get; set; }

        internal void FirePropertyChanged(string property)
        {
            if(PropertyChanged!=null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSuperUser { get; set; }

        public bool IsRepairable { get; set; }

        public bool IsUpdateable { get; set; }
    }
}
