using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.BasicDotNetControls
{
    /// <summary>
    /// The class implements a sequence editor that allows seamless moving of sequence of items between two list boxes with one serving as the source where the items are available 
    /// and the other in which the selected items reside. The sequence editor(control), can be used with items of any type 
    /// </summary>
    /// <typeparam name="T">Type that could define items of any type </typeparam>
    [ToolboxBitmap("SequenceEditorBasicControl.bmp")]
    public class SequenceEditorBasicControl<T> : UserControl
    {
        int minControlWidth;
        int minControlHeight;
        #region Member Variables

        // Dictionary that stores the correspondence between item and ListViewItem 
        private Dictionary<T, ListViewItem> listViewItemsDictionary;

        // List that stores the available items
        private List<ListViewItem> availableItemList;

        // List that stores the selected items
        private List<ListViewItem> selectedItemList;

        /// <summary>
        /// The default limit is 1, so without configuration each add replaces the current
        /// selection.
        /// </summary>
        private int maximumLength = 1;

        /// <summary>
        /// Functor that is called when "Apply" button is clicked
        /// </summary>
        private VoidFunctor onApplyFunctor;

        /// <summary>
        /// Functor that is called when "Cancel" button is clicked
        /// </summary>
        private VoidFunctor onCancelFunctor;

        /// <summary>
        /// Functor that is called to get the item name, when the items are dynamically built
        /// </summary>
        private Functor<T, string> itemNameFunctor;

        /// <summary>
        /// Image list that stores images for available items
        /// </summary>
        private ImageList imageListAvailableItems;

        /// <summary>
        /// Image list that stores images for selected items
        /// </summary>
        private ImageList imageListSelectedItems;

        /// <summary>
        /// Functor that is called to get the item image, when the items are dynamically built
        /// </summary>
        private Functor<T, Image> itemImageFunctor;

        /// <summary>
        /// Functor that is called to get the refreshed available items
        /// </summary>
        private Functor<IEnumerable<T>> setAvailableItemsFunctor;

        /// <summary>
        /// Functor that is called to get the refreshed 'selected items' wrt the object
        /// </summary>
        private Functor<object, IEnumerable<T>> setSelectedItemsFunctor2;

        /// <summary>
        /// Functor that is called before the dialog is closed, usually executed when 'Apply' is clicked,
        /// to set the modified 'selected items' wrt the object
        /// </summary>
        private Functor<IEnumerable<T>, object> getSelectedItemsFunctor2;

        // Items available in ListviewAvailableItems after user has made the required changes
        private List<T> modifiedAvailableItemsList = new List<T>();

        // Items available in ListviewSelectedItems after user has made the required changes
        private List<T> modifiedSelectedItemsList = new List<T>();

        /// <summary>
        /// Thread to refresh all lists. This is called asynchronously
        /// </summary>
        private Thread refreshThread;

        /// <summary>
        /// Thread to refresh the available items list. This is called asynchronously
        /// </summary>
        private Thread refreshAvailableItemsListThread;

        /// <summary>
        /// Thread to refresh the selected items list. This is called asynchronously
        /// </summary>
        private Thread refreshSelectedItemsListThread;

        /// <summary>
        /// Event to stop the thread 'refresh' to be locked. This is used to indicate the destructor
        /// and the 'refeshThreadTask' that it has come out of the lock
        /// </summary>
        private EventWaitHandle eventRefreshThreadReceived = new AutoResetEvent(false);

        // These items are repeatedly marked n unmarked during refresh
        private List<T> obsoleteItemsList = new List<T>();
        private EventWaitHandle eventReceived = new AutoResetEvent(false);
        const string NameNotFound = "Name not found";
        /// <summary>
        /// This is the batch size for AddRange on the available list view. It bounds how many items
        /// each cross-thread Invoke adds at a time.
        /// </summary>
        private const int FeasibleItemCountToAdd = 500;

        private Functor<IEnumerable<T>> setSelectedItemsFunctor;

        /// <summary>
        /// Functor used to get the add button image from the client application
        /// </summary>
        private Functor<Image> addImageFunctor;

        /// <summary>
        /// Functor used to get the remove button image from the client application
        /// </summary>
        private Functor<Image> removeImageFunctor;

        private const String AddButtonText = "+";
        private const String RemoveButtonText = "-";

        Thread filterThread;

        Boolean bFilterTextChanged;

        Boolean bStop;

        #endregion

        #region Constructor

        /// <summary>
        /// The basic initialisation part (defining the layout of the different control elements) was taken from the designer file
        /// </summary>
        public SequenceEditorBasicControl()
        {
            InitializeComponent();

            availableItemList = new List<ListViewItem>();
            selectedItemList = new List<ListViewItem>();
            listViewItemsDictionary = new Dictionary<T, ListViewItem>();

            imageListAvailableItems = new ImageList();
            imageListSelectedItems = new ImageList();

            this.listViewAvailableItems.SmallImageList = imageListAvailableItems;
            this.listViewSelectedItems.SmallImageList = imageListSelectedItems;

            // These items are visible if the text they carry is larger than the column width
            this.listViewSelectedItems.ShowItemToolTips = true;
            this.listViewAvailableItems.ShowItemToolTips = true;

            // The designer size is recorded as the minimum. ControlSizeFunctor can only enlarge
            // each dimension beyond it, independently.
            minControlHeight = this.Height;
            minControlWidth = this.Width;
            ResetControlSize();
            // The refresh gate starts open. Without this Set, the first call to Refresh,
            // RefreshAvailableItemsList or RefreshSelectedItemsList would wait on the event
            // indefinitely.
            eventRefreshThreadReceived.Set();
            SetAvailableListViewColumnWidth();
        }

        #endregion

        #region Functions

        #region PublicFunctions

        /// <summary>
        /// Gets or sets the maximum number of items allowed in the selected items list. 
        /// Any negative value will be ignored
        /// </summary>
        [Category("SequenceEditor")]
        [Description("Get or set the maximum number of items allowed in the selected items list")]
        [Browsable(true)]
        public int MaximumLength
        {
            get
            {
                return this.maximumLength;
            }

            set
            {
                // negative values will be ignored    
                if (0 > value)
                {
                    return;
                }
                maximumLength = value;
            }
        }

        /// <summary>
        /// Label for the 'filter' control
        /// </summary>
        [Category("SequenceEditor")]
        [Description("Get or set a label for the Filter control.")]
        [Browsable(true)]
        public string LabelForFilterControl
        {
            get
            {
                return this.labelFilter.Text;
            }

            set
            {
                this.labelFilter.Text = value;
            }
        }

        /// <summary>
        /// Label for the action button
        /// </summary>
        [Category("SequenceEditor")]
        [Description("Get or set a label for the 'Action' control")]
        [Browsable(true)]
        public string ActionLabel
        {
            get
            {
                return labelAction.Text;
            }

            set
            {
                labelAction.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the functor that is called when "Apply" button is clicked
        /// </summary>
        [Browsable(false)]
        public VoidFunctor OnApplyFunctor
        {
            get
            {
                return onApplyFunctor;
            }

            set
            {
                onApplyFunctor = value;
            }
        }

        /// <summary>
        /// Gets or sets the functor that is called when "Cancel" button is clicked
        /// </summary>
        [Browsable(false)]
        public VoidFunctor OnCancelFunctor
        {
            get
            {
                return onCancelFunctor;
            }

            set
            {
                onCancelFunctor = value;
            }
        }

        /// <summary>
        /// Gets or sets the functor that is called to get the item name, when the items are dynamically built
        /// </summary>
        [Browsable(false)]
        public Functor<T, string> ItemNameFunctor
        {
            get
            {
                return itemNameFunctor;
            }

            set
            {
                itemNameFunctor = value;
            }
        }

        /// <summary>
        /// Gets or sets the functor that is called to get the item image, when the items are dynamically built
        /// </summary>
        [Browsable(false)]
        public Functor<T, Image> ItemImageFunctor
        {
            get
            {
                return itemImageFunctor;
            }

            set
            {
                itemImageFunctor = value;
            }
        }

        /// <summary>
        /// Sets the functor that is called to get the refreshed available items
        /// </summary>
        [Browsable(false)]
        public Functor<IEnumerable<T>> SetAvailableItemsFunctor
        {
            set
            {
                setAvailableItemsFunctor = value;
            }
        }

        /// <summary>
        /// Get the list of modified 'available items'. This list will have to be 
        /// fetched by the client application before the dialog closes
        /// </summary>
        /// <returns>The modified list of available items</returns>
        public IEnumerable<T> GetModifiedAvailableItems()
        {
            return modifiedAvailableItemsList;
        }

        /// <summary>
        /// Gets or sets the functor that is called to get the refreshed 'selected items' wrt the object
        /// </summary>
        public Functor<object, IEnumerable<T>> SetSelectedItemsFunctor2
        {
            get
            {
                return setSelectedItemsFunctor2;
            }

            set
            {
                setSelectedItemsFunctor2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the functor that is called before the dialog is closed, usually executed when 'Apply' is clicked,
        /// to set the modified 'selected items' wrt the object
        /// </summary>
        public Functor<IEnumerable<T>, object> GetSelectedItemsFunctor2
        {
            get
            {
                return getSelectedItemsFunctor2;
            }

            set
            {
                getSelectedItemsFunctor2 = value;
            }
        }

        /// <summary>
        /// Overrides the refresh of the Window
        /// </summary>
        public override void Refresh()
        {
            if ((null != refreshThread) && (refreshThread.IsAlive))
            {
                // Aborting a running refresh task stops it before it reaches its final Set.
                // Setting the event here hands the turn to the task started next, so it is not
                // left waiting forever.
                refreshThread.Abort();
                eventRefreshThreadReceived.Set();
            }
            refreshThread = new Thread(RefreshThreadTask);
            refreshThread.Start();
        }

        /// <summary>
        /// Refresh method that refreshes the available items list
        /// </summary>
        public void RefreshAvailableItemsList()
        {
            if ((null != refreshAvailableItemsListThread) && (refreshAvailableItemsListThread.IsAlive))
            {
                refreshAvailableItemsListThread.Abort();
                eventRefreshThreadReceived.Set();
            }
            refreshAvailableItemsListThread = new Thread(RefreshAvailableItemsListThreadTask);
            refreshAvailableItemsListThread.Start();
        }

        /// <summary>
        /// Refresh method that refreshes the selected items list
        /// </summary>
        public void RefreshSelectedItemsList()
        {
            if ((null != refreshSelectedItemsListThread) && (refreshSelectedItemsListThread.IsAlive))
            {
                refreshSelectedItemsListThread.Abort();
                eventRefreshThreadReceived.Set();
            }
            refreshSelectedItemsListThread = new Thread(RefreshSelectedItemsListThreadTask);
            refreshSelectedItemsListThread.Start();
        }

        /// <summary>
        /// Sets the functor used to get the refreshed 'selected items'
        /// </summary>
        [Browsable(false)]
        public Functor<IEnumerable<T>> SetSelectedItemsFunctor
        {
            set
            {
                setSelectedItemsFunctor = value;
            }
        }

        /// <summary>
        /// Get the list of modified 'selected items'. This list will have to be 
        /// fetched by the client application before the dialog closes
        /// </summary>
        /// <returns>The modified list of selected items</returns>
        public IEnumerable<T> GetModifiedSelectedItems()
        {
            return modifiedSelectedItemsList;
        }

        /// <summary>
        /// Gets or sets the functor used to get the add button image from the client application
        /// </summary>
        [Browsable(false)]
        public Functor<Image> AddImageFunctor
        {
            get
            {
                return addImageFunctor;
            }

            set
            {
                addImageFunctor = value;
                // The image functor is called twice. If it is null or returns null, the button
                // falls back to the text label.
                if ((null != addImageFunctor) && (null != addImageFunctor.Invoke()))
                {
                    this.btnAdd.Text = String.Empty;
                    this.btnAdd.BackgroundImage = addImageFunctor.Invoke();
                }
                else
                {
                    this.btnAdd.BackgroundImage = null;
                    this.btnAdd.Text = AddButtonText;
                }
            }
        }

        /// <summary>
        /// Gets or sets the functor used to get the remove button image from the client application
        /// </summary>
        [Browsable(false)]
        public Functor<Image> RemoveImageFunctor
        {
            get
            {
                return removeImageFunctor;
            }

            set
            {
                removeImageFunctor = value;
                if ((null != removeImageFunctor) && (null != removeImageFunctor.Invoke()))
                {
                    this.btnRemove.Text = String.Empty;
                    this.btnRemove.BackgroundImage = removeImageFunctor.Invoke();
                }
                else
                {
                    this.btnRemove.BackgroundImage = null;
                    this.btnRemove.Text = RemoveButtonText;
                }
            }
        }
        /// <summary>
        /// Gets/Sets the functor used to get the size of the control from the client application
        /// </summary>
        [Browsable(false)]
        public Functor<Size> ControlSizeFunctor
        {
            // The getter always returns a functor that reports the current size, whatever functor
            // was assigned.
            get { return (GetControlSize); }
            set 
            {
               if (value != null)
               {
                   // The functor is evaluated once per comparison and assignment. Width and height
                   // are applied separately, so a larger width with a smaller height changes only
                   // the width.
                   if (value.Invoke().Width > minControlWidth)
                   {
                       this.Width = value.Invoke().Width;
                   }
                   if (value.Invoke().Height > minControlHeight)
                   {
                       this.Height = value.Invoke().Height;
                   }
               }
            }
        }

        #endregion

        #region PreDefinded Event Handlers

        /// <summary>
        ///  Clear the selection and add items from 'available items' to 'selected items:
        ///  This function is called when the 'Add' Button is clicked
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            MoveSelectedItemsFromAvailableToSelected();
            ClearSelectedItems();
        }

        /// <summary>
        /// Clear the selection and remove items from 'selected items' to 'available items':
        /// This function is called when the 'Remove' Button is clicked
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            MoveSelectedItemsFromSelectedToAvailable();
            ClearSelectedItems();
        }

        /// <summary>
        /// This function gets called everytime there is a change in the filter text
        /// </summary>
        private void textBoxFilter_TextChanged(object sender, EventArgs e)
        {
            bStop = false;
            bFilterTextChanged = true;
            eventReceived.Set();
            // Only the first text change creates the worker. Later changes only raise the flags
            // and the event, which the running loop picks up.
            if (null == filterThread)
            {
                filterThread = new Thread(ThreadAddToAvailableItemsListView);
                ClearAvailableListViewControlSafe();
                filterThread.Start();
            }
        }

        private void ThreadAddToAvailableItemsListView()
        {
            bool bMustClearList = false;
            List<ListViewItem> BatchOfItemsToAdd = new List<ListViewItem>();
            DateTime time = DateTime.Now;
            while(false == bStop)
            { 
                while ((true == bFilterTextChanged) && (false == bStop))
                {
                    EnableButtons(false);
                    EnableListViews(false);
                    ClearAvailableListViewSelectedItems();
                    SetAvailableListViewColumnWidth();
                    bMustClearList = true;
                    // The flag is cleared before the scan starts. A keystroke during the scan sets
                    // it again, breaks the foreach below and restarts the outer while with the new
                    // filter text.
                    bFilterTextChanged = false;
                    BatchOfItemsToAdd.Clear();
                    foreach (ListViewItem item in availableItemList)
                    {
                        if (FilterItem(item))
                        {
                            BatchOfItemsToAdd.Add(item);
                            // Only the Millisecond component (0–999) of the two timestamps is
                            // compared, not the elapsed time. For example, 20 and 130 give 110 and
                            // flush the batch, while 990 and 10 give 980. A batch is also flushed
                            // once it reaches 500 items, which keeps each cross-thread AddRange
                            // bounded.
                            if ((FeasibleItemCountToAdd == BatchOfItemsToAdd.Count) || (Math.Abs(DateTime.Now.Millisecond - time.Millisecond) >= 100))
                            {
                                // The view is cleared only just before the first batch is added.
                                // The old content therefore stays visible until new matches are
                                // ready, instead of the list flashing empty on every keystroke.
                                if (true == bMustClearList)
                                {
                                    ClearAvailableListViewControlSafe();
                                    bMustClearList = false;
                                }
                                AddRangeToAvailableItemsListView(BatchOfItemsToAdd);
                                BatchOfItemsToAdd.Clear();
                                time = DateTime.Now;
                            }
                        }
                        if (true == bFilterTextChanged)
                        {
                            break;
                        }
                        if (true == bStop)
                        {
                            break;
                        }
                    }
                    // This handles the case where no batch was flushed during the scan, for
                    // example when nothing matched or fewer than 500 items matched within the time
                    // test. The view must still be emptied before the remainder is added.
                    if (true == bMustClearList)
                    {
                        ClearAvailableListViewControlSafe();
                        bMustClearList = false;
                    }
                    if (BatchOfItemsToAdd.Count > 0)
                    {
                        AddRangeToAvailableItemsListView(BatchOfItemsToAdd);
                        BatchOfItemsToAdd.Clear();
                    }
                }
                EnableButtons(true);
                EnableListViews(true);
                // The filter thread is created once and then parks here between filter changes.
                // TextChanged and Dispose both set eventReceived to wake it. Dispose also sets
                // bStop so that the outer loop ends.
                WaitHandle.WaitAny(new WaitHandle[] { eventReceived });

            }
        }

        /// <summary>
        /// The user has clicked 'Apply'. Get the list of 'available items' and 
        /// 'selected items' and keep it ready to return to the client application
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // The snapshot is taken from the backing lists, not the list views, so items currently
            // hidden by the filter are still included.
            GetCurrentItemsToModifiedList();

            // Client Application defined functor to end the dialog
            if (null != OnApplyFunctor)
            {
                OnApplyFunctor();
            }
        }

        /// <summary>
        /// The user has clicked 'Cancel'. Call the client defined functor and close the dialog
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // After Cancel, GetModifiedAvailableItems and GetModifiedSelectedItems return empty
            // sequences until the next Apply or refresh.
            this.modifiedAvailableItemsList.Clear();
            this.modifiedSelectedItemsList.Clear();

            // Client Application defined functor to end the dialog
            if (null != OnCancelFunctor)
            {
                OnCancelFunctor();
            }
        }

        /// <summary>
        ///  Clear the selection and add the double clicked item from 'available item' to 'selected item'
        ///  This method is triggered by the event generated by listViewAvailableItem when double clicked
        /// </summary>
        private void listViewAvailableItems_DoubleClick(object sender, EventArgs e)
        {
            MoveSelectedItemsFromAvailableToSelected();
            ClearSelectedItems();
        }

        /// <summary>
        /// Clear the selection and add the double clicked item from 'selected item' to 'available items'
        /// This method is triggered by the event generated by listViewSelectedItem when double clicked
        /// </summary>
        private void listViewSelectedItems_DoubleClick(object sender, EventArgs e)
        {
            MoveSelectedItemsFromSelectedToAvailable();
            ClearSelectedItems();
        }

        private void SequenceEditorCustomControl_Load(object sender, EventArgs e)
        {
            // Labels set with AutoEllipsis show a tooltip with their full text only when the text
            // ends in "...". This is checked once, at load time.
            ToolTip toolTip = new ToolTip();
            if (labelAction.Text.EndsWith("..."))
            {
                toolTip.SetToolTip(labelAction, labelAction.Text);
            }
            if (labelFilter.Text.EndsWith("..."))
            {
                toolTip.SetToolTip(labelFilter, labelFilter.Text);
            }
        }
        /// <summary>
        /// This handler is wired to both list views. A selection change refits both columns to the
        /// client width.
        /// </summary>
        private void listViewAvailableItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset the Columns of the ListViews to ThreadSafe Client Width
            ResetColumnWidthToClientWidth();
        }
                
        #endregion
        
        #region Resizing Functions

        private void ResetControlSize() 
        {
            // Resetting the widths for the ListViews
            listViewAvailableItems.Width = this.Width;
            listViewSelectedItems.Width = this.Width;
            // Resetting the locations of the Cancel and Apply Buttons
            if (this.Width > btnCancel.Width + btnApply.Width + 10)
            {
                // This right-aligns Cancel and Apply with 5 px gaps. Example: width 246 gives
                // Cancel at 246 − 63 = 183 and Apply at 246 − (58 + 53 + 10) = 125, matching the
                // designer layout.
                btnCancel.Left = this.Width - (btnCancel.Width + 5);
                btnApply.Left = this.Width - (btnCancel.Width + btnApply.Width + 10);
            }
            
                // Centres Add just left of the middle. Example: 246 / 2 − 21 − 5 = 97, which is
                // left of labelAction.Right (114), so Add moves to 119 and Remove to 119 + 21 + 5
                // = 145.
                btnAdd.Left = this.Width / 2 - (btnAdd.Width) - 5;
                if (btnAdd.Left < labelAction.Right)
                {
                    btnAdd.Left = labelAction.Right + 5;
                }
                btnRemove.Left = btnAdd.Right + 5;
            // Resetting the width of the 'textBoxFilter'
            if ((this.Width - labelFilter.Right) > 100)
                {
                    // Example: labelFilter ends at −2 + 124 = 122, and 246 − 122 = 124 > 100, so
                    // the filter box becomes 74 wide. Narrower controls keep the previous width.
                    textBoxFilter.Width = this.Width - labelFilter.Right - 50;
                }
                // Resetting the vertical position of the LIstViews
                int minListViewHeight = 150;
                if ((this.Height / 2) < minListViewHeight)
                {
                    listViewAvailableItems.Height = minListViewHeight;
                }
                else
                {
                    listViewAvailableItems.Height = this.Height / 2;
                }
                listViewAvailableItems.Height = this.Height / 2;

            // Resetting the Location of action buttons
            labelAction.Top = listViewAvailableItems.Bottom + 5;
            // The vertical order is fixed as available list, then action row, then selected list,
            // then Apply/Cancel. The selected list takes whatever height remains.
            btnAdd.Top = listViewAvailableItems.Bottom + 1;
            btnRemove.Top = listViewAvailableItems.Bottom + 1;
            listViewSelectedItems.Top = btnRemove.Bottom + 1;

            listViewSelectedItems.Height = this.Height - (listViewSelectedItems.Top + btnApply.Height + 10);
            btnApply.Top = this.Height - (btnApply.Height + 5);
            btnCancel.Top = this.Height - (btnCancel.Height + 5);
            ClearAvailableListViewSelectedItems();
            SetAvailableListViewColumnWidth();
            ClearSelectedListViewSelectedItems();
            SetSelectedListViewColumnWidth();

            // Refresh the Interface Window
            this.Invalidate(true);
        }

        /// <summary>
        /// This method is triggered when the user manually resizes the control
        /// </summary>
        private void SequenceEditorBasicControl_SizeChanged(object sender, EventArgs e)
        {
            ResetControlSize();
        }

        #endregion

        #region Dragging and Dropping

        /// <summary>
        /// This method Drag List View Item
        /// </summary>
        private void ListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {            
            // Get the Drag and Clone Drop
            (sender as ListView).DoDragDrop((sender as ListView).SelectedItems, DragDropEffects.Move);
        }

        /// <summary>
        /// This method Enter List View Item
        /// </summary>
        private void ListView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // This is the type name of the SelectedListViewItemCollection passed to DoDragDrop.
            // Drags from other sources get no drop effect and cannot be dropped.
            if (e.Data.GetDataPresent("System.Windows.Forms.ListView+SelectedListViewItemCollection")) 
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
            }
        }

        /// <summary>
        /// This method over List View Item. It is used to do scroll bar
        /// </summary>
        private void ListView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            ListView listView = sender as ListView;
            if (listView.Items.Count > 0)
            {
                Point point = listView.PointToClient(new Point(e.X, e.Y));   
                ListViewItem listViewItem = listView.GetItemAt(point.X, point.Y);
                if (listView.Columns[0].Width != 0)
                {
                    // A column wider than the list view implies a horizontal scrollbar along the
                    // bottom edge. Scrolling therefore starts two item heights above the bottom.
                    if (listView.Columns[0].Width > listView.Width)
                    {                       
                        //You have to give some margin, precisely the item height * 2.
                        if (point.Y >= listView.Bounds.Height - (listView.Items[0].Bounds.Height * 2))
                        {
                            ScrollDown(listView, listViewItem);
                        }
                    }
                }
                // Hovering within one item height of the bottom or top edge scrolls by one item in
                // that direction during a drag.
                if (point.Y >= listView.Bounds.Height - listView.Items[0].Bounds.Height)
                {
                    ScrollDown(listView, listViewItem);                    
                }
                else if (point.Y <= listView.Items[0].Bounds.Height)
                {
                    // The first item in the ListView
                    ScrollUp(listView, listViewItem);
                }
            }            
        }

        /// <summary>
        /// Do drag and drop in List View Available Items
        /// </summary>
        private void listViewAvailableItems_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Get the Source ListView
            System.Windows.Forms.ListView.SelectedListViewItemCollection dragItems = e.Data.GetData("System.Windows.Forms.ListView+SelectedListViewItemCollection") as System.Windows.Forms.ListView.SelectedListViewItemCollection;
            // The first dragged item's owning ListView identifies which list the drag came from.
            ListView sourceListView = dragItems[0].ListView;

            // Get the Dragged-On Item in destination ListView
            Point point = listViewAvailableItems.PointToClient(new Point(e.X, e.Y));
            ListViewItem dragToItem = listViewAvailableItems.GetItemAt(point.X, point.Y);
                                    
            if (sourceListView == listViewAvailableItems)
            {
                if (dragToItem == null)
                {
                    // The Destination Item Is Last Location
                    foreach (ListViewItem item in dragItems)
                    {
                        MoveAvailableItemToEndofList(item);
                    }                    
                }
                else
                {
                    // Rearrange Items in Available Items 
                    foreach (ListViewItem item in dragItems)
                    {
                        //Only apply rearragment if items are not the same
                        if (item != dragToItem)
                        {
                            MoveAvailableItemToBeforeItem(item, dragToItem);
                        }                        
                    }
                }
            }
            else if (sourceListView == listViewSelectedItems)
            {
                if (dragToItem == null)
                {
                    // The Destination Item Is Last Location
                    // Move Item To End Of Available Items
                    foreach (ListViewItem item in dragItems)
                    {                        
                        MoveItemFromSelectedToAvailable(item);
                    }
                }
                else
                {
                    // Move Item From Selected To Available Item
                    foreach (ListViewItem item in dragItems)
                    {
                        MoveItemFromSelectedToAvailableInsert(item, dragToItem);
                    }
                }                
            }
            
            // This empties the source list view's selection collection so that the moved items do
            // not stay highlighted.
            dragItems.Clear();
            // All Operations Done. Clear previously selected items from previous operation
            ClearSelectedItems();
        }

        /// <summary>
        /// Do drag and drop in List View Selected Items
        /// </summary>
        private void listViewSelectedItems_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Get the Source ListView
            System.Windows.Forms.ListView.SelectedListViewItemCollection dragItems = e.Data.GetData("System.Windows.Forms.ListView+SelectedListViewItemCollection") as System.Windows.Forms.ListView.SelectedListViewItemCollection;
            ListView sourceListView = dragItems[0].ListView;

            // Get the Dragged-On Item in destination ListView
            Point point = listViewSelectedItems.PointToClient(new Point(e.X, e.Y));
            ListViewItem dragToItem = listViewSelectedItems.GetItemAt(point.X, point.Y);

            if (sourceListView == listViewSelectedItems)
            {
                if (dragToItem == null)
                {
                    // The Destination Item Is Last Location
                    foreach (ListViewItem item in dragItems)
                    {
                        MoveSelectedItemToEndofList(item);                        
                    }
                }
                else
                {
                    // Rearrange Items in Selected Items 
                    foreach (ListViewItem item in dragItems)
                    {
                        MoveSelectedItemToBeforeItem(item, dragToItem);   
                    }
                }
            }
            else if (sourceListView == listViewAvailableItems)
            {
                if (dragToItem == null)
                {
                    // The Destination Item Is Last Location
                    foreach (ListViewItem item in dragItems)
                    {                        
                        MoveItemFromAvailableToSelected(item);                        
                    }
                }
                else
                {
                    foreach (ListViewItem item in dragItems)
                    {
                        MoveItemFromAvailableToSelectedInsert(item, dragToItem);
                    }
                }
            }

            dragItems.Clear();
            // All Operations Done. Clear previously selected items from previous operation
            ClearSelectedItems();
        }

        #endregion

        #region Listview 'Refresh' Helper Functions

        /// <summary>
        /// Refresh method of the control
        /// </summary>
        private void RefreshThreadTask()
        {
            // Refresh tasks run one at a time. The AutoResetEvent lets one waiting task through
            // and resets itself. Each task sets it again when it finishes, which releases the next
            // waiting task. The constructor sets it once so that the first task does not block.
            WaitHandle.WaitAny(new WaitHandle[] { eventRefreshThreadReceived });
            eventRefreshThreadReceived.Reset();

            // Disable the controls
            EnableButtons(false);
            FilterTextBoxEnable(false);
            EnableListViews(false);

            // Clear the available and selected items list
            if (null != GetSmallImageListOfListViewAvailableItems())
            {
                GetSmallImageListOfListViewAvailableItems().Images.Clear();
            }

            if (null != GetSmallImageListOfListViewSelectedItems())
            {
                GetSmallImageListOfListViewSelectedItems().Images.Clear();
            }

            availableItemList.Clear();
            selectedItemList.Clear();
            listViewItemsDictionary.Clear();
            obsoleteItemsList.Clear();

            // Default values for name and Image
            string itemName = string.Empty;
            Image itemImg = null;
            ListViewItem newItem = null;

            // Populate the selected Items
            if ((null != setSelectedItemsFunctor) && (null != setSelectedItemsFunctor.Invoke()))
            {
                foreach (T item in setSelectedItemsFunctor.Invoke())
                {
                    obsoleteItemsList.Add(item);

                    // Default values for name, Image and description 
                    itemName = GetItemName(item);
                    itemImg = GetItemImage(item);                    

                    // Create a new ListView Item
                    newItem = new ListViewItem(itemName);
                    if (null != newItem)
                    {
                        if ((null != itemImg) && (null != GetSmallImageListOfListViewSelectedItems()))
                        {
                            // ImageIndex is taken before Add, so it equals the index the image
                            // receives. Example: with 4 images present, the new one lands at index
                            // 4.
                            newItem.ImageIndex = GetSmallImageListOfListViewSelectedItems().Images.Count;
                            GetSmallImageListOfListViewSelectedItems().Images.Add(itemImg);
                        }
                                                               
                        newItem.ToolTipText = itemName;
                        newItem.Tag = item;

                        // Remove the obsolete state
                        MakeItemNonObsolete(newItem);
                        listViewItemsDictionary.Add(item, newItem);                        
                        selectedItemList.Add(newItem);
                    }
                }
            }

            itemImg = null;

            // Populate the available items
            if ((null != setAvailableItemsFunctor) && (null != setAvailableItemsFunctor.Invoke()))
            {
                foreach (T item in setAvailableItemsFunctor.Invoke())
                {
                    // If listViewItemsDictionary contains the item, it must be in selected ListViewItem
                    // Remove from obsoleteItemsList
                    if (obsoleteItemsList.Contains(item))
                    {                        

                        // Item is still available, so it is not obsolete. Remove it from the obsolete list
                        obsoleteItemsList.Remove(item);
                        continue;
                    }

                    // Default values for name and Image
                    itemName = GetItemName(item);
                    itemImg = GetItemImage(item);
                    
                    newItem = new ListViewItem(itemName);
                    if (null != newItem)
                    {
                        if ((null != itemImg) && (null != GetSmallImageListOfListViewAvailableItems()))
                        {
                            newItem.ImageIndex = GetSmallImageListOfListViewAvailableItems().Images.Count;
                            GetSmallImageListOfListViewAvailableItems().Images.Add(itemImg);
                        }

                        
                        newItem.ToolTipText = itemName;
                        newItem.Tag = item;

                        // Remove the obsolete state
                        MakeItemNonObsolete(newItem);
                        // Dictionary.Add throws on a T that has already been added, including one
                        // that was also in the selected result. Such items are skipped above
                        // through obsoleteItemsList.
                        listViewItemsDictionary.Add(item, newItem);                        
                        availableItemList.Add(newItem);
                    }
                }
            }

            // Make all items that are left behind obsolete
            foreach (T item in obsoleteItemsList)
            {
                if (true == listViewItemsDictionary.ContainsKey(item))
                {
                    if ((true == listViewItemsDictionary.TryGetValue(item, out newItem)) && (null != newItem))
                    {
                        MakeItemObsolete(newItem);
                    }
                }

            }

            // Add the item to the list views
            AddItemsToListViewControls();            

            // Get the currently available and selected items in the 'modifiedAvailableItemsList' and 'modifiedSelectedItemsList'           
            GetCurrentItemsToModifiedList();

            // Enable the controls
            EnableButtons(true);
            FilterTextBoxEnable(true);
            EnableListViews(true);
            SetSelectedListViewColumnWidth();
            SetAvailableListViewColumnWidth();
            eventRefreshThreadReceived.Set();
        }

        /// <summary>
        /// This function makes an item obsolete by changing its BackColor to 'lightGray'
        /// </summary>
        private void MakeItemObsolete(ListViewItem item)
        {
            if (null != item)
            {
                item.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// This function removes the obsolete state of an item by changing its BackColor to 'white'
        /// </summary>
        private void MakeItemNonObsolete(ListViewItem item)
        {
            if (null != item)
            {
                item.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Gets the displayname for an item from the client application
        /// </summary>
        /// <param name="item">Parameter that represents an item of type T</param>
        /// <returns>The DisplayName of the item</returns>
        private string GetItemName(T item)
        {
            string itemName = string.Empty;

            if (null != itemNameFunctor)
            {
                // Null and empty names both become NameNotFound, so a ListViewItem built from this
                // name never has empty text and is never hidden by FilterItem.
                itemName = itemNameFunctor(item);
            }

            // Name not found, use default
            if (string.IsNullOrEmpty(itemName))
            {
                itemName = NameNotFound;
            }

            return itemName;
        }

        /// <summary>
        /// Gets the displayImage for an item from the client application
        /// </summary>
        /// <param name="item">Parameter that represents an item of type T</param>
        /// <returns>The displayImage of the item</returns>
        private Image GetItemImage(T item)
        {
            Image itemImage = null;

            if (null != ItemImageFunctor)
            {
                itemImage = ItemImageFunctor(item);
            }
            return itemImage;
        }

        /// <summary>
        /// Populates the lists in the sequenceeditor with the available and selected items
        /// It keeps the present selection intact
        /// Does not access the functors for getting items or modify the 'modified items list'
        /// </summary>
        private void AddItemsToListViewControls()
        {
            // Clear the available items and selected items listview control
            ClearAvailableListViewControlSafe();
            ClearSelectedListViewControlSafe();

            List<ListViewItem> BatchOfItemsToAdd = new List<ListViewItem>();
            foreach (ListViewItem item in availableItemList)
            {
                if (FilterItem(item))
                {
                    BatchOfItemsToAdd.Add(item);
                }
                if (FeasibleItemCountToAdd == BatchOfItemsToAdd.Count)
                {
                    AddRangeToAvailableItemsListView(BatchOfItemsToAdd);
                    BatchOfItemsToAdd.Clear();
                }
            }
            if (BatchOfItemsToAdd.Count > 0)
            {
                AddRangeToAvailableItemsListView(BatchOfItemsToAdd);
                BatchOfItemsToAdd.Clear();
            }
            
            // Populate both the lists with items
            // selectedItemList is cleared and re-populated already.
            foreach (ListViewItem item in selectedItemList)
            {
                AddItemToSelectedItemsListView(item);
            }
            // A refresh can return more selected items than MaximumLength allows. The oldest
            // surplus is moved back to the available list.
            MoveExcessItemsFromSelectedToAvailableList();
        }

        /// <summary>
        /// Refresh the selected items list view
        /// </summary>
        private void RefreshSelectedItemsListThreadTask()
        {
            WaitHandle.WaitAny(new WaitHandle[] { eventRefreshThreadReceived });
            eventRefreshThreadReceived.Reset();

            // Disable the controls
            EnableButtons(false);
            FilterTextBoxEnable(false);
            EnableListViews(false);

            // Add the non-obsolete items in the selected item list to the available item list
            foreach (ListViewItem item in selectedItemList)
            {
                if (Color.White == item.BackColor)
                {
                    availableItemList.Add(item);
                }
            }

            selectedItemList.Clear();
            obsoleteItemsList.Clear();
            listViewItemsDictionary.Clear();

            if (null != GetSmallImageListOfListViewSelectedItems())
            {
                GetSmallImageListOfListViewSelectedItems().Images.Clear();
            }

            // The dictionary is rebuilt from available items only. AddToSelectedItems uses it to
            // tell whether a selected T is still available.
            foreach(ListViewItem item in availableItemList)
            {
                if (item != null)
                {
                    listViewItemsDictionary.Add((T)item.Tag, item);
                }
            }

            ClearAvailableListViewControlSafe();
            ClearSelectedListViewControlSafe();

            // The selected functor and its result are checked for null, as in the other refresh tasks.
            if ((null != setSelectedItemsFunctor) && (null != setSelectedItemsFunctor.Invoke()))
            {
                foreach (T item in setSelectedItemsFunctor.Invoke())
                {
                    AddToSelectedItems(item);
                }
            }

            ClearAvailableListViewControlSafe();
            foreach (ListViewItem item in availableItemList)
            {
                AddItemToAvailableItemsListView(item);
            }

            // Enable the controls
            EnableButtons(true);
            FilterTextBoxEnable(true);
            EnableListViews(true);
            SetSelectedListViewColumnWidth();
            SetAvailableListViewColumnWidth();
            eventRefreshThreadReceived.Set();
        }

        /// <summary>
        /// Query if an item is obsolete
        /// </summary>
        /// <param name="item">Parameter that represents an item that exists in ListView</param>
        /// <returns>Whether the item is obsolete or not</returns>
        private bool IsItemObsolete(ListViewItem item)
        {
            // Obsolete state is carried only by the background colour. LightGray means obsolete
            // and White means current. Any other code that recolours an item changes how it is
            // treated when it is moved.
            if (Color.LightGray == item.BackColor)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refresh the available items list view
        /// </summary>
        private void RefreshAvailableItemsListThreadTask()
        {
            WaitHandle.WaitAny(new WaitHandle[] { eventRefreshThreadReceived });
            eventRefreshThreadReceived.Reset();

            // Disable the controls
            EnableButtons(false);
            FilterTextBoxEnable(false);
            EnableListViews(false);

            availableItemList.Clear();
            obsoleteItemsList.Clear();
            listViewItemsDictionary.Clear();
            ClearAvailableListViewControlSafe();
            
            if (null != GetSmallImageListOfListViewAvailableItems())
            {
                GetSmallImageListOfListViewAvailableItems().Images.Clear();
            }

            // Every currently selected T starts out as a candidate for obsolescence. It is reset
            // to White and re-marked grey below only if the available functor no longer returns
            // it.
            foreach (ListViewItem listViewItem in selectedItemList)
            {
                try
                {
                    listViewItemsDictionary.Add((T)listViewItem.Tag, listViewItem);
                }
                catch
                {
                    // Exception thrown for duplicate items
                }
                listViewItem.BackColor = Color.White;
                obsoleteItemsList.Add((T)listViewItem.Tag);
            }

            // Add the available items and remove them from the list of obsolete ones
            if ((null != setAvailableItemsFunctor) && (null != setAvailableItemsFunctor.Invoke()))
            {
                foreach (T item in setAvailableItemsFunctor.Invoke())
                {
                    // Items already selected are not duplicated into the available list. Their
                    // presence in the available result is what clears their obsolete state.
                    if (true == obsoleteItemsList.Contains(item))
                    {
                        obsoleteItemsList.Remove(item);
                        continue;
                    }
                    AddToAvailableItems(item);
                }
            }

            // Mark the remaining ones as obsolete
            ListViewItem tempItem = null;
            foreach (T item in obsoleteItemsList)
            {
                if (listViewItemsDictionary.ContainsKey(item))
                {
                    if ((listViewItemsDictionary.TryGetValue(item, out tempItem)) && (null != tempItem))
                    {
                        MakeItemObsolete(tempItem);
                    }
                }
            }

            obsoleteItemsList.Clear();

            // Populate the lists with ListViewItems
            ClearAvailableListViewControlSafe();
            List<ListViewItem> BatchOfItemsToAdd = new List<ListViewItem>();
            foreach (ListViewItem item in availableItemList)
            {
                if (FilterItem(item))
                {
                    BatchOfItemsToAdd.Add(item);
                }
                if (FeasibleItemCountToAdd == BatchOfItemsToAdd.Count)
                {
                    AddRangeToAvailableItemsListView(BatchOfItemsToAdd);
                    BatchOfItemsToAdd.Clear();
                }
            }
            if (BatchOfItemsToAdd.Count > 0)
            {
                AddRangeToAvailableItemsListView(BatchOfItemsToAdd);
                BatchOfItemsToAdd.Clear();
            }
            // The selected view keeps the same ListViewItem instances, whose colours may have
            // changed above. Redrawing it shows the new obsolete marks.
            RefreshSelectedItemsListView();

                        
            // Enable the controls
            EnableListViews(true);
            FilterTextBoxEnable(true);
            EnableButtons(true);
            
            SetSelectedListViewColumnWidth();
            SetAvailableListViewColumnWidth();
            eventRefreshThreadReceived.Set();
        }

        /// <summary>
        /// Get the current values in the available and selected listview controls to 'ModifiedAvailableItems' and 'ModifiedSelectedItems'
        /// </summary>
        private void GetCurrentItemsToModifiedList()
        {
            // Iterate through the AvailableItem list and populate ModifiedAvailableItems
            modifiedAvailableItemsList.Clear();
            foreach (ListViewItem item in availableItemList)
            {
                modifiedAvailableItemsList.Add((T)item.Tag);
            }

            // Iterate through the SelectedItem list and populate ModifiedSelectedItems
            modifiedSelectedItemsList.Clear();
            foreach (ListViewItem item in selectedItemList)
            {
                modifiedSelectedItemsList.Add((T)item.Tag);
            }
        }

        /// <summary>
        /// Thread safe method to clear the selection of the available items control
        /// </summary>
        private void ClearAvailableListViewSelectedItems()
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                VoidFunctor del = ClearAvailableListViewSelectedItems;
                Invoke(del);
                return;
            }
            listViewAvailableItems.SelectedItems.Clear();
        }

        /// <summary>
        /// Thread safe method to get list view small images list
        /// </summary>
        private ImageList GetSmallImageListOfListViewAvailableItems()
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                Functor<ImageList> del = GetSmallImageListOfListViewAvailableItems;
                return (Invoke(del) as ImageList);
            }
            return this.listViewAvailableItems.SmallImageList;
        }

        /// <summary>
        /// Thread safe method to get list view small images list
        /// </summary>
        private ImageList GetSmallImageListOfListViewSelectedItems()
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                Functor<ImageList> del = GetSmallImageListOfListViewSelectedItems;
                return (Invoke(del) as ImageList);
            }
            return this.listViewSelectedItems.SmallImageList;
        }

        /// <summary>
        /// Thread safe method to refresh the selected items list view control   
        /// </summary>
        private void RefreshSelectedItemsListView()
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor del = RefreshSelectedItemsListView;
                Invoke(del);
                return;
            }
            this.listViewSelectedItems.Refresh();
        }

        /// <summary>
        /// Thread safe method to clear the selection of the selected items control
        /// </summary>
        private void ClearSelectedListViewSelectedItems()
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor del = ClearSelectedListViewSelectedItems;
                Invoke(del);
                return;
            }
            listViewSelectedItems.SelectedItems.Clear();
        }


        /// <summary>
        /// Thread safe method to resize the column width of the available items
        /// </summary>
        private void SetAvailableListViewColumnWidth()
        {     
            SetAvailableListViewColumnWidth(listViewAvailableItems.ClientSize.Width);                              
        }

        /// <summary>
        /// Thread safe method to resize column width of the available items
        /// </summary>
        private void SetAvailableListViewColumnWidth(int width)
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                VoidFunctor<int> del = SetAvailableListViewColumnWidth;
                Invoke(del, new Object[] { width });
                return;
            }            
            //Resize the column header to fill client width
            this.listViewAvailableItems.Columns[0].Width = width;
        }

        /// <summary>
        /// Thread safe method to resize the column width of the selected items
        /// </summary>
        private void SetSelectedListViewColumnWidth()
        {
            SetSelectedListViewColumnWidth(listViewSelectedItems.ClientSize.Width);
        }

        /// <summary>
        /// Thread safe method to resize the column width of the selected items
        /// </summary>
        private void SetSelectedListViewColumnWidth (int width)
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor<int> del = SetSelectedListViewColumnWidth;
                Invoke(del, new Object[] { width });
                return;
            }            
            //Resize the column header to fill client width
            this.listViewSelectedItems.Columns[0].Width = width;
        }

        /// <summary>
        /// Thread safe method to add a range of items to the listView
        /// </summary>
        /// <param name="listItems">Parameter that represents an item's list</param>
        private void AddRangeToAvailableItemsListView(List<ListViewItem> listItems)
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                VoidFunctor<List<ListViewItem>> del = AddRangeToAvailableItemsListView;
                Invoke(del, new Object[] { listItems });
                return;
            }            
            this.listViewAvailableItems.Items.AddRange(listItems.ToArray());
        }

        /// <summary>
        /// Thread safe method to enable or disable ListViews
        /// </summary>
        /// <param name="bEnable">Parameter that represents the enableControl</param>
        private void EnableListViews(bool bEnable)
        {
            ListViewAvailableItemEnable(bEnable);
            ListViewSelectedItemEnable(bEnable);
        }
            
        /// <summary>
        /// Thread safe method to determine if listViewAvailableItems is enable
        /// </summary>
        /// <param name="bEnable">Parameter that represents the enableControl</param>
        private void ListViewAvailableItemEnable(bool bEnable)
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                VoidFunctor<bool> del = ListViewAvailableItemEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            listViewAvailableItems.EnableControl = bEnable;
        }

        /// <summary>
        /// Thread safe method to determine if listViewSelectedItems is enable
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void ListViewSelectedItemEnable(bool bEnable)
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor<bool> del = ListViewSelectedItemEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            listViewSelectedItems.EnableControl = bEnable;
        }

        /// <summary>
        /// Get the ListViewItem for the respective T
        /// </summary>
        /// <param name="item">Parameter that represents an item of type T</param>
        /// <returns>The corresponding ListViewItem</returns>
        private ListViewItem GetListViewItemFromT(T item)
        {
            ListViewItem listViewItem = null;
            if (listViewItemsDictionary.TryGetValue(item, out listViewItem))
            {
                return listViewItem;
            }
            return null;
        }

        /// <summary>
        /// Thread safe method to clear available items of ListView
        /// </summary>
        private void ClearAvailableListViewControlSafe()
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                VoidFunctor del = ClearAvailableListViewControlSafe;
                this.Invoke(del);
                return;
            }
            listViewAvailableItems.Items.Clear();
        }

        /// <summary>
        /// Thread safe method to clear selected items of ListView
        /// </summary>
        private void ClearSelectedListViewControlSafe()
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor del = ClearSelectedListViewControlSafe;
                this.Invoke(del);
                return;
            }
            listViewSelectedItems.Items.Clear();
        }

        /// <summary>
        /// Redraws available and selected listviews from availableItemList and selectedItemList
        /// </summary>
        private void RedrawListViews()
        {
            ClearAvailableListViewControlSafe();
            foreach (ListViewItem item in availableItemList)
            {
                AddItemToAvailableItemsListView(item);
            }

            ClearSelectedListViewControlSafe();
            foreach (ListViewItem item in selectedItemList)
            {
                AddItemToSelectedItemsListView(item);
            }
        }

        /// <summary>
        /// Thread safe method to disable btnAdd
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void AddButtonEnable(bool bEnable)
        {
            if (true == this.btnAdd.InvokeRequired)
            {
                VoidFunctor<bool> del = AddButtonEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            this.btnAdd.Enabled = bEnable;
        }

        /// <summary>
        /// Thread safe method to disable textBoxFilter
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void FilterTextBoxEnable(bool bEnable)
        {
            if (true == this.textBoxFilter.InvokeRequired)
            {
                VoidFunctor<bool> del = FilterTextBoxEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            this.textBoxFilter.Enabled = bEnable;
        }

        /// <summary>
        /// Thread safe method to disable btnRemove
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void RemoveButtonEnable(bool bEnable)
        {              
            if (true == this.btnRemove.InvokeRequired)
            {
                VoidFunctor<bool> del = RemoveButtonEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            this.btnRemove.Enabled = bEnable;
        }

        /// <summary>
        /// Thread safe method to disable btnApply
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void ApplyButtonEnable(bool bEnable)
        {            
            if (true == this.btnApply.InvokeRequired)
            {
                VoidFunctor<bool> del = ApplyButtonEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            this.btnApply.Enabled = bEnable;            
        }

        /// <summary>
        /// Thread safe method to disable btnCancel
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void CancelButtonEnable(bool bEnable)
        {
            if (true == this.btnCancel.InvokeRequired)
            {
                VoidFunctor<bool> del = CancelButtonEnable;
                Invoke(del, new object[] { bEnable });
                return;
            }
            this.btnCancel.Enabled = bEnable;
        }

        /// <summary>
        /// Thread safe method to disable buttons
        /// </summary>
        /// <param name="bEnable">a boolean value</param>
        private void EnableButtons(bool bEnable)
        {
            AddButtonEnable(bEnable);
            RemoveButtonEnable(bEnable);
            ApplyButtonEnable(bEnable);
            CancelButtonEnable(bEnable);
        }
        #endregion

        /// <summary>
        /// Returns the size of the control
        /// </summary>
        /// <returns>The size of the control</returns>
        private Size GetControlSize()
        {
            return this.Size;
        }

        /// <summary>
        /// Returns the minimum size of the control
        /// </summary>
        /// <returns>The minimum size of the control</returns>
        public Size MinimumControlSize()
        {
            return new Size(minControlWidth, minControlHeight);
        }

        /// <summary>
        /// Clears the selection in available items and selected items list. To be used only by predefined event handlers 
        /// which do not want to show the items as selected
        /// No functors are called in this function
        /// </summary>
        private void ClearSelectedItems()
        {
            ClearAvailableListViewSelectedItems();
            ClearSelectedListViewSelectedItems();
        }

        /// <summary>
        /// Scroll List View Down
        /// </summary>
        /// <param name="listView">ListView listView</param>
        /// <param name="listViewItem">ListViewItem listViewItem</param>
        private static void ScrollDown(ListView listView, ListViewItem listViewItem)
        {
            if (listViewItem != null)
            {
                int itemIndex = listView.Items.IndexOf(listViewItem);
                if (itemIndex + 1 <= listView.Items.Count - 1)
                {
                    listView.Items[itemIndex + 1].EnsureVisible();
                }
            }
        }
        
        /// <summary>
        /// Scroll List View Up
        /// </summary>
        private static void ScrollUp(ListView listView, ListViewItem listViewItem)
        {
            if (listViewItem != null)
            {
                int itemIndex = listView.Items.IndexOf(listViewItem);
                if (itemIndex - 1 >= 0)
                {                    
                    listView.Items[itemIndex - 1].EnsureVisible();
                }
            }
        }
                
        /// <summary>
        /// Move Item from Selected To Available List View
        /// </summary>
        /// <param name="item">Drag Item</param>
        /// <param name="dragToItem">Destination Item</param>
        private void MoveItemFromSelectedToAvailableInsert(ListViewItem item, ListViewItem dragToItem)
        {
            // Get Item Index in Available Items List
            int dragIndex = availableItemList.IndexOf(dragToItem);
            // The target item is not in availableItemList, so the drop is ignored and the item
            // stays selected.
            if (dragIndex < 0)
            {
                return;
            }

            // Remove Drag Item
            RemoveItemFromSelectedItemsListView(item);

            // The obsolete item has already been removed from the selected list at this point, so
            // it simply disappears.
            if (IsItemObsolete(item))
            {
                return;
            }
            availableItemList.Insert(dragIndex, item);
            // The list view shows only items that pass the filter, so its index for dragToItem can
            // differ from the index in availableItemList. Each collection is therefore indexed
            // separately.
            dragIndex = listViewAvailableItems.Items.IndexOf(dragToItem);
            CopyImageWhileMovingItemFromSelectedToAvailable(item);
            InserItemToAvailableItemListView(dragIndex, item);
        }

        /// <summary>
        /// Move Available Item In List
        /// Move Drag Item To Insert Location
        /// </summary>
        /// <param name="item">Drag Item</param>
        /// <param name="dragToItem">Destination Item</param>
        private void MoveAvailableItemToBeforeItem(ListViewItem item, ListViewItem dragToItem)
        {
            // Get Drag Item Index in Available Items List
            int dragIndex = availableItemList.IndexOf(dragToItem);

            // Remove Drag Item
            RemoveItemFromAvailableItemsListView(item);

            // Insert Drag Item To Index
            availableItemList.Insert(dragIndex, item);
            dragIndex = listViewAvailableItems.Items.IndexOf(dragToItem);            
            InserItemToAvailableItemListView(dragIndex, item);
        }

        /// <summary>
        /// Insert Drag Item To Index
        /// </summary>
        private void InserItemToAvailableItemListView(int dragIndex, ListViewItem item)
        {        
            listViewAvailableItems.Items.Insert(dragIndex, item);
        }

        /// <summary>
        /// Insert Drag Item To Index
        /// </summary>
        private void InserItemToSelectedItemListView(int dragIndex, ListViewItem item)
        {
            listViewSelectedItems.Items.Insert(dragIndex, item);
        }

        /// <summary>
        /// Move Available Item In List
        /// Move Drag Item To End Of List
        /// </summary>
        /// <param name="item">Drag Item</param>
        private void MoveAvailableItemToEndofList(ListViewItem item)
        {
            RemoveItemFromAvailableItemsListView(item);            
            AddItemToAvailableItems(item);
        }
        
        /// <summary>
        /// Add Item To Available Items
        /// </summary>
        /// <param name="item">Item to add</param>
        private void AddItemToAvailableItems(ListViewItem item)
        {
            // First, Add To Available Items List
            AddToAvailableItemList(item);
            
            // Second, Add Corresponding Item To List View Available Item
            AddItemToAvailableItemsListView(item);
        }

        /// <summary>
        /// Add item to list of available items.
        /// </summary>
        /// <param name="item">Item</param>
        private void AddToAvailableItemList(ListViewItem item)
        {
            if (null != item)
            {                
                availableItemList.Add(item);
            }
        }

        /// <summary>
        /// Returns the text in the filter text box
        /// </summary>
        /// <returns>The text in the filter text box</returns>
        private string GetFilterTextBoxText()
        {
            return textBoxFilter.Text;
        }

        /// <summary>
        /// Thread safe method to add an item to the available items list view,
        /// if it passes the filter text box content
        /// </summary>
        /// <param name="item">Parameter that represents an item</param>
        private void AddItemToAvailableItemsListView(ListViewItem item)
        {
            if (true == this.listViewAvailableItems.InvokeRequired)
            {
                VoidFunctor<ListViewItem> del = AddItemToAvailableItemsListView;
                Invoke(del, new Object[] { item });
                return;
            }
            if (FilterItem(item))
            {
                listViewAvailableItems.Items.Add(item);
            }
        }

        /// <summary>
        /// Filter a ListViewItem based on the filter text
        /// </summary>
        /// <param name="item">Parameter that represents a ListViewItem</param>
        /// <returns>True if item passes the filter, else False</returns>
        private bool FilterItem(ListViewItem item)
        {
            // An empty filter matches every item, because Contains("") is true. Items with empty
            // text never pass, but GetItemName substitutes NameNotFound, so items built here never
            // have empty text. The comparison ignores case through ToLower.
            if ((null != item) && (false == string.IsNullOrEmpty(item.Text)) && (item.Text.ToLower().Contains(GetFilterTextBoxText().ToLower())))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove item from list view available items list
        /// </summary>
        /// <param name="item">Parameter that represents an item that exists in ListView</param>
        private void RemoveItemFromAvailableItemsListView(ListViewItem item)
        {
            availableItemList.Remove(item);
            listViewAvailableItems.Items.Remove(item); 
        }

        /// <summary>
        /// Move Selected Item To End Of Selected Items
        /// </summary>
        /// <param name="item">Drag Item</param>
        private void MoveSelectedItemToEndofList(ListViewItem item)
        {
            // First, Remove Item From Selected Items 
            RemoveItemFromSelectedItemsListView(item);
            AddItemToSelectedItems(item);
        }

        /// <summary>
        /// Remove item from list view selected items list
        /// </summary>
        /// <param name="item">Parameter that represents an item that exists in ListView</param>
        private void RemoveItemFromSelectedItemsListView(ListViewItem item)
        {
            selectedItemList.Remove(item);
            RemoveItemFromSelectedItemsListViewThreadSafe(item);
        }

        /// <summary>
        /// Remove item from list view selected items list
        /// </summary>
        /// <param name="item">Parameter that represents an item that exists in ListView</param>
        private void RemoveItemFromSelectedItemsListViewThreadSafe(ListViewItem item)
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor<ListViewItem> del = RemoveItemFromSelectedItemsListViewThreadSafe;
                Invoke(del, new Object[] { item });
                return;
            }
            this.listViewSelectedItems.Items.Remove(item);
        }

        /// <summary>
        /// Add Item To Selected Items 
        /// </summary>
        /// <param name="item">ListView Item</param>
        private void AddItemToSelectedItems(ListViewItem item)
        {
            selectedItemList.Add(item);
            AddItemToSelectedItemsListView(item);
        }

        /// <summary>
        /// Add Item To ListViewSelectedItems
        /// </summary>
        /// <param name="item">ListView Item</param>
        private void AddItemToSelectedItemsListView(ListViewItem item)
        {
            if (true == this.listViewSelectedItems.InvokeRequired)
            {
                VoidFunctor<ListViewItem> del = AddItemToSelectedItemsListView;
                Invoke(del, new Object[] { item });
                return;
            }
            listViewSelectedItems.Items.Add(item);
        }

        /// <summary>
        /// Move Item from Availabel To Selected
        /// </summary>
        /// <param name="item">Drag Item</param>
        /// <param name="dragToItem">Destination Item</param>
        private void MoveItemFromAvailableToSelectedInsert(ListViewItem item, ListViewItem dragToItem)
        {            
            // Get Item Index in Selected Items List
            int dragIndex = selectedItemList.IndexOf(dragToItem);

            if (dragIndex < 0)
            {
                return;
            }

            // A drop into the selected list is accepted only while the count does not exceed the
            // limit. When the list is exactly full, the oldest entry is evicted first, so the
            // count stays at MaximumLength.
            if (this.selectedItemList.Count <= MaximumLength)
            {
                // Remove Drag Item
                RemoveItemFromAvailableItemsListView(item);

                if (this.selectedItemList.Count == this.MaximumLength && this.selectedItemList.Count > 0)
                {
                    MoveItemFromSelectedToAvailable(this.selectedItemList[0]);
                }

                //Get the new index (de to the MoveItemFromSelectedToAvailable method)

                dragIndex = selectedItemList.IndexOf(dragToItem);
                if (dragIndex < 0)
                {
                    dragIndex = 0;
                }
                // Insert Drag Item To Index
                selectedItemList.Insert(dragIndex, item);
                CopyImageWhileMovingItemFromAvailableToSelected(item);
                InserItemToSelectedItemListView(dragIndex, item);
            }
        }

        /// <summary>
        /// Move Selected Item In List View
        /// Move Drag Item to Insert Location
        /// </summary>
        /// <param name="item">Drag Item</param>
        /// <param name="dragToItem">Destination Item</param>
        private void MoveSelectedItemToBeforeItem(ListViewItem item, ListViewItem dragToItem)
        {
            // Get Drag Item Index in Selected Items List
            int dragIndex = selectedItemList.IndexOf(dragToItem);
            if (dragIndex < 0)
            {
                return;
            }

            // Remove Drag Item
            RemoveItemFromSelectedItemsListView(item);

            // Insert Drag Item To Index
            selectedItemList.Insert(dragIndex, item);          
            InserItemToSelectedItemListView(dragIndex, item);
        }

        /// <summary>
        /// Move Selected Items from Available To Selected
        /// </summary>
        private void MoveSelectedItemsFromAvailableToSelected()
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = listViewAvailableItems.SelectedItems;

            // The moves are made while iterating the selection. Each item is removed from its list
            // view as it moves.
            if ((null != selectedItems) && (selectedItems.Count > 0))
            {
                foreach (ListViewItem item in selectedItems)
                {
                    MoveItemFromAvailableToSelected(item);
                }
            }
        }

        /// <summary>
        /// Move Selected Items from Selected To Available
        /// </summary>
        private void MoveSelectedItemsFromSelectedToAvailable()
        {
            System.Windows.Forms.ListView.SelectedListViewItemCollection selectedItems = listViewSelectedItems.SelectedItems;

            if ((null != selectedItems) && (selectedItems.Count > 0))
            {
                foreach (ListViewItem item in selectedItems)
                {
                    MoveItemFromSelectedToAvailable(item);
                }
            }
        }


        /// <summary>
        /// Add Item To Available Items List
        /// </summary>
        /// <param name="item">Add an Item to the 'Available Items' list</param>
        private bool AddToAvailableItems(T item)
        {
            if (null == item)
            {
                return false;
            }

            // Default values for name, Image and description
            string itemName = GetItemName(item);
            Image itemImg = GetItemImage(item);
                        
            // Create new list view item
            ListViewItem newItem = new ListViewItem(itemName);
            if (null != newItem)
            {
                newItem.ToolTipText = itemName;
                newItem.Tag = item;
                // New available items always start as non-obsolete.
                newItem.BackColor = Color.White;
                if ((null != itemImg) )
                {
                    if (null != GetSmallImageListOfListViewAvailableItems())
                    {
                        newItem.ImageIndex = GetSmallImageListOfListViewAvailableItems().Images.Count;                        
                        GetSmallImageListOfListViewAvailableItems().Images.Add(itemImg);
                    }
                    else
                    {
                        newItem.ImageIndex = -1;
                    }
                }
                
                // A duplicate T keeps its first ListViewItem in the dictionary. The new
                // ListViewItem is still appended to availableItemList, so both appear in the list.
                try
                {
                    listViewItemsDictionary.Add(item, newItem);
                }
                catch
                { // Exception thrown for duplicate items
                }                
                availableItemList.Add(newItem);
            }
            else
            {
                throw (new Exception("Available item is null"));
            }
            return true;
        }

        /// <summary>
        /// Add an item from the ItemsTable to the SelectedItems Table
        /// </summary>
        /// <param name="item">Parameter that represents an item of type T</param>
        /// <returns>True of adding an item went successfull</returns>
        private bool AddToSelectedItems(T item)
        {
            if(null != item)
            {
                // Default values for name, Image and description
                string itemName = GetItemName(item);
                Image itemImg = GetItemImage(item);

                // Create new menu item
                ListViewItem newItem = new ListViewItem(itemName);
                if (null != newItem)
                {
                    newItem.BackColor = Color.White;
                    newItem.ToolTipText = itemName;
                    newItem.Tag = item;
                    if ((null != itemImg) && (null != GetSmallImageListOfListViewSelectedItems()))
                    {                        
                        newItem.ImageIndex = GetSmallImageListOfListViewSelectedItems().Images.Count;
                        GetSmallImageListOfListViewSelectedItems().Images.Add(itemImg);
                    }

                    // A selected T that has a ListViewItem in the dictionary is still available,
                    // so its available entry is removed and replaced by the new one. A T with no
                    // entry is no longer offered and is greyed as obsolete.
                    if (listViewItemsDictionary.ContainsKey(item))
                    {
                        ListViewItem avItem = null;
                        if (listViewItemsDictionary.TryGetValue(item, out avItem))
                        {
                            listViewItemsDictionary.Remove(item);
                            availableItemList.Remove(avItem);
                        } 
                    }
                    else
                    {
                        newItem.BackColor = Color.LightGray;
                    }
                    listViewItemsDictionary.Add(item, newItem);                    
                    selectedItemList.Add(newItem);
                    AddItemToSelectedItemsListView(newItem);
                }
                else
                {
                    throw (new Exception("Available item is null"));
                }
                // Each addition can push the list past MaximumLength. Trimming after every item
                // means the oldest entries are pushed out as later ones arrive.
                MoveExcessItemsFromSelectedToAvailableList();
            }
            return true;
        }
 
        /// <summary>
        /// Move from SelectedItems To AvailableItems, if the items in the selected items list
        /// exceed the maximum length.
        /// </summary>
        private void MoveExcessItemsFromSelectedToAvailableList()
        {
            // Ensures that the maximum length is never negative.
            if (MaximumLength < 0)
            {
                MaximumLength = 0;
            }

            // Trims from the front, so the most recently appended selections survive. Example:
            // limit 2 with 4 selected moves the first 2 back to the available list.
            if (this.MaximumLength < this.selectedItemList.Count && this.selectedItemList.Count > 0)
            {
                int nItemsToMove = this.selectedItemList.Count - MaximumLength;

                if (nItemsToMove > 0)
                {
                    for (int iCount = 0; iCount < nItemsToMove; iCount++)
                    {
                        this.MoveItemFromSelectedToAvailable(this.selectedItemList[0]);
                    }

                }
            }
        }

        /// <summary>
        /// Get the size of small Images in ImageList
        /// </summary>
        private int GetSmallImageWidth()
        {
            if (listViewAvailableItems.SmallImageList != null)
            {
                return listViewAvailableItems.SmallImageList.ImageSize.Width;
            }
            return 0;
        }

        /// <summary>
        /// Move Item From Selected Items To Availabel Items
        /// </summary>
        /// <param name="listViewItem">ListView Item</param>
        private void MoveItemFromSelectedToAvailable(ListViewItem listViewItem)
        {
            if (null != listViewItem)
            {
                RemoveItemFromSelectedItemsListView(listViewItem);

                // if item is obsolete, do not add it to available items
                if (IsItemObsolete(listViewItem))
                {
                    return;
                }
                CopyImageWhileMovingItemFromSelectedToAvailable(listViewItem);
                AddItemToAvailableItems(listViewItem);
            }
        }

        /// <summary>
        /// Copy Image From Selected Item To Available Item
        /// Use If Drag And Drop From Selected Items To Available Items            
        /// </summary>
        /// <param name="listViewItem">ListView Item</param>
        private void CopyImageWhileMovingItemFromSelectedToAvailable(ListViewItem listViewItem)
        {
            if ((null == listViewItem) ||
                (null == GetSmallImageListOfListViewAvailableItems()) ||
                (null == GetSmallImageListOfListViewSelectedItems()) ||
                (-1 >= listViewItem.ImageIndex) || (listViewItem.ImageIndex >= GetSmallImageListOfListViewSelectedItems().Images.Count))
            {
                return;
            }

            Image itemImg = GetSmallImageListOfListViewSelectedItems().Images[listViewItem.ImageIndex];

            if (null != itemImg)
            {
                // Each list view has its own ImageList, so an index from one list is meaningless
                // in the other. The image is appended to the target list and the item is
                // re-pointed at it. Images accumulate with every move and are only cleared by a
                // refresh.
                listViewItem.ImageIndex = this.GetSmallImageListOfListViewAvailableItems().Images.Count;
                
                this.GetSmallImageListOfListViewAvailableItems().Images.Add(itemImg);
            }
        }

        /// <summary>
        /// Copy Image From Available Item To Selected Item
        /// Use If Drag And Drop From Available Items To Selected Items 
        /// </summary>
        /// <param name="itemTo">ListView Item</param>
        private void CopyImageWhileMovingItemFromAvailableToSelected(ListViewItem itemTo)
        {
            if ((null == itemTo) || 
                (null == GetSmallImageListOfListViewAvailableItems()) ||
                (null == GetSmallImageListOfListViewSelectedItems()) ||
                (-1 >= itemTo.ImageIndex) || (itemTo.ImageIndex >= GetSmallImageListOfListViewAvailableItems().Images.Count))
            {
                return;
            }

            Image itemImg = GetSmallImageListOfListViewAvailableItems().Images[itemTo.ImageIndex];

            if (null != itemImg)
            {
                itemTo.ImageIndex = this.GetSmallImageListOfListViewSelectedItems().Images.Count;
                this.GetSmallImageListOfListViewSelectedItems().Images.Add(itemImg);

            }
        }

        /// <summary>
        /// Move Item from available to selected
        /// </summary> 
        /// <param name="listViewItem">Drag Item</param>
        private void MoveItemFromAvailableToSelected(ListViewItem listViewItem)
        {
            if (null == listViewItem)
            {
                return;
            }

            // Makes room for the new item by evicting the oldest selected entries from the front.
            // Example: MaximumLength 3 and 3 selected gives 0 + 1 = 1 eviction, so the list holds
            // 3 after the add. If MaximumLength was lowered to 2 while 5 were selected, 3 + 1 = 4
            // are evicted, leaving 1, and the add brings it to 2.
            if (MaximumLength <= this.selectedItemList.Count && this.selectedItemList.Count > 0)
            {
                int nItemsToMove = this.selectedItemList.Count - MaximumLength;
                // With MaximumLength 0 every selected item is evicted and nothing is added (see
                // below). The extra slot would therefore be meaningless.
                if (MaximumLength != 0)
                {
                    // Increment the count of items to be moved to make room for the item being moved 
                    nItemsToMove++;
                }
                for (int iCount = 0; iCount < nItemsToMove; iCount++)
                {
                    if (this.selectedItemList.Count > 0)
                    {
                        MoveItemFromSelectedToAvailable(this.selectedItemList[0]);
                    }
                }
            }
            // A limit of 0 turns "add" into a no-op that only empties the selected list.
            if (MaximumLength > 0)
            {
                // Remove Drag Item
                RemoveItemFromAvailableItemsListView(listViewItem);
                CopyImageWhileMovingItemFromAvailableToSelected(listViewItem);
                AddItemToSelectedItems(listViewItem);
            }            
        }

        #region Helper functions

        private void ClearAvailableList()
        {
            availableItemList.Clear();
            ClearAvailableListViewControlSafe();
        }

        private void ClearSelectedList()
        {
            selectedItemList.Clear();
            ClearSelectedListViewControlSafe();
        }

        /// <summary>
        /// Fills the reset List items in the Available and Selected Items List while clearing all contents in each of them
        /// </summary>
        public void ResetAvailableAndSelectedItems(List <T> initialAvailableItemList, List <T> initialSelectedItemList)
        {
            // Clear the available items Table
            ClearAvailableList();

            // Clear the selected Items Table
            ClearSelectedList();

            // If the initial 'available items list' was not null, add them to the AvailableItems Table
            if (null != initialAvailableItemList)
            {
                ListViewItem item = null;
                foreach (T currentItem in initialAvailableItemList)
                {
                    // Only T values that already have a ListViewItem from an earlier refresh or
                    // add can be shown. Unknown values are dropped.
                    item = GetListViewItemFromT(currentItem);
                    if (null != item)
                    {
                        AddToAvailableItemList(item);
                    }
                }
                if (availableItemList.Count > 0)
                {
                    // The view is filled in chunks of at most FeasibleItemCountToAdd. Example:
                    // 1200 items are added as 500, 500 and 200.
                    for (int i = 0; i < availableItemList.Count; i += FeasibleItemCountToAdd)
                    {
                        if ((availableItemList.Count - i) > FeasibleItemCountToAdd)
                        {
                            AddRangeToAvailableItemsListView(availableItemList.GetRange(i, FeasibleItemCountToAdd));
                        }
                        else
                        {
                            AddRangeToAvailableItemsListView(availableItemList.GetRange(i, availableItemList.Count - i));
                        }
                    }
                }
            }

            // If the initial 'selected items list' was not null, add them to the SelectedItems Table
            if (null != initialSelectedItemList)
            {
                ListViewItem item = null;
                foreach (T currentItem in initialSelectedItemList)
                {
                    item = GetListViewItemFromT(currentItem);
                    if (null != item)
                    {
                        // Selected items are appended without the MaximumLength check that
                        // MoveItemFromAvailableToSelected applies.
                        AddItemToSelectedItems(item);
                    }
                }
            }
        }
        #endregion Helper functions

        private void ResetColumnWidthToClientWidth()
        {
            // Reset all columns of availableItems to thread safe client width
            SetAvailableListViewColumnWidth(listViewAvailableItems.ClientSize.Width);

            // Reset all columns of selectedItems to thread safe client width
            SetSelectedListViewColumnWidth(listViewSelectedItems.ClientSize.Width);            
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            ClearSelectedItems();
            base.OnVisibleChanged(e);
        }

        #endregion
        #region Dispose Members

        protected override void Dispose(bool disposing)
        {
            //set event so that all threads waiting for event can get out of wait state.
            eventRefreshThreadReceived.Set();


            if ((null != refreshThread) && (refreshThread.IsAlive))
            {
                refreshThread.Abort();
            }

            if ((null != refreshAvailableItemsListThread) && (refreshAvailableItemsListThread.IsAlive))
            {
                refreshAvailableItemsListThread.Abort();
            }

            if ((null != refreshSelectedItemsListThread) && (refreshSelectedItemsListThread.IsAlive))
            {
                refreshSelectedItemsListThread.Abort();
            }

            // bStop and eventReceived together let the filter loop leave its wait and its outer
            // while; bStop is set first, so that the woken loop does not touch the destroyed
            // controls. Join then waits for the abort to complete before the components are disposed.
            bStop = true;
            bFilterTextChanged = false;
            eventReceived.Set();
            if ((null != filterThread) && (filterThread.IsAlive))
            {
                filterThread.Abort();
                filterThread.Join();
            }
            
            if (disposing && (null != components))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label labelFilter;
        private System.Windows.Forms.TextBox textBoxFilter;
        private ListViewCustom listViewAvailableItems;
        private ListViewCustom listViewSelectedItems;
        private System.Windows.Forms.ColumnHeader availableItemsColumnHeader;
        private System.Windows.Forms.ColumnHeader selectedItemsColumnHeader;
        private System.Windows.Forms.Label labelAction;

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labelFilter = new System.Windows.Forms.Label();
            this.textBoxFilter = new System.Windows.Forms.TextBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.labelAction = new System.Windows.Forms.Label();
            this.listViewSelectedItems = new ListViewCustom();
            this.selectedItemsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.listViewAvailableItems = new ListViewCustom();
            this.availableItemsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 0;
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnApply.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Location = new System.Drawing.Point(125, 247);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(53, 23);
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "Apply";
            this.btnApply.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(183, 247);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(58, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoEllipsis = true;
            this.labelFilter.Location = new System.Drawing.Point(-2, 5);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(124, 16);
            this.labelFilter.TabIndex = 11;
            this.labelFilter.Text = "Show items containing";
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Location = new System.Drawing.Point(122, 2);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new System.Drawing.Size(64, 20);
            this.textBoxFilter.TabIndex = 0;
            this.textBoxFilter.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnRemove.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemove.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemove.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRemove.Location = new System.Drawing.Point(144, 183);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(21, 22);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "-";
            this.btnRemove.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnAdd.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnAdd.Location = new System.Drawing.Point(116, 183);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(21, 22);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "+";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // labelAction
            // 
            this.labelAction.AutoEllipsis = true;
            this.labelAction.Location = new System.Drawing.Point(0, 186);
            this.labelAction.Name = "labelAction";
            this.labelAction.Size = new System.Drawing.Size(114, 13);
            this.labelAction.TabIndex = 15;
            this.labelAction.Text = "Assigned To";
            // 
            // listViewSelectedItems
            // 
            this.listViewSelectedItems.AllowDrop = true;
            this.listViewSelectedItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.selectedItemsColumnHeader});
            this.listViewSelectedItems.EnableControl = true;
            this.listViewSelectedItems.FullRowSelect = true;
            this.listViewSelectedItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewSelectedItems.Location = new System.Drawing.Point(-1, 207);
            this.listViewSelectedItems.Name = "listViewSelectedItems";
            this.listViewSelectedItems.Size = new System.Drawing.Size(248, 38);
            this.listViewSelectedItems.TabIndex = 4;
            this.listViewSelectedItems.UseCompatibleStateImageBehavior = false;
            this.listViewSelectedItems.View = System.Windows.Forms.View.Details;
            this.listViewSelectedItems.SelectedIndexChanged += new System.EventHandler(this.listViewAvailableItems_SelectedIndexChanged);
            this.listViewSelectedItems.DoubleClick += new System.EventHandler(this.listViewSelectedItems_DoubleClick);
            this.listViewSelectedItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewSelectedItems_DragDrop);
            this.listViewSelectedItems.DragEnter += new System.Windows.Forms.DragEventHandler(this.ListView_DragEnter);
            this.listViewSelectedItems.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ListView_ItemDrag);
            this.listViewSelectedItems.DragOver += new System.Windows.Forms.DragEventHandler(this.ListView_DragOver);
            // 
            // listViewAvailableItems
            // 
            this.listViewAvailableItems.AllowDrop = true;
            this.listViewAvailableItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.availableItemsColumnHeader});
            this.listViewAvailableItems.EnableControl = true;
            this.listViewAvailableItems.FullRowSelect = true;
            this.listViewAvailableItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewAvailableItems.Location = new System.Drawing.Point(-1, 24);
            this.listViewAvailableItems.Name = "listViewAvailableItems";
            this.listViewAvailableItems.Size = new System.Drawing.Size(248, 157);
            this.listViewAvailableItems.TabIndex = 1;
            this.listViewAvailableItems.UseCompatibleStateImageBehavior = false;
            this.listViewAvailableItems.View = System.Windows.Forms.View.Details;
            this.listViewAvailableItems.SelectedIndexChanged += new System.EventHandler(this.listViewAvailableItems_SelectedIndexChanged);
            this.listViewAvailableItems.DoubleClick += new System.EventHandler(this.listViewAvailableItems_DoubleClick);
            this.listViewAvailableItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewAvailableItems_DragDrop);
            this.listViewAvailableItems.DragEnter += new System.Windows.Forms.DragEventHandler(this.ListView_DragEnter);
            this.listViewAvailableItems.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.ListView_ItemDrag);
            this.listViewAvailableItems.DragOver += new System.Windows.Forms.DragEventHandler(this.ListView_DragOver);
            // 
            // SequenceEditorBasicControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.labelAction);
            this.Controls.Add(this.listViewSelectedItems);
            this.Controls.Add(this.listViewAvailableItems);
            this.Controls.Add(this.textBoxFilter);
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Name = "SequenceEditorBasicControl";
            this.Size = new System.Drawing.Size(246, 277);
            this.Load += new System.EventHandler(this.SequenceEditorCustomControl_Load);
            this.SizeChanged += new System.EventHandler(this.SequenceEditorBasicControl_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
