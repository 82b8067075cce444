/*
 * Base settings for a tree list control: the column list, the sorted column and order, a version
 * number and incremental search tuning. Every property setter raises PropertyChanged under its own
 * name. Only derived classes can create an instance. ApplySettings copies the persisted values
 * from another instance and leaves the two [XmlIgnore] search settings unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public class TreeListControlBaseSettings : INotifyPropertyChanged
    {
        private List<Column> columns;
        private int incrementalSearchDelay;
        private string sortedColumnUniqueId;
        private SortOrder sortOrder;
        private int version;
        private int itemCountThatTriggersIncrementalDelay;

        /// <summary>
        /// The defaults are Version 1, an empty Columns list, a 500 ms search delay and a threshold
        /// of 0. The last two are set through their fields; no handler can be attached during
        /// construction anyway.
        /// </summary>
        protected TreeListControlBaseSettings()
        {
            Version = 1;
            Columns = new List<Column>();
            incrementalSearchDelay = 500;
            itemCountThatTriggersIncrementalDelay = 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<Column> Columns
        {
            get
            {
                return columns;
            }
            set
            {
                columns = value;
                RaisePropertyChangedAuto();
            }
        }

        /// <summary>
        ///     Specifies how much items must be in the model in order to activate the 
        ///     incremental search delay so that it does not search item by item.
        /// </summary>
        [XmlIgnore]
        public int ItemCountThatTriggersIncrementalDelay
        {
            get
            {
                return itemCountThatTriggersIncrementalDelay;
            }
            set
            {
                itemCountThatTriggersIncrementalDelay = value;
                RaisePropertyChangedAuto();
            }
        }

        public string SortedColumnUniqueId
        {
            get
            {
                return sortedColumnUniqueId;
            }
            set
            {
                sortedColumnUniqueId = value;
                RaisePropertyChangedAuto();
            }
        }

        public SortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }
            set
            {
                sortOrder = value;
                RaisePropertyChangedAuto();
            }
        }

        public int Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                RaisePropertyChangedAuto();
            }
        }

        /// <summary>
        ///     Time in ms that the incremental search waits 
        ///     before executing the next search step.
        /// </summary>
        [XmlIgnore]
        public int IncrementalSearchDelay
        {
            get
            {
                return incrementalSearchDelay;
            }
            set
            {
                incrementalSearchDelay = value;
                RaisePropertyChangedAuto();
            }
        }

        /// <summary>
        /// Columns takes the same list reference, so both instances share one list afterwards.
        /// Changes inside that list raise no PropertyChanged, because List&lt;Column&gt; does not
        /// notify.
        /// </summary>
        protected virtual void ApplySettings(TreeListControlBaseSettings settings)
        {
            SortOrder = settings.SortOrder;
            SortedColumnUniqueId = settings.SortedColumnUniqueId;
            Columns = settings.Columns;
            Version = settings.Version;
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name; for example, the SortOrder setter
        /// raises "SortOrder". The handler is copied to a local first, so an unsubscribe between
        /// the null check and the call cannot cause a null call.
        /// </summary>
        protected void RaisePropertyChangedAuto([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
