/*
 * View model that binds an UpdateFirmwareControl to a firmware tree and to a list of archive
 * versions the user can pick from. Selecting an archive version or archive path calls
 * RefreshArchiveFunctor with that path and with SetFirmwareTree as the callback, which pushes the
 * returned nodes into both the view and the FirmwareTree collection. SetView and ResetView attach
 * and detach the view, moving DataContext and the Loaded handler that groups the archive list.
 * Dispose clears the callbacks before the selection properties, so resetting those triggers
 * neither a warning nor a reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using torneTec.PlatformManagement.BasicControls.Properties;
using torneTec.PlatformManagement.BasicControls.Utils;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware
{
    public sealed class UpdateFirmwareControlViewModel : DisposableClass, INotifyPropertyChanged
    {
        #region constructor
        public UpdateFirmwareControlViewModel()
        {
            _view = null;
            // Attaches and detaches the item PropertyChanged handler as archive versions are added
            // or removed.
            _archiveVersions.CollectionChanged += _archiveVersions_CollectionChanged;
        }


        public UpdateFirmwareControlViewModel(UpdateFirmwareControl view)
        {
            _view = view;
            // Setting DataContext makes the view's data bindings resolve against this instance.
            _view.DataContext = this;
            _view.Loaded += _view_Loaded;

            _archiveVersions.CollectionChanged += _archiveVersions_CollectionChanged;
        }

        #endregion
        #region public members



        public UpdateFirmwareControl View
        {
            get { return _view; }
            set { _view = value; }
        }

        /// <summary>
        /// Sets and prepares the view. Completely replaces the view.
        /// If we already have a view object, clean it before creating a new one.
        /// (the second case happens when FirmwareSelectionDialog navigates to a new tree)
        /// </summary>        
        public void SetView(UpdateFirmwareControl view)
        {
            // A null view is ignored and the current view is kept.
            if (view != null)
            {
                if (View != null)
                {
                    View.Loaded -= _view_Loaded;                
                    View.FirmwareTree = new List<FirmwareItem>();
                    // Clearing FirmwareTree when a previous view exists means the new view below
                    // starts with an empty tree; only a first SetView shows items already held.
                    FirmwareTree.Clear();
                    View.DataContext = null;                    
                    View = null;   
                }
                View = view;             
                View.DataContext = this;     
                // The view copies the collection's current items, so later additions to
                // FirmwareTree are not shown unless SetFirmwareTree or this assignment runs again.
                View.FirmwareTree = FirmwareTree;
                View.Loaded += _view_Loaded;
                View.Refresh();
                View.UpdateUpdateButtonState();
                // Makes WPF re-query CanExecute, so the update command reflects the new view's
                // IsFirmwareUpdateEnabled.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Completely resets the view and removes all data.
        /// (use the "FirmwareTree.Clear()" to keep the view visible)
        /// </summary>
        public void ResetView()
        {
            if (View != null)
            {
                // Afterwards View is null, so SetMode does nothing, SetFirmwareTree updates only
                // FirmwareTree, and GetSelectedFirmwareItems cannot run until SetView attaches a
                // view again.
                View.Loaded -= _view_Loaded;                
                View.FirmwareTree = new List<FirmwareItem>();
                FirmwareTree.Clear();
                View.DataContext = null;
                View = null;
            }
        }

        void _archiveVersions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; other actions, such as the Reset that Clear raises,
            // change no subscriptions.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        var inpcitem = item as INotifyPropertyChanged;
                        if (inpcitem != null)
                        {
                            inpcitem.PropertyChanged += item_PropertyChanged;
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        var inpcitem = item as INotifyPropertyChanged;
                        if (inpcitem != null)
                        {
                           inpcitem.PropertyChanged -= item_PropertyChanged;
                        }
                    }
                    break;

            }
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = sender as ArchiveVersionItem;
            if (item != null)
            {
                switch (e.PropertyName)
                {
                    case "IsSelected":
                        break;
                }
            }
        }

        
        /// <summary>
        /// Groups and sorts the archive list.
        /// </summary>
        void _view_Loaded(object sender, RoutedEventArgs e)
        {
            Group();
        }

        /// <summary>
        /// Groups the listview collection.
        /// </summary>
        public void Group()
        {
            // Requires an attached view; if its ArchiveSelectionBox has no ItemsSource, there is
            // no default view and nothing is grouped.
            ICollectionView collView = CollectionViewSource.GetDefaultView(_view.ArchiveSelectionBox.ItemsSource);            
            if (collView != null)
            {
                // Existing descriptions are cleared first, so repeated Loaded events do not stack
                // duplicate groups or sorts.
                collView.GroupDescriptions.Clear();
                collView.SortDescriptions.Clear();
                collView.GroupDescriptions.Add(new PropertyGroupDescription("Release"));
                collView.SortDescriptions.Add(new SortDescription("Release", ListSortDirection.Descending));
                // Groups are keyed by Release; the newest Release comes first, then the newest
                // Version within each Release.
                collView.SortDescriptions.Add(new SortDescription("Version", ListSortDirection.Descending));
            }
        }

        public void SetFirmwareTree(IEnumerable<FirmwareItem> fwTree)
        {
            if (View != null)
            {
                // The view gets the incoming sequence directly and copies it, so the sequence is
                // enumerated twice: once here and once by ToList below.
                View.FirmwareTree = fwTree;
            }
            // FirmwareTree is cleared before the copy, so passing FirmwareTree itself leaves it
            // empty.
            FirmwareTree.Clear();
            fwTree.ToList().ForEach(x =>
            {
                FirmwareTree.Add(x);
            });

            if (View != null)
            {
                View.UpdateUpdateButtonState();
            }
        }

        public IEnumerable<FirmwareItem> GetSelectedFirmwareItems()
        {
            var allitems = new List<FirmwareItem>();
            // Requires an attached view; reads the view's tree rather than FirmwareTree, so it
            // reflects what is shown.
            foreach (var item in View.FirmwareTree)
            {
                allitems.AddRange(item.AllItems);
            }
            // Returns every node with Update true, parents and children alike, in pre-order.
            var selectedItemsList = allitems.FindAll(z => z.Update);            
            return selectedItemsList;
        }

        public void SetMode(bool isRepairMode)
        {
            if (View != null)
            {
                // Without a view the request is dropped; IsRepairMode is not changed by this call
                // either.
                View.SetMode(isRepairMode);
            }
        }

        #endregion

        #region INotifyPropertyChanged members
        public bool IsRepairMode
        {
            get { return _isRepairMode; }
            set
            {
                // Only stores and announces the flag; switching the view's mode goes through
                // SetMode.
                _isRepairMode = value;                
                OnPropertyChanged("IsRepairMode");
            }
        }

        /// <summary>
        /// List of firmware packages (like ASM, GPL, ...)
        /// </summary>
        public ObservableCollection<FirmwareItem> FirmwareTree
        {
            // Read-only reference; its contents are replaced by SetFirmwareTree and emptied by
            // SetView and ResetView.
            get { return _firmwareTree; }
        }

        /// <summary>
        /// List of the found archives
        /// </summary>
        public IList<ArchiveVersionItem> ArchiveVersions
        {
            // Returned as IList, so callers add and remove entries directly, which drives the
            // subscriptions in the collection-changed handler.
            get { return _archiveVersions; }
        }


        /// <summary>
        /// The currently selected archive version.
        /// </summary>
        public ArchiveVersionItem SelectedArchiveVersion
        {
            get { return _selectedArchiveVersion; }
            set
            {
                // Assigning the current value does nothing: no warning, notification or reload.
                if (value != _selectedArchiveVersion)
                {
                    // Example: with the recommended version selected and the flag still set,
                    // picking another version calls WarnUserFunctor("Recommended") once. The flag
                    // is then cleared even without a functor, so later moves away from the
                    // recommended version give no warning. The functor's bool result is ignored
                    // and cannot stop the change.
                    if ((_selectedArchiveVersion != null)
                        && (object.Equals(_selectedArchiveVersion, _recommendedArchiveVersion))
                        && _warnIfLeavingRecommended)
                    {
                        if (WarnUserFunctor != null)
                        {
                            WarnUserFunctor("Recommended");
                        }
                        _warnIfLeavingRecommended = false;
                    }

                    _selectedArchiveVersion = value;
                    OnPropertyChanged("SelectedArchiveVersion");

                    if (RefreshArchiveFunctor != null)
                    {
                        // Example: Path "archives" and FileName "fw.zip" give "archives\fw.zip" on
                        // Windows, and clearing the selection passes an empty string.
                        // SetFirmwareTree is handed over as the callback that receives the
                        // archive's tree.
                        string folder = _selectedArchiveVersion != null ? Path.Combine(_selectedArchiveVersion.Path, _selectedArchiveVersion.FileName) : string.Empty;
                        RefreshArchiveFunctor(folder, SetFirmwareTree);
                    }
                }
            }
        }

        /// <summary>
        /// The currently selected firmware archive.
        /// </summary>
        public string SelectedFirmwareArchive
        {
            get { return _selectedFirmwareArchive; }
            set
            {
                // Unlike SelectedArchiveVersion, there is no equality check: every assignment
                // notifies and calls RefreshArchiveFunctor again.
                _selectedFirmwareArchive = value;
                OnPropertyChanged("SelectedFirmwareArchive");

                if (RefreshArchiveFunctor != null)
                {                    
                    RefreshArchiveFunctor(_selectedFirmwareArchive, SetFirmwareTree);
                }
            }
        }

        /// <summary>
        /// The function to call when the user has selected a new firmware archive.
        /// </summary>
        public Action<string, Action<IEnumerable<FirmwareItem>>> RefreshArchiveFunctor
        {
            get { return _refreshArchiveFunctor; }
            set { _refreshArchiveFunctor = value; }
        }

        /// <summary>
        /// Enables or disables the archive selection.
        /// </summary>
        public bool IsArchiveSelectionEnabled
        {
            get { return _isArchiveSelectionEnabled; }
            set
            {
                _isArchiveSelectionEnabled = value;
                OnPropertyChanged("IsArchiveSelectionEnabled");
            }
        }

        /// <summary>
        /// Expands or collapses the archive selection.
        /// </summary>
        public bool IsArchiveSelectorExpanded
        {
            get { return _isArchiveSelectorExpanded; }
            set
            {
                _isArchiveSelectorExpanded = value;
                OnPropertyChanged("IsArchiveSelectorExpanded");
            }
        }

        /// <summary>
        /// Shows or hides the archive selection.
        /// </summary>
        public bool IsArchiveSelectorVisible
        {
            get { return _isArchiveSelectorVisible; }
            set
            {
                _isArchiveSelectorVisible = value;
                OnPropertyChanged("IsArchiveSelectorVisible"); 
            }
        }

        /// <summary>
        /// The recommended archive version.
        /// </summary>
        public ArchiveVersionItem RecommendedArchiveVersion
        {
            get
            {
                return _recommendedArchiveVersion;
            }
            set
            {
                _recommendedArchiveVersion = value;
                OnPropertyChanged("RecommendedArchiveVersion");
            }
        }

        /// <summary>
        /// The function to call when the user selects something with modifies the firmware archives.
        /// </summary>
        public Func<string, bool> WarnUserFunctor
        {
            get { return _warnUserFunctor; }
            set { _warnUserFunctor = value; }
        }

        /// <summary>
        /// Text shown if no archive is selectable.
        /// </summary>
        public string TextSelectArchive
        {
            get { return _textSelectArchive; }
            set
            {
                _textSelectArchive = value;
                OnPropertyChanged("TextSelectArchive");
            }
        }

        /// <summary>
        /// INotifyPropertyChanged.OnPropertyChanged Implementation - You need this event
        /// to notify WPF that properties have changed
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The disposing flag is not consulted; the cleanup below runs on both paths.
            base.Dispose(disposing);
            // Both callbacks are cleared first, so resetting SelectedArchiveVersion and
            // SelectedFirmwareArchive below neither warns nor reloads an archive.
            RefreshArchiveFunctor = null;
            WarnUserFunctor = null;
            IsArchiveSelectionEnabled = false;
            IsArchiveSelectorExpanded = false;
            RecommendedArchiveVersion = null;
            SelectedArchiveVersion = null;
            SelectedFirmwareArchive = null;
            ArchiveVersions.Clear();
            if (View != null)
            {                
                // The view is emptied and refreshed before ResetView detaches it, so it stops
                // showing the old nodes.
                View.FirmwareTree = new List<FirmwareItem>();                
                View.Refresh();
                ResetView();
            }
        }

        private readonly ObservableCollection<FirmwareItem> _firmwareTree = new ObservableCollection<FirmwareItem>();
        private readonly ObservableCollection<ArchiveVersionItem> _archiveVersions = new ObservableCollection<ArchiveVersionItem>();

        private bool _isRepairMode;
        private UpdateFirmwareControl _view;
        private ArchiveVersionItem _selectedArchiveVersion;
        private string _selectedFirmwareArchive = string.Empty;
        private Action<string, Action<IEnumerable<FirmwareItem>>> _refreshArchiveFunctor;
        private bool _isArchiveSelectionEnabled;
        private bool _isArchiveSelectorExpanded;
        /// <summary>
        /// The selector starts visible, while selection enabled and expanded start false.
        /// </summary>
        private bool _isArchiveSelectorVisible = true;
        private ArchiveVersionItem _recommendedArchiveVersion;
        private Func<string, bool> _warnUserFunctor;
        /// <summary>
        /// One-shot per view model: cleared by the first move away from the recommended version and
        /// never set again.
        /// </summary>
        private bool _warnIfLeavingRecommended = true;
        private string _textSelectArchive = Resources.TextSelectArchive;
    }
}
