using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using torneTec.Common.GUI.VirtualTreeListControl.Data;
using torneTec.Common.GUI.VirtualTreeListControl.Extensions;
using torneTec.Common.GUI.VirtualTreeListControl.GUI;
using torneTec.Common.GUI.VirtualTreeListControl.GUI.DragAndDrop;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.MetaModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using MenuItem = System.Windows.Controls.MenuItem;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class TehTreeListControl<T> : TehTreeListControl
    {
        /// <summary>
        /// Reflection binding flags covering instance members of every visibility.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Columns in model order, filled lazily from OriginalColumns by the AllColumns getter and
        /// rebuilt in saved order by SetSerializationData; the column code edits Index, Width and
        /// IsVisible on these entries.
        /// </summary>
        private readonly List<IColumnInfo> allColumns = new List<IColumnInfo>();
        /// <summary>
        /// Defers an incremental search by IncrementalSearchDelay milliseconds; SearchTimerOnTick
        /// stops it on entry, so each Start yields at most one search.
        /// </summary>
        private readonly DispatcherTimer searchTimer = new DispatcherTimer();
        /// <summary>
        /// Hides the incremental search popup twice the search delay after it was shown, but only
        /// in ShowOnlyOnChangeAndNavigation mode; in other modes its tick just stops it.
        /// </summary>
        private readonly DispatcherTimer hideSearchPopupTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot timer that hides the no-match message twice the search delay after FindText
        /// showed it.
        /// </summary>
        private readonly DispatcherTimer hideSearchNoMatchPopupTimer = new DispatcherTimer();
        /// <summary>
        /// Popup over the searched column showing the column name and the typed incremental text.
        /// </summary>
        private readonly TextBlockAdorner incrementalSearchAdorner;
        /// <summary>
        /// Message shown near the mouse pointer when FindText finds nothing.
        /// </summary>
        private readonly TextBlockAdorner searchNoMatchAdorner;
        /// <summary>
        /// Starts drags of the selected rows; the dragged data comes from OnPrepareDragData through
        /// DragManagerOnPrepareDragAndDropData.
        /// </summary>
        private readonly ListViewDragDropManager dragManager;
        /// <summary>
        /// Tells a slow second click on the same row, which starts renaming, from a double click,
        /// which stops this timer in OnMouseDoubleClick and runs the default command instead.
        /// </summary>
        private readonly DispatcherTimer editClickWaitTimer;
        private Color alternationRowColor1 = Colors.White;
        private Color alternationRowColor2 = Colors.WhiteSmoke;
        /// <summary>
        /// Coordinates ColumnsOnCollectionChanged with its own corrective moves. True marks the
        /// next Move event as one this code caused and must ignore. Null means the next Move is a
        /// user drag that has to be evaluated.
        /// </summary>
        private bool? cancelMoveColumn;
        private List<IColumnInfo> columns = new List<IColumnInfo>();
        private VirtualizingCollection<T> collection;
        private IColumnInfo currentlySortedColumn;
        /// <summary>
        /// Row that keyboard focus returns to after menus, refreshes and expand or collapse; reset
        /// to null when it becomes unreachable or SetSelectedNode could not select it.
        /// </summary>
        private INodeInfoEx<T> currentNode;
        private ITreeMultiCommand deleteCommand;
        private ITreeMultiCommand editCommand;
        /// <summary>
        /// Search state of the last FindText call that found something; SearchTimerOnTick restores
        /// it after a longer text failed, so F3 goes on from the last good match.
        /// </summary>
        private IncrementalSearchInformation lastMatchedSearchInformation;
        /// <summary>
        /// Search state for LastSearchText; null means the next FindText builds a new enumerator.
        /// </summary>
        private IncrementalSearchInformation currentSearchInformation;
        /// <summary>
        /// Set while SearchTimerOnTick rolls IncrementalSearchString back, so the setter updates
        /// text and popup without starting another search or rollback.
        /// </summary>
        private bool disableIncrementalSearchTemporarily;
        /// <summary>
        /// Column searched by the last FindText; preferred when placing both popups, and cleared
        /// when a new sort column is set.
        /// </summary>
        private IColumnInfo lastSearchColumnInfo;
        private SearchMode currentSearchMode;
        private bool isRightClickOnColumn;
        /// <summary>
        /// Row hit by the previous single left click, used to recognise a second click on the same
        /// row that may start renaming.
        /// </summary>
        private object lastClickedNode;
        /// <summary>
        /// Element under the last mouse press; OnEditClickWaitTimerTick uses it to find the clicked
        /// row once the wait is over.
        /// </summary>
        private DependencyObject lastDependencyObject;
        private SortAdorner sortAdorner;
        /// <summary>
        /// Column last sorted through SetSortedColumn; incremental search searches it, and the
        /// popups are placed over it unless a search column was given.
        /// </summary>
        private IColumnInfo sortedColumnInfo;
        private Tree<T> tree;
        private ITreeMetaModel<T> treeMetaModel;
        private bool useCaseSensitiveSearch;
        private bool useStartsWithForSearch;
        /// <summary>
        /// Last incremental text that produced a match; a longer text that fails is rolled back to
        /// it.
        /// </summary>
        private string lastIncrementalSearchMatch;
        private Color filterTextColor = Color.FromRgb(0, 0, 127);
        private SolidColorBrush filterTextColorBrush = new SolidColorBrush(Color.FromRgb(0, 0, 127));
        private Color gridLinesColor = Colors.White;
        /// <summary>
        /// Characters that ConvertWildcardToRegularExpression either translates (* and ?) or
        /// escapes with a backslash.
        /// </summary>
        public const char EscapeCharAsterisk = '*';
        public const char EscapeCharDollar = '$';
        public const string EscapeCharDotAsterisk = ".*";
        public const char EscapeCharPoint = '.';
        public const char EscapeCharQuestion = '?';
        public const char EscapeCharSquareBracketLeft = '[';
        public const char EscapeCharBackslash = '\\';
        public const char EscapeCharCircumflex = '^';
        /// <summary>
        /// Incremental search delay in milliseconds.
        /// </summary>
        private int incrementalSearchDelay = 500;
        private string lastSearchText = string.Empty;
        private SolidColorBrush standardTextColorBrush = new SolidColorBrush(Colors.Black);
        private Color textColor = Colors.Black;
        /// <summary>
        /// Cleared while ExecuteActionAndRestoreSelection runs its action, so OnSelectionChanged
        /// does not copy the selection churn of regenerated rows into the nodes' IsSelected.
        /// </summary>
        private bool allowSelectionUpdate = true;

        /// <summary>
        /// Attached property holding the typed incremental text; it defaults to an empty string
        /// rather than null, so the Length and comparison checks in the setter and in
        /// SearchTimerOnTick work from the start.
        /// </summary>
        public static readonly DependencyProperty IncrementalSearchStringProperty = DependencyProperty.RegisterAttached(
            "IncrementalSearchString", typeof(string), typeof(TehTreeListControl<T>),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Attached property for the normal, non-incremental search text.
        /// </summary>
        public static readonly DependencyProperty SearchStringProperty =
            DependencyProperty.RegisterAttached("SearchString", typeof(string), typeof(TehTreeListControl<T>),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Non-public gripper field of GridViewColumnHeader, read by reflection so
        /// GridViewColumnHeaderOnSizeChanged can reshape the resize thumb; it is null when the
        /// field does not exist, and that handler checks for this.
        /// </summary>
        private static readonly FieldInfo HeaderGripperField = typeof(GridViewColumnHeader).GetField("_headerGripper",
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

        public TehTreeListControl()
        {
            PopupModeIncrementalSearch = IncrementalSearchPopupMode.AlwaysShow;
            // Drag data is built on demand from the selected rows; no drag adorner is drawn.
            dragManager = new ListViewDragDropManager(this);
            dragManager.PrepareDragAndDropData += DragManagerOnPrepareDragAndDropData;
            dragManager.ShowDragAdorner = false;
            // Makes SetSelectedNode scroll the selected row towards the middle of the viewport.
            CenterSelection = true;

            // Class handlers route the SelectAll command through CanSelectAllNodes and
            // SelectAllNodes, so Ctrl+A either selects through the tree model or is disabled.
            EventManager.RegisterClassHandler(GetType(), CommandManager.CanExecuteEvent,
                new CanExecuteRoutedEventHandler(OnCanExecutedRoutedEventHandler));
            EventManager.RegisterClassHandler(GetType(), CommandManager.ExecutedEvent,
                new ExecutedRoutedEventHandler(OnExecutedRoutedEventHandler));

            // Registered with handledEventsToo so the column gripper's DragDelta still reaches
            // Thumb_DragDelta after the header has handled it; that handler keeps each column at
            // or above its MinWidth.
            AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);

            IsFiltered = false;
            IsTabStop = false;

            // The interval equals the system double-click time, so the wait outlasts a double
            // click. This constructor overload starts the timer at once; its first tick normally
            // finds nothing to rename and stops it.
            editClickWaitTimer = new DispatcherTimer(
                new TimeSpan(0, 0, 0, 0, (int)TehListItem.GetDoubleClickTime()),
                DispatcherPriority.Background,
                OnEditClickWaitTimerTick,
                Dispatcher.CurrentDispatcher
            );

            Focusable = false;
            // Also sets searchTimer's interval. The hide timers below use twice this value, 1000
            // ms by default, and keep that interval if IncrementalSearchDelay changes later.
            IncrementalSearchDelay = 500;

            hideSearchNoMatchPopupTimer.Interval = new TimeSpan(0, 0, 0, 0, IncrementalSearchDelay * 2);
            hideSearchNoMatchPopupTimer.Tick += HideSearchNoMatchPopupTimerOnTick;

            hideSearchPopupTimer.Interval = new TimeSpan(0, 0, 0, 0, IncrementalSearchDelay * 2);
            hideSearchPopupTimer.Tick += HideSearchPopupTimerTick;

            searchTimer.Interval = new TimeSpan(0, 0, 0, 0, IncrementalSearchDelay);
            searchTimer.Tick += SearchTimerOnTick;

            // Both adorners start collapsed and are only added to the adorner layer when first
            // needed, since the layer may not exist yet while the control is being constructed.
            incrementalSearchAdorner = new TextBlockAdorner(this, string.Empty, null)
            {
                Width = 400,
                Visibility = Visibility.Collapsed,
                Opacity = 0.95,
                Height = 18
            };

            searchNoMatchAdorner = new TextBlockAdorner(this, string.Empty, Brushes.LightSalmon)
            {
                Width = 400,
                Visibility = Visibility.Collapsed,
                Opacity = 0.95,
                Height = 20
            };

            // Turns off the ItemsControl built-in text search, so typed keys only drive
            // HandleIncrementalSearch.
            IsTextSearchEnabled = false;
        }

        /// <summary>
        /// Tick of the one-shot no-match timer: hides the message and stops the timer.
        /// </summary>
        private void HideSearchNoMatchPopupTimerOnTick(object sender, EventArgs eventArgs)
        {
            UpdateSearchNoMatchPopupVisibility(false);
            hideSearchNoMatchPopupTimer.Stop();
        }

        public event EventHandler ColumnCollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each set rebuilds the brush and invalidates the colours of realized rows, even when the
        /// colour is unchanged.
        /// </summary>
        public Color AlternationRowColor1
        {
            get => alternationRowColor1;
            set
            {
                alternationRowColor1 = value;
                RaisePropertyChanged();
                AlternationRowColor1Brush = new SolidColorBrush(value);
                ApplyColorSettings();
            }
        }

        /// <summary>
        /// Same as AlternationRowColor1, for the second alternation colour.
        /// </summary>
        public Color AlternationRowColor2
        {
            get => alternationRowColor2;
            set
            {
                alternationRowColor2 = value;
                RaisePropertyChanged();
                AlternationRowColor2Brush = new SolidColorBrush(value);
                ApplyColorSettings();
            }
        }

        /// <summary>
        /// Set by SetSortedColumn; FindText compares the search column with it to choose the
        /// sort-aware search path.
        /// </summary>
        public IColumnInfo CurrentlySortedColumn
        {
            get => currentlySortedColumn;
            private set
            {
                currentlySortedColumn = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Plain field access; unlike the other properties it raises no change notification.
        /// </summary>
        public INodeInfoEx<T> CurrentNode
        {
            get => currentNode;
            set => currentNode = value;
        }

        public VirtualizingCollection<T> DataList => collection;

        /// <summary>
        /// Set by LoadData from the context menu model; the Delete key runs it for the whole
        /// selection.
        /// </summary>
        public ITreeMultiCommand DeleteCommand
        {
            get => deleteCommand;
            set
            {
                deleteCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set by LoadData from the context menu model; renaming is offered only for nodes this
        /// command reports as supported.
        /// </summary>
        public ITreeMultiCommand EditCommand
        {
            get => editCommand;
            private set
            {
                editCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Only a real change builds a new brush; the brush setter then refreshes the Foreground
        /// binding.
        /// </summary>
        public Color FilterTextColor
        {
            get => filterTextColor;
            set
            {
                if (filterTextColor != value)
                {
                    filterTextColor = value;
                    FilterTextColorBrush = new SolidColorBrush(filterTextColor);
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Replacing the brush re-reads the control's Foreground binding, so rows change colour
        /// without regeneration.
        /// </summary>
        public SolidColorBrush FilterTextColorBrush
        {
            get => filterTextColorBrush;
            set
            {
                filterTextColorBrush = value;
                RaisePropertyChanged();
                UpdateTextColorBindings();
            }
        }

        /// <summary>
        /// Reads a private field of ItemContainerGenerator by reflection; returns -1 when the field
        /// is not found.
        /// </summary>
        public int FirstVisibleRowIndex
        {
            get
            {
                int firstVisibleRowIndex = -1;

                var fieldInfo = ItemContainerGenerator.GetType().GetField("_startIndexForUIFromItem",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                if (fieldInfo != null)
                {
                    firstVisibleRowIndex = Convert.ToInt32(fieldInfo.GetValue(ItemContainerGenerator));
                }

                return firstVisibleRowIndex;
            }
        }

        /// <summary>
        /// Builds the brush only when the colour changes; since the default is White,
        /// GridLinesColorBrush stays null until a different colour is set.
        /// </summary>
        public Color GridLinesColor
        {
            get => gridLinesColor;
            set
            {
                if (value != gridLinesColor)
                {
                    gridLinesColor = value;
                    RaisePropertyChanged();
                    gridLinesColorBrush = new SolidColorBrush(value);
                    ApplyColorSettings();
                }
            }
        }

        private SolidColorBrush gridLinesColorBrush;

        public SolidColorBrush GridLinesColorBrush => gridLinesColorBrush;

        /// <summary>
        /// Stopping the timer drops a pending delayed search, and the new interval takes effect on
        /// the next Start. Only searchTimer follows this value.
        /// </summary>
        public int IncrementalSearchDelay
        {
            get => incrementalSearchDelay;
            set
            {
                incrementalSearchDelay = value;
                searchTimer.Stop();
                searchTimer.Interval = new TimeSpan(0, 0, 0, 0, IncrementalSearchDelay);
            }
        }

        /// <summary>
        /// A different value drops the cached search, so the next FindText starts from the top;
        /// switching to Normal mode then cancels an active incremental search.
        /// </summary>
        public string SearchString
        {
            get => (string) GetValue(SearchStringProperty);
            set
            {
                // Ordinal comparison, so a change in letter case alone also counts as a new text.
                if (string.CompareOrdinal(SearchString, value) != 0)
                {
                    ClearSearch();
                }

                SetValue(SearchStringProperty, value);

                // Going from Incremental to Normal runs CancelIncrementalSearch; staying in Normal
                // changes nothing.
                CurrentSearchMode = SearchMode.Normal;
            }
        }

        /// <summary>
        /// Drives incremental search. A new non-empty, non-wildcard text is searched at once or
        /// after the delay, and a lone * or ? is only displayed. A text equal to LastSearchText is
        /// reset to the last successful match, or shortened by one character when there is none.
        /// Example: with "a" matched, typing b searches "ab"; if that fails, SearchTimerOnTick sets
        /// the text back to "a" without searching. Typing that same b again then yields "ab" equal
        /// to LastSearchText, which snaps straight back to "a" without another search.
        /// </summary>
        public string IncrementalSearchString
        {
            get => (string) GetValue(IncrementalSearchStringProperty);
            set
            {
                SetValue(IncrementalSearchStringProperty, value);

                // Only a non-empty value switches to incremental mode; if normal mode was active,
                // its cached search is cleared first through CurrentSearchMode.
                if (!string.IsNullOrEmpty(value))
                {
                    CurrentSearchMode = SearchMode.Incremental;
                }

                //Stop search timer in any case to do not search if the user input is very quick
                searchTimer.Stop();

                // Text and position of the popup are updated even when no search follows.
                UpdateIncrementalSearchStringPopup(value);

                // A value equal to the last successful match, as a rollback sets it, needs neither
                // a search nor a further rollback.
                if (string.CompareOrdinal(IncrementalSearchString, lastIncrementalSearchMatch) != 0)
                {
                    // Emptying the text forgets the last match, so a later search does not roll
                    // back to an old text.
                    if (string.IsNullOrEmpty(value))
                    {
                        lastIncrementalSearchMatch = string.Empty;
                    }

                    if (!disableIncrementalSearchTemporarily)
                    {
                        // A text different from the one searched last is new work; an equal text
                        // was already searched and its outcome stands.
                        if (value != LastSearchText && !string.IsNullOrEmpty(value))
                        {
                            if (!IsWildcard(value))
                            {
                                // ItemCountThatTriggersIncrementalDelay defaults to 0, so unless a
                                // subclass raises it, every search waits for searchTimer.
                                if (tree.Count >= ItemCountThatTriggersIncrementalDelay)
                                {
                                    UpdateIncrementalSearchPopupVisibility(true);

                                    searchTimer.Start();
                                    return;
                                }

                                // Trees below the threshold are searched synchronously; the tick
                                // handler does not use its arguments.
                                SearchTimerOnTick(null, null);
                                return;
                            }

                            // A text of just * or ? is shown in the popup but never searched.
                            UpdateIncrementalSearchStringPopup(value);
                            UpdateIncrementalSearchPopupVisibility(true);

                            return;
                        }

                        // Falls back to the last matching text; the nested set stops at the match
                        // check above.
                        if (!string.IsNullOrEmpty(lastIncrementalSearchMatch))
                        {
                            IncrementalSearchString = lastIncrementalSearchMatch;
                            return;
                        }

                        // Without any earlier match the last character is dropped; the nested set
                        // runs all checks again for the shorter text.
                        if (IncrementalSearchString.Length > 0)
                        {
                            IncrementalSearchString =
                                IncrementalSearchString.Remove(IncrementalSearchString.Length - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True while a FindText result set is cached, whether it came from normal or incremental
        /// search.
        /// </summary>
        public bool IsSearchActive => currentSearchInformation != null;

        /// <summary>
        /// Changing case sensitivity discards the cached search, because its predicate was built
        /// with the old setting.
        /// </summary>
        protected bool UseCaseSensitiveSearch
        {
            get => useCaseSensitiveSearch;
            set
            {
                useCaseSensitiveSearch = value;
                ClearSearch();
            }
        }

        /// <summary>
        /// Same for starts-with matching, which is also baked into the predicate.
        /// </summary>
        protected bool UseStartsWithForSearch
        {
            get => useStartsWithForSearch;
            set
            {
                useStartsWithForSearch = value;
                ClearSearch();
            }
        }

        /// <summary>
        /// Text of the cached search; FindText compares against it to decide whether to continue
        /// the existing enumerator or build a new one.
        /// </summary>
        public string LastSearchText
        {
            get => lastSearchText;
            set => lastSearchText = value;
        }

        /// <summary>
        /// Copies OriginalColumns on first read. If the list is empty again later, for example
        /// after SetSerializationData matched no ids, the next read refills it from the model.
        /// </summary>
        protected List<IColumnInfo> AllColumns
        {
            get
            {
                if (allColumns.Count == 0)
                {
                    allColumns.AddRange(OriginalColumns);
                }

                return allColumns;
            }
        }

        /// <summary>
        /// Lets Space toggle the check boxes of the selection in OnPreviewKeyDown.
        /// </summary>
        protected virtual bool AllowCheckBySpace => true;

        /// <summary>
        /// When set, the first column is auto-sized again after each collection change.
        /// </summary>
        protected bool AutoSizeFirstColumn { get; set; }

        /// <summary>
        /// True while ExecuteActionAndRestoreSelection runs, so subclasses can tell intermediate
        /// states apart.
        /// </summary>
        protected bool StateUpdateInProgress { get; set; }

        /// <summary>
        /// Keys that end incremental search; they are not consumed, so their normal navigation or
        /// edit handling still runs. A new list is built on every read.
        /// </summary>
        protected virtual List<Key> CancelIncrementalSearchKeys => new List<Key>
        {
            Key.Escape, Key.Up, Key.PageUp, Key.Down, Key.PageDown,
            Key.Home, Key.End, Key.Delete
        };

        /// <summary>
        /// Builds a new list from the model's columns on every access, so loops that call it
        /// repeatedly enumerate the model each time.
        /// </summary>
        public List<IColumnInfo> OriginalColumns => TreeMetaModel.TreeModel.Columns.ToList();

        /// <summary>
        /// When false, SetSelectedNode selects without focusing and also clears CurrentNode.
        /// </summary>
        protected virtual bool FocusWhenSetSelectedNodeIsCalled => true;

        protected bool IsIncrementalSearchActive =>
            !string.IsNullOrEmpty(IncrementalSearchString);

        /// <summary>
        /// When true, searching forward past the last match wraps to the first match instead of
        /// stopping.
        /// </summary>
        protected virtual bool StartSearchFromTop => false;

        /// <summary>
        /// The base control ignores typed keys for searching; subclasses enable it.
        /// </summary>
        protected virtual bool SupportsIncrementalSearch => false;

        public SolidColorBrush StandardTextColorBrush
        {
            get => standardTextColorBrush;
            set
            {
                standardTextColorBrush = value;
                RaisePropertyChanged();
                UpdateTextColorBindings();
            }
        }

        public Color TextColor
        {
            get => textColor;
            set
            {
                if (textColor != value)
                {
                    textColor = value;
                    StandardTextColorBrush = new SolidColorBrush(textColor);
                    RaisePropertyChanged();
                }
            }
        }

        public Tree<T> Tree => tree;

        /// <summary>
        /// Created once by CreateTreeMetaModel and cached. The base factory returns null, so
        /// nothing is cached and every use that dereferences it needs a subclass override.
        /// </summary>
        public ITreeMetaModel<T> TreeMetaModel =>
            treeMetaModel ??
            (treeMetaModel = CreateTreeMetaModel());

        /// <summary>
        /// Minimum node count at which incremental search is delayed; the default 0 means every
        /// tree qualifies.
        /// </summary>
        protected int ItemCountThatTriggersIncrementalDelay { get; set; }

        /// <summary>
        /// Leaving incremental mode cancels that search and hides its popups; leaving normal mode
        /// clears the cached normal search. Setting the current mode again only stores it.
        /// </summary>
        public SearchMode CurrentSearchMode
        {
            get => currentSearchMode;
            set
            {
                if (currentSearchMode != value)
                {
                    if (currentSearchMode == SearchMode.Incremental)
                    {
                        CancelIncrementalSearch();
                    }
                    else
                    {
                        ClearSearch();
                    }
                }

                currentSearchMode = value;
            }
        }

        /// <summary>
        /// Set to AlwaysShow by the constructor.
        /// </summary>
        public IncrementalSearchPopupMode PopupModeIncrementalSearch { get; set; }

        /// <summary>
        /// Returns the Index of the last visible column among those with Index below endIndex, or
        /// -1 if there is none. It relies on the list being sorted by Index and stops at the first
        /// column at or past endIndex. Example: with Index 0 to 4, column 3 hidden and the rest
        /// visible, endIndex 5 gives 4 and endIndex 4 gives 2.
        /// </summary>
        private static int GetLastVisibleColumnIndex(int endIndex,
            IEnumerable<IColumnInfo> sortedList)
        {
            int lastVisibleIndex = -1;
            foreach (var o in sortedList)
            {
                IColumnInfo column = o;
                if (column.Index >= endIndex)
                {
                    break;
                }

                if (column.IsVisible)
                {
                    lastVisibleIndex = column.Index;
                }
            }

            return lastVisibleIndex;
        }

        /// <summary>
        /// Puts on the clipboard the same object that a drag of the selection would carry; does
        /// nothing while OnPrepareDragData returns null, as the base does.
        /// </summary>
        public void AddSelectionToClipboard()
        {
            var data = OnPrepareDragData(GetSelectedNodes());
            if (data != null)
            {
                Clipboard.SetDataObject(data);
            }
        }

        /// <summary>
        /// Hook used by LoadData for the default filter; the base passes straight through to
        /// ApplyFilter.
        /// </summary>
        protected virtual void ApplyCustomFilter(PredicateChain<T> chain, Predicate<T> p)
        {
            ApplyFilter(chain, p);
        }

        /// <summary>
        /// Applies the subclass's default filter; with both parts null, the tree gets a null chain
        /// and predicate.
        /// </summary>
        public virtual void ApplyDefaultFilter()
        {
            ApplyFilter(GetDefaultFilterPredicateChain(), GetDefaultFilterPredicate());
        }

        /// <summary>
        /// Applies a filter chain and predicate to the tree under a wait cursor. The cached search
        /// is cleared first, because its enumerator walks rows the filter may remove. IsFiltered
        /// becomes true only when a predicate is given; a chain alone leaves it unchanged, and this
        /// method does not set it back to false.
        /// </summary>
        protected virtual void ApplyFilter(PredicateChain<T> chain, Predicate<T> p)
        {
            string actionName = nameof(ApplyFilter);
            
                using (new ActionTimer(GetType().Name, actionName))
                {
                    ClearSearch();

                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        Stopwatch stopWatch = Stopwatch.StartNew();
                        if (tree != null)
                        {
                            tree.SetFilter(chain, p);

                            if (p != null)
                            {
                                IsFiltered = true;
                            }
                        }

                        stopWatch.Stop();
                    }
                    finally
                    {
                        // The cursor override is lifted even if SetFilter throws.
                        Mouse.OverrideCursor = null;
                    }
                }
        }
        
        /// <summary>
        /// Forgets both cached search states and the searched text, so the next FindText starts
        /// from the top; IncrementalSearchString and the popups stay as they are.
        /// </summary>
        public void ClearSearch()
        {
            currentSearchInformation = null;
            lastMatchedSearchInformation = null;

            LastSearchText = string.Empty;
        }

        /// <summary>
        /// Clears the selection in the tree model, copies the model state onto every realized row
        /// container, and finally empties SelectedItems. Any exception is swallowed.
        /// </summary>
        public override void ClearSelection()
        {
            try
            {
                lastDependencyObject = null;
                if (tree != null)
                {
                    tree.ClearSelection();
                }

                var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
                if (panel != null)
                {
                    foreach (var child in TreeListItemFinder.FindVisualChilds<TehListItem>(panel))
                    {
                        if (child.DataContext is INodeInfoEx<T> node)
                        {
                            child.IsSelected = node.IsSelected;
                        }
                    }
                }

                
                if (SelectedItems.Count > 0)
                {
                    SelectedItems.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resets all click and focus state, removes the sort arrow and empties the collection;
        /// ItemsSource is assigned again so the list shows the emptied data. Before LoadData has
        /// created the collection, only the state is reset.
        /// </summary>
        public void ClearTree()
        {
            lastDependencyObject = null;
            lastClickedNode = null;
            currentNode = null;

            ClearAdorner();

            if (collection != null)
            {
                DataList.Clear(false, true);
                ItemsSource = DataList;
            }
        }

        /// <summary>
        /// Edits copies of the columns in a modal dialog, owned by WindowOwnerHandle when one is
        /// set. On OK the GridView keeps its first column and rebuilds the rest. Each non-main
        /// dialog column gets Index 1, 2, ... in dialog order, its visibility, and its width raised
        /// to at least MinWidth (a width of 20 with MinWidth 40 is stored as 40). Only visible
        /// columns get a GridView column, and ColumnCollectionChanged is raised afterwards.
        /// </summary>
        public void CustomizeColumns()
        {
            List<IColumn> list = new List<IColumn>();
            foreach (var ic in OriginalColumns)
            {
                list.Add(new Column(ic));
            }

            list.Sort((x, y) => x.Index.CompareTo(y.Index));

            var window = new GUI.CustomizeColumnsWindow(list);
            // An IntPtr.Zero handle leaves the dialog without an owner.
            if (WindowOwnerHandle != IntPtr.Zero)
            {
                var windowInteropHelper = new WindowInteropHelper(window);
                windowInteropHelper.Owner = WindowOwnerHandle;
            }

            window.ShowDialog();
            if (window.DialogResult.HasValue && window.DialogResult.Value)
            {
                if (View is GridView view)
                {
                    // Removes columns from the end down to position 1, so earlier indexes stay
                    // valid; position 0 holds the main column.
                    for (int i = view.Columns.Count - 1; i >= 1; i--)
                    {
                        view.Columns.RemoveAt(i);
                    }

                    var column0 = OriginalColumns.FirstOrDefault(c => c.IsMainColumn);
                    if (column0 != null)
                    {
                        // The first dialog column's width is applied to GridView column 0, but
                        // never below the main column's MinWidth.
                        view.Columns[0].Width = window.Columns[0].Width >= column0.MinWidth
                            ? window.Columns[0].Width
                            : column0.MinWidth;
                    }

                    // Numbering starts at 1 because Index 0 belongs to the main column.
                    int index = 1;
                    foreach (var column in window.Columns)
                    {
                        if (!column.IsMainColumn)
                        {
                            foreach (var originalColumn in OriginalColumns)
                            {
                                if (column.UniqueId == originalColumn.UniqueId)
                                {
                                    originalColumn.Width = column.Width >= originalColumn.MinWidth
                                        ? column.Width
                                        : originalColumn.MinWidth;
                                    originalColumn.Index = index;
                                    originalColumn.IsVisible = column.IsVisible;

                                    // Hidden columns keep their new Index and width but get no
                                    // GridView column.
                                    if (!column.IsVisible)
                                    {
                                        break;
                                    }

                                    view.Columns.Add(CreateColumn(view, originalColumn));
                                    break;
                                }
                            }

                            // Counts every non-main dialog column, matched or not, so Index
                            // follows dialog order.
                            index++;
                        }
                    }
                }

                // A sort column that was just hidden is no longer used for incremental search or
                // popup placement; the tree itself stays sorted by it.
                if (sortedColumnInfo != null && !sortedColumnInfo.IsVisible)
                {
                    sortedColumnInfo = null;
                }

                // The headers were recreated, so the sort arrow is drawn again from the tree's
                // sorting.
                UpdateSortAdorner();

                ColumnCollectionChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// In ShowOnlyOnChangeAndNavigation mode, the popup shown on a change or navigation is
        /// hidden again; otherwise the popup stays and only the timer stops.
        /// </summary>
        private void HideSearchPopupTimerTick(object sender, EventArgs e)
        {
            if (PopupModeIncrementalSearch == IncrementalSearchPopupMode.ShowOnlyOnChangeAndNavigation)
            {
                UpdateIncrementalSearchPopupVisibility(false);
                hideSearchPopupTimer.Stop();
            }
            else
            {
                hideSearchPopupTimer.Stop();
            }
        }

        /// <summary>
        /// Puts the incremental text into the popup, scrolls the searched column into view and
        /// places the popup over it. The column is the last searched one, else the sort column,
        /// else the first visible column with text; when none exists, the popup text and position
        /// are left untouched.
        /// </summary>
        private void UpdateIncrementalSearchStringPopup(string text)
        {
            #region Check update popup visibility

            // The adorner is added to the layer only once; the check avoids adding a second copy
            // when it was collapsed rather than removed.
            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (incrementalSearchAdorner.Visibility == Visibility.Collapsed)
            {
                if (adornerLayer != null)
                {
                    Adorner[] adorners = adornerLayer.GetAdorners(this);
                    if (adorners == null)
                    {
                        adornerLayer.Add(incrementalSearchAdorner);
                    }
                    else
                    {
                        if (adorners.All(c => !c.Equals(incrementalSearchAdorner)))
                        {
                            adornerLayer.Add(incrementalSearchAdorner);
                        }
                    }

                    adornerLayer.Update(this);
                }
            }

            #endregion

            var searchSpecificColumn = lastSearchColumnInfo ?? sortedColumnInfo ??
                                       OriginalColumns.FirstOrDefault(c => c.IsVisible && c.HasText);

            if (searchSpecificColumn != null)
            {
                var columnName = searchSpecificColumn.DisplayString;

                incrementalSearchAdorner.TextBlock.Text = $"{columnName} ({text})";

                // Relies on LoadData having set a GridView and on a ScrollViewer existing in the
                // template.
                var gridView = (GridView) View;
                var scrollViewer = TreeListItemFinder.FindVisualChild<ScrollViewer>(this);

                // Fallback width used when the searched column has no GridView column, for example
                // because it is hidden.
                var width = 150.0;
                var viewportWidth = scrollViewer.ViewportWidth;
                // Left edge of the column in control coordinates, measured with the scroll offset
                // read before any scrolling below; the 2 pixels inset the popup.
                var pos = 2.0 - scrollViewer.HorizontalOffset;

                // Sums the widths of the columns left of the searched one, giving its start within
                // the scrolled content.
                double startPos = 0.0;
                foreach (var gridViewColumn in gridView.Columns)
                {
                    var column = GetColumnInfoByGridViewColumn(gridViewColumn);
                    if (column != null && column.UniqueId == searchSpecificColumn.UniqueId)
                    {
                        width = gridViewColumn.ActualWidth;
                        break;
                    }

                    startPos += gridViewColumn.ActualWidth;
                    pos += gridViewColumn.ActualWidth;
                }

                var endPos = startPos + width;
                var viewportPos = scrollViewer.HorizontalOffset;
                var viewportEndPos = scrollViewer.HorizontalOffset + viewportWidth;

                // Example: widths 200, 150 and 300 with the third column searched give start 350
                // and end 650. With offset 0 and viewport 500 the start is visible and the end is
                // not, so the view scrolls to 650 - 500 = 150.
                var startVisible = startPos >= viewportPos && startPos < viewportEndPos;
                var endVisible = endPos >= viewportPos && endPos < viewportEndPos;

                // A column wider than the viewport is aligned by its left edge.
                if (width > viewportWidth)
                {
                    scrollViewer.ScrollToHorizontalOffset(startPos);
                }
                else if (!startVisible && !endVisible)
                {
                    // A column lying wholly left of the view scrolls to its start; one wholly
                    // right of it scrolls so its end meets the right edge.
                    if (viewportPos > endPos)
                    {
                        scrollViewer.ScrollToHorizontalOffset(startPos);
                    }
                    else
                    {
                        scrollViewer.ScrollToHorizontalOffset(endPos - viewportWidth);
                    }
                }
                else if (!endVisible)
                {
                    scrollViewer.ScrollToHorizontalOffset(endPos - viewportWidth);
                }
                else if (!startVisible)
                {
                    scrollViewer.ScrollToHorizontalOffset(startPos);
                }

                // An empty text hides the popup, but the position is still computed below.
                if (string.IsNullOrEmpty(text))
                {
                    UpdateIncrementalSearchPopupVisibility(false);
                }

                // Keeps the popup inside the viewport: a viewport of 500, width 300 and pos 350
                // moves pos to 200. A width of 600 would give -100, so pos becomes 2 and the width
                // shrinks to the viewport width of 500.
                if (viewportWidth < width + pos)
                {
                    pos = viewportWidth - width;
                    if (pos < 2)
                    {
                        pos = 2.0;
                        // This subtraction leaves width equal to viewportWidth.
                        width -= width - viewportWidth;
                    }
                }

                if (adornerLayer != null)
                {
                    // Runs a layout pass so the text block holds its new text before it is
                    // measured.
                    adornerLayer.Update();
                }

                // When the text is wider than the column, the popup grows to the text width plus 5
                // pixels and moves left by the excess.
                var formattedText = GetFormattedText(incrementalSearchAdorner.TextBlock);
                var incrementalWidth = formattedText.Width;
                if (incrementalWidth > width)
                {
                    var widthNeeded = incrementalWidth - width;
                    pos -= widthNeeded;
                    width = incrementalWidth + 5;
                }

                // The left shift above may go negative; the popup is clamped to start at the
                // control's left edge.
                if (pos < 0)
                {
                    pos = 0;
                }

                incrementalSearchAdorner.Margin = new Thickness(pos, 0, 0, 0);
                incrementalSearchAdorner.Width = width;
            }
        }

        /// <summary>
        /// Measures the text block's text with its own font settings and the current DPI, so widths
        /// match what will be drawn.
        /// </summary>
        private static FormattedText GetFormattedText(TextBlock txt)
        {
            var dpiScale = VisualTreeHelper.GetDpi(txt);
            var ft = new FormattedText(
                txt.Text,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(txt.FontFamily,
                    txt.FontStyle,
                    txt.FontWeight,
                    txt.FontStretch),
                txt.FontSize,
                Brushes.Black, dpiScale.PixelsPerDip);
            return ft;
        }

        /// <summary>
        /// Shows the no-match message for text near the mouse pointer and names the column, chosen
        /// with the same precedence as the incremental popup; nothing appears when no column can be
        /// chosen.
        /// </summary>
        private void UpdateSearchNoMatchStringPopupAndShow(string text)
        {
            #region Check update popup visibility

            var adornerLayer = AdornerLayer.GetAdornerLayer(this);
            if (searchNoMatchAdorner.Visibility == Visibility.Collapsed)
            {
                if (adornerLayer != null)
                {
                    Adorner[] adorners = adornerLayer.GetAdorners(this);
                    if (adorners == null)
                    {
                        adornerLayer.Add(searchNoMatchAdorner);
                    }
                    else
                    {
                        if (adorners.All(c => !c.Equals(searchNoMatchAdorner)))
                        {
                            adornerLayer.Add(searchNoMatchAdorner);
                        }
                    }

                    adornerLayer.Update(this);
                }
            }

            #endregion

            var searchSpecificColumn = lastSearchColumnInfo ?? sortedColumnInfo ??
                                       OriginalColumns.FirstOrDefault(c => c.IsVisible && c.HasText);

            if (searchSpecificColumn != null)
            {
                var columnName = searchSpecificColumn.DisplayString;

                searchNoMatchAdorner.TextBlock.Text = $"No match found for '{text}' in column '{columnName}'";

                if (adornerLayer != null)
                {
                    adornerLayer.Update();
                }

                var formattedText = GetFormattedText(searchNoMatchAdorner.TextBlock);

                // The message starts 10 pixels right of and 10 above the pointer and is 20 pixels
                // wider than its text; a pointer left of the control moves it to x 10, one above
                // the control moves it to y 20.
                var mousePosition = Mouse.GetPosition(this);
                var width = formattedText.Width + 20;
                var pos = mousePosition.X + 10;
                var posY = mousePosition.Y - 10;

                if (pos < 0)
                {
                    pos = 10;
                }

                if (posY < 0)
                {
                    posY = 20;
                }

                searchNoMatchAdorner.Margin = new Thickness(pos, posY, 0, 0);
                searchNoMatchAdorner.Width = width;

                UpdateSearchNoMatchPopupVisibility(true);
            }
        }

        /// <summary>
        /// Hiding also stops hideSearchPopupTimer; the no-match timer stops itself on its own tick.
        /// </summary>
        private void UpdateSearchNoMatchPopupVisibility(bool visible)
        {
            if (visible)
            {
                searchNoMatchAdorner.Visibility = Visibility.Visible;
            }
            else
            {
                searchNoMatchAdorner.Visibility = Visibility.Collapsed;
                hideSearchPopupTimer.Stop();
            }
        }

        /// <summary>
        /// With NeverShow every call is ignored and the adorner keeps its state. Otherwise the
        /// popup is visible only while in incremental mode, and each show in
        /// ShowOnlyOnChangeAndNavigation mode starts the hide timer.
        /// </summary>
        private void UpdateIncrementalSearchPopupVisibility(bool visible)
        {
            if (PopupModeIncrementalSearch != IncrementalSearchPopupMode.NeverShow)
            {
                if (visible && PopupModeIncrementalSearch == IncrementalSearchPopupMode.ShowOnlyOnChangeAndNavigation)
                {
                    hideSearchPopupTimer.Start();
                }

                if (visible && currentSearchMode == SearchMode.Incremental)
                {
                    incrementalSearchAdorner.Visibility = Visibility.Visible;
                }
                else
                {
                    incrementalSearchAdorner.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Finds and selects the next or previous row whose value in searchColumnInfo matches text,
        /// using the first original column by default. A text that differs from LastSearchText, or
        /// a missing cached search, builds a new lazy enumerator; the same text continues the
        /// cached one, so repeated calls step through the matches. Returns false and shows the
        /// no-match message until its hide timer fires when nothing is found.
        /// </summary>
        public virtual bool FindText(string text, FindDirection direction, IColumnInfo searchColumnInfo = null)
        {
            var result = false;

            // The previous no-match message is hidden and the popup shown before anything else,
            // even for empty text.
            UpdateSearchNoMatchPopupVisibility(false);
            UpdateIncrementalSearchPopupVisibility(true);

            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            #region Prepare Search
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // OriginalColumns[0] is the model's first column; a model without columns makes
                // this index throw.
                if (searchColumnInfo == null)
                {
                    searchColumnInfo = OriginalColumns[0];
                }

                // Remembered so both popups are placed over the column actually searched.
                lastSearchColumnInfo = searchColumnInfo;
                // Also rebuilds when no search is cached, for example after ClearSearch left
                // LastSearchText empty.
                if (LastSearchText != text || currentSearchInformation == null)
                {
                    Stopwatch stopWatch = Stopwatch.StartNew();

                    string actionName = $"{nameof(FindText)}({text})";

                    using (new ActionTimer(GetType().Name, actionName))
                    {
                        // Like comparison with the current case and starts-with options;
                        // GetWildcardExpression builds the same predicate.
                        var predicate = new MyPredicate<T>(searchColumnInfo, ComparisionOperator.Like, text,
                            UseCaseSensitiveSearch, UseStartsWithForSearch);

                        IEnumerator<INodeInfoEx<T>> enumerator;
                        // When searching the string column the tree is sorted by, the sort order
                        // is passed to FindForward together with the predicate; other columns use
                        // a predicate built by FilterBuilder.
                        if (CurrentlySortedColumn != null &&
                            searchColumnInfo.UniqueId == CurrentlySortedColumn.UniqueId &&
                            searchColumnInfo.PropertyType == typeof(string))
                        {
                            IColumnInfo sortedColumn = null;
                            SortOrder sortOrder = default;
                            tree.GetSorting(ref sortedColumn, ref sortOrder);
                            enumerator = collection
                                .FindForward(predicate, sortOrder)
                                .GetEnumerator();
                        }
                        else
                        {
                            var p = FilterBuilder.BuildPredicate(predicate);
                            enumerator = collection
                                .FindForward(p)
                                .GetEnumerator();
                        }

                        // CurrentNode stays empty until the first match is navigated to.
                        CurrentNode = null;
                        LastSearchText = text;
                        // Starts with an empty cache of found nodes; NavigateInSearchResult fills
                        // it as it advances the enumerator.
                        currentSearchInformation =
                            new IncrementalSearchInformation(enumerator, new List<INodeInfoEx<T>>());
                    }

                    stopWatch.Stop();
                }

                // Navigates when the enumerator exists or more than one match is cached; a success
                // becomes the last matched state that SearchTimerOnTick can restore.
                if (currentSearchInformation.FoundEnumerator != null || currentSearchInformation.FoundNodes != null && currentSearchInformation.FoundNodes.Count > 1)
                {
                    result = NavigateInSearchResult(direction);
                    if (result)
                    {
                        if (currentSearchInformation != lastMatchedSearchInformation)
                        {
                            lastMatchedSearchInformation = currentSearchInformation;
                        }
                    }
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            #endregion

            // Failure also covers reaching the end of the matches without wrap-around, so the
            // message can follow earlier hits.
            if (!result)
            {
                UpdateSearchNoMatchStringPopupAndShow(text);
                hideSearchNoMatchPopupTimer.Start();
            }

            return result;
        }

        /// <summary>
        /// Copies of all columns as Column objects ordered by Index, the same shape
        /// GetSerializationData writes.
        /// </summary>
        public IEnumerable<Column> GetAllColumnsSorted() => AllColumns
            .Select(column => new Column(column))
            .OrderBy(c => c.Index);

        /// <summary>
        /// Looks only at realized row containers and compares node Tags with Equals, so objects in
        /// rows outside the virtualized window give null.
        /// </summary>
        public TehListItem GetListItemIfObjectIsCurrentlyInView(object objectToBeChecked)
        {
            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
            foreach (var child in TreeListItemFinder.FindVisualChilds<TehListItem>(panel))
            {
                if (child.DataContext is INodeInfoEx<T> node)
                {
                    if (node.Tag != null)
                    {
                        if (node.Tag.Equals(objectToBeChecked))
                        {
                            return child;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily yields the selected nodes in tree order and stops once the count from the state
        /// model is reached, so large trees are not walked to the end. Example: with SelectedCount
        /// 2 the walk ends at the second selected node; with 0 it stops after the first node
        /// without yielding anything.
        /// </summary>
        public IEnumerable<INodeInfoEx<T>> GetSelectedNodeInfos()
        {
            if (TreeMetaModel != null)
            {
                if (TreeMetaModel.TreeStateModel != null)
                {
                    if (Tree != null)
                    {
                        Stopwatch stopWatch = Stopwatch.StartNew();
                        int selectedCount = TreeMetaModel.TreeStateModel.SelectedCount;
                        int found = 0;
                        foreach (var node in Tree.All())
                        {
                            if (node.IsSelected)
                            {
                                found++;
                                yield return node;
                            }

                            if (found >= selectedCount)
                            {
                                break;
                            }
                        }

                        stopWatch.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Eager form that returns the selected nodes' Tag objects wrapped in ObjectInfo, with the
        /// same early stop at SelectedCount.
        /// </summary>
        public List<ObjectInfo<T>> GetSelectedNodes()
        {
            var selected = new List<ObjectInfo<T>>();

            if (TreeMetaModel != null && TreeMetaModel.TreeStateModel != null && Tree != null)
            {
                Stopwatch stopWatch = Stopwatch.StartNew();
                int selectedCount = TreeMetaModel.TreeStateModel.SelectedCount;

                foreach (var node in Tree.All())
                {
                    if (node.IsSelected)
                    {
                        selected.Add(new ObjectInfo<T>(node.Tag));
                    }

                    if (selected.Count >= selectedCount)
                    {
                        break;
                    }
                }

                stopWatch.Stop();
            }

            return selected;
        }

        /// <summary>
        /// Serializes all columns ordered by Index as a List&lt;Column&gt; with XmlSerializer.
        /// Loading the result into an XmlDocument drops the indentation, so the returned string is
        /// compact XML that SetSerializationData(string) reads back.
        /// </summary>
        public virtual string GetSerializationData()
        {
            var list = AllColumns
                .Select(column => new Column(column))
                .OrderBy(c => c.Index)
                .ToList();

            XmlSerializer xmlSerializer = new XmlSerializer(list.GetType());
            StringBuilder sb = new StringBuilder();
            using (TextWriter writer = new StringWriter(sb))
            {
                xmlSerializer.Serialize(writer, list);
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(sb.ToString());
            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Builds the Like predicate that FindText uses, for callers that search or filter by
        /// pattern themselves; the column defaults to the first original column.
        /// </summary>
        public MyExpression<T> GetWildcardExpression(string wildcard,
            IColumnInfo columnInfo = null, bool caseSensitive = false, bool useStartsWith = false)
        {
            if (columnInfo == null)
            {
                columnInfo = OriginalColumns[0];
            }

            return new MyPredicate<T>(columnInfo, ComparisionOperator.Like, wildcard, caseSensitive, useStartsWith);
        }

        /// <summary>
        /// Rebuilds view and data from TreeMetaModel, and must run before any method that touches
        /// tree or collection. The order matters: the GridView must exist before AddColumns, the
        /// new tree must exist before the initial sort, and the old tree is disposed only after it
        /// has been replaced.
        /// </summary>
        public virtual void LoadData()
        {
            var gridView = new GridView();

            // AddColumns only works when View is a GridView, so the view is set first.
            View = gridView;

            ClearAdorner();

            // The commands are read from the context menu model on every load.
            EditCommand = TreeMetaModel.ContextMenuModel.EditCommand;
            DeleteCommand = TreeMetaModel.ContextMenuModel.DeleteCommand;

            #region add columns

            // Detached during Clear so the reset is not treated as a user column move, then
            // attached again for user drags.
            gridView.Columns.CollectionChanged -= ColumnsOnCollectionChanged;
            gridView.Columns.Clear();

            gridView.Columns.CollectionChanged += ColumnsOnCollectionChanged;

            AddColumns();

            #endregion

            var previousTree = tree;
            tree = new Tree<T>(TreeMetaModel);
            // The initial sort applies only to a visible column; it also draws the sort arrow.
            if (TreeMetaModel.InitiallySortedColumn != null)
            {
                if (TreeMetaModel.InitiallySortedColumn.IsVisible)
                {
                    SetSortedColumn(TreeMetaModel.InitiallySortedColumn, SortOrder.Ascending);
                }
            }

            // The previous tree is disposed only now, after the new one has taken its place.
            if (previousTree != null)
            {
                previousTree.Dispose();
            }

            // The collection feeds rows from the tree to the virtualized panel; its events keep
            // the sort arrow, row bindings, current node and cached search current.
            collection = new VirtualizingCollection<T>(tree);

            ItemsSource = collection;
            collection.CollectionChanged += CollectionOnCollectionChanged;
            collection.PropertyChanged += CollectionOnPropertyChanged;
            collection.SortingChanged += CollectionOnSortingChanged;
            collection.PrepareCollectionChange += CollectionOnPrepareCollectionChange;
            collection.AfterCollectionChange += CollectionOnAfterCollectionChange;

            // The default filter is applied when either the chain or the predicate is non-null.
            var defaultChain = GetDefaultFilterPredicateChain();
            var defaultFilter = GetDefaultFilterPredicate();
            if (defaultChain != null || defaultFilter != null)
            {
                ApplyCustomFilter(defaultChain, defaultFilter);
            }
        }

        /// <summary>
        /// Runs the first default context menu command that supports and can execute on the
        /// selected node; if none ran and the node has children, the node is toggled instead. First
        /// throws if a default menu item has no command mapping.
        /// </summary>
        public virtual void OnDefaultCommand()
        {
            if (SelectedItem is INodeInfoEx<T> nodeInfo)
            {
                CurrentNode = nodeInfo;
                var hasExecutedCommand = false;

                foreach (var item in TreeMetaModel.ContextMenuModel.MenuItems.Where(c => c.IsDefault))
                {
                    // Looks up the command for the item's id in the model's mapping.
                    var command = TreeMetaModel.ContextMenuModel.CommandMapping.First(c => c.Key.Equals(item.CommandId))
                        .Value;

                    if (command != null && command.IsSupported(this, nodeInfo))
                    {
                        if (command.CanExecute(this, nodeInfo))
                        {
                            command.Execute(this, nodeInfo);
                            hasExecutedCommand = true;
                            break;
                        }
                    }
                }

                if (!hasExecutedCommand && nodeInfo.HasChilds)
                {
                    CurrentNode = nodeInfo;
                    Toggle(nodeInfo);
                }
            }
        }

        /// <summary>
        /// Refreshes the default collection view when it is a ListCollectionView, and restores row
        /// focus when keyboard focus was inside the control.
        /// </summary>
        public void RefreshView()
        {
            if (CollectionViewSource.GetDefaultView(ItemsSource) is ListCollectionView view)
            {
                var hasFocus = IsKeyboardFocusWithin;
                view.Refresh();

                if (hasFocus)
                {
                    RestoreFocus();
                }
            }
        }

        /// <summary>
        /// Deferred to Background priority, so pending layout and container generation finish
        /// first. Focuses the container of CurrentNode at its updated index, then marks each row
        /// that was selected before the focus move as selected again if its container is realized.
        /// </summary>
        public void RestoreFocus()
        {
            Action action = () =>
            {
                if (CurrentNode != null)
                {
                    // GetUpdatedIndex gives the row's current position, which can differ from the
                    // cached Index after an expand, collapse or sort.
                    var index = currentNode?.GetUpdatedIndex();
                    if (index > -1)
                    {
                        if (index < tree.Count)
                        {
                            if (ItemContainerGenerator.ContainerFromIndex((int) index) is TehListItem item)
                            {
                                var items = SelectedItems.Cast<object>().Select(x => x as INodeInfoEx<T>).ToArray();

                                Keyboard.Focus(item);
                                item.Focus();

                                foreach (var x in items)
                                {
                                    if (x is INodeInfoEx<T> info)
                                    {
                                        var tsi =
                                            ItemContainerGenerator.ContainerFromIndex(info.GetUpdatedIndex()) as
                                                TehListItem;
                                        if (tsi != null)
                                        {
                                            if (!tsi.IsSelected)
                                            {
                                                tsi.IsSelected = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // Queued without waiting; callers continue before focus moves.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, action);
        }

        /// <summary>
        /// Restores a layout written by GetSerializationData; null or blank data just builds the
        /// default columns.
        /// </summary>
        public virtual void SetSerializationData(string data)
        {
            if (data == null || data.Trim().Length == 0)
            {
                AddColumns();
                return;
            }

            var list = new List<Column>();

            // XmlSerializer throws on data that is not a serialized List<Column>.
            using (TextReader reader = new StringReader(data))
            {
                var xmlSerializer = new XmlSerializer(list.GetType());
                list = (List<Column>) xmlSerializer.Deserialize(reader);
            }

            SetSerializationData(list);
        }

        /// <summary>
        /// Copies saved width and visibility onto matching model columns and sets Index to the
        /// position in the saved list. Saved ids missing from the model are skipped but still use
        /// up a position, and model columns missing from the save are left out of allColumns.
        /// Example: saved [A, X, B] with X unknown gives A Index 0 and B Index 2.
        /// </summary>
        public virtual void SetSerializationData(List<Column> cols)
        {
            if (cols == null || cols.Count == 0)
            {
                AddColumns();
                return;
            }

            // If the saved list does not start with the main column but the model has one, the
            // GridView columns are rebuilt at the end; otherwise this method does not touch the
            // GridView.
            bool addMainColumn = false;
            if (!cols[0].IsMainColumn)
            {
                addMainColumn = OriginalColumns.FirstOrDefault(c => c.IsMainColumn) != null;
            }

            // allColumns is rebuilt in saved order.
            allColumns.Clear();

            for (int i = 0; i < cols.Count; i++)
            {
                var column = cols[i];
                var originalColumn = OriginalColumns.FirstOrDefault(c => c.UniqueId == column.UniqueId);
                if (originalColumn != null)
                {
                    originalColumn.Width = column.Width;
                    originalColumn.IsVisible = column.IsVisible;
                    originalColumn.Index = i;
                    allColumns.Add(originalColumn);
                }
            }

            if (addMainColumn)
            {
                AddColumns();
            }
        }

        /// <summary>
        /// Estimates the first and last row index from the realized containers: the offset span
        /// between the first and last container divided by their count gives an average height.
        /// Example: 20 containers at offsets 1000 to 1400 give a height of 20, so indexes 50 and
        /// 70. One container gives (0, 0); no panel or no containers give (-1, -1).
        /// </summary>
        protected Tuple<int, int> GetVisibleIndexRange()
        {
            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);

            if (panel != null)
            {
                var items = TreeListItemFinder.FindVisualChilds<TehListItem>(panel);

                if (items.Count > 1)
                {
                    var first = panel.GetItemOffset(items.FirstOrDefault());
                    var last = panel.GetItemOffset(items.LastOrDefault());

                    var range = last - first;
                    var averageHeight = range / items.Count;
                    var firstIndex = Convert.ToInt32(first / averageHeight);
                    var lastIndex = Convert.ToInt32(last / averageHeight);
                    return new Tuple<int, int>(firstIndex, lastIndex);
                }

                if (items.Count == 1)
                {
                    return new Tuple<int, int>(0, 0);
                }
            }

            return new Tuple<int, int>(-1, -1);
        }

        /// <summary>
        /// Estimates the first visible row as scroll offset divided by an average row height of
        /// extent height over node count. Example: extent 20000 over 1000 nodes gives 20, so offset
        /// 500 means row 25. A single realized container gives 0; no panel or no containers give
        /// -1.
        /// </summary>
        protected int GetFirstVisibleIndex()
        {
            int firstVisibleIndex = -1;
            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);

            if (panel != null)
            {
                var items = TreeListItemFinder.FindVisualChilds<TehListItem>(panel);

                if (items.Count > 1)
                {
                    // The average height is rounded to a whole number before dividing.
                    var estimatedItemHeight = Convert.ToInt32(panel.ExtentHeight / tree.Count);
                    firstVisibleIndex = Convert.ToInt32(panel.VerticalOffset / estimatedItemHeight);
                }
                else if (items.Count == 1)
                {
                    firstVisibleIndex = 0;
                }
            }

            return firstVisibleIndex;
        }

        /// <summary>
        /// Same estimate for the row at the bottom edge, (offset + viewport height) divided by the
        /// average height; with the numbers above and a viewport 400 high, that is row 45.
        /// </summary>
        protected int GetLastVisibleIndex()
        {
            int lastVisibleIndex = -1;
            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);

            if (panel != null)
            {
                var items = TreeListItemFinder.FindVisualChilds<TehListItem>(panel);

                if (items.Count > 1)
                {
                    var estimatedItemHeight = Convert.ToInt32(panel.ExtentHeight / tree.Count);
                    lastVisibleIndex = Convert.ToInt32((panel.VerticalOffset + panel.ViewportHeight) /
                                                       estimatedItemHeight);
                }
                else if (items.Count == 1)
                {
                    lastVisibleIndex = 0;
                }
            }

            return lastVisibleIndex;
        }

        /// <summary>
        /// After a sort change, the sort arrow is redrawn and ItemsSource is detached, the
        /// virtualizing cache cleared and the source reattached, so every row container is
        /// generated again in the new order. Exceptions are swallowed.
        /// </summary>
        private void CollectionOnSortingChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                UpdateSortAdorner();

                ItemsSource = null;
                DataList.ClearCache();
                ItemsSource = DataList;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sorts the tree by the column with the same UniqueId in AllColumns; unknown or unsortable
        /// columns are ignored. The sort runs inside ExecuteActionAndRestoreSelection with the
        /// current selection and CurrentNode, so both survive the reordering.
        /// </summary>
        public virtual void SetSortedColumn(IColumnInfo columnInfo,
            SortOrder sortOrder =
                SortOrder.Ascending)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            // Looking up by id maps a column from any list to the instance held in AllColumns.
            var sortedColumnInfo = AllColumns.FirstOrDefault(c => c.UniqueId == columnInfo.UniqueId);
            if (sortedColumnInfo != null && sortedColumnInfo.AllowSort)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                try
                {
                    string actionName = $"Sort_by_{sortedColumnInfo.UniqueId}_{sortOrder}";

                    using (new ActionTimer(GetType().Name, actionName))
                    {
                        // Clearing lastSearchColumnInfo makes the popups follow the new sort
                        // column.
                        CurrentlySortedColumn = sortedColumnInfo;

                        lastSearchColumnInfo = null;

                        Action action = () =>
                        {
                            Tree.SetSorting(sortedColumnInfo, sortOrder);
                        };

                        // The selection is taken from the state model before sorting, as
                        // ObjectInfo wrappers that can be matched again afterwards.
                        ExecuteActionAndRestoreSelection(action,
                            TreeMetaModel.TreeStateModel.GetSelected().Select(c => new ObjectInfo<T>(c)).ToList(),
                            false, currentNode);


                        // The local variable shadows the field, hence the qualifier; the field is
                        // what incremental search uses.
                        this.sortedColumnInfo = sortedColumnInfo;
                        UpdateSortAdorner();

                        stopWatch.Stop();
                    }
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Overload by id; nothing happens when no column has this id.
        /// </summary>
        public virtual void SetSortedColumn(string columnId,
            SortOrder sortOrder =
                SortOrder.Ascending)
        {
            var column = AllColumns.FirstOrDefault(c => c.UniqueId == columnId);
            if (column != null)
            {
                SetSortedColumn(column, sortOrder);
            }
        }

        /// <summary>
        /// Refreshes the colours of realized rows only. Containers are looked up from index 0;
        /// leading rows without a container are skipped, and the loop stops at the first gap after
        /// a realized block. Example: with rows 40 to 70 realized, 0 to 39 are skipped, 40 to 70
        /// updated, and the loop ends at 71.
        /// </summary>
        protected void ApplyColorSettings()
        {
            var hasItems = false;
            for (int i = 0; i < ItemContainerGenerator.Items.Count; i++)
            {
                var item = ItemContainerGenerator.ContainerFromIndex(i) as TehListItem;
                if (item == null)
                {
                    if (hasItems)
                    {
                        break;
                    }
                }
                else
                {
                    hasItems = true;
                    item.InvalidateColorSettings();
                }
            }
        }

        /// <summary>
        /// Clears the typed text and the cached search if a search is active; both popups are
        /// hidden in any case.
        /// </summary>
        public virtual void CancelIncrementalSearch()
        {
            if (IsIncrementalSearchActive)
            {
                IncrementalSearchString = string.Empty;
                ClearSearch();
            }

            UpdateIncrementalSearchPopupVisibility(false);
            UpdateSearchNoMatchPopupVisibility(false);
        }

        /// <summary>
        /// The base control disables the SelectAll command; see OnCanExecutedRoutedEventHandler.
        /// </summary>
        protected virtual bool CanSelectAllNodes()
        {
            return false;
        }

        /// <summary>
        /// The base allows the help command for every request.
        /// </summary>
        protected virtual bool CanShowHelp(object sender, CanExecuteRoutedEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// Translates a pattern with * and ? into a regular expression: * becomes .*, ? becomes .,
        /// and $, ., [, \ and ^ are escaped. Other characters are copied unchanged. Example:
        /// a*b?.txt becomes a.*b.\.txt.
        /// </summary>
        protected string ConvertWildcardToRegularExpression(string wildcard)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char c in wildcard)
            {
                switch (c)
                {
                    case EscapeCharDollar:
                    case EscapeCharPoint:
                    case EscapeCharSquareBracketLeft:
                    case EscapeCharBackslash:
                    case EscapeCharCircumflex:
                        sb.Append(EscapeCharBackslash);
                        sb.Append(c);
                        break;
                    case EscapeCharQuestion:
                        sb.Append(EscapeCharPoint);
                        break;
                    case EscapeCharAsterisk:
                        sb.Append(EscapeCharDotAsterisk);
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Subclasses supply the meta model; the base returns null.
        /// </summary>
        protected virtual ITreeMetaModel<T> CreateTreeMetaModel()
        {
            return null;
        }

        /// <summary>
        /// Cancels a running rename on the selected row, then searches the typed text in the sort
        /// column, or in the first original column when nothing is sorted.
        /// </summary>
        protected virtual bool DoIncrementalSearch(FindDirection direction)
        {
            var node = SelectedItem as INodeInfoEx<T>;
            if (node != null)
            {
                OnCancelEditCell(node);
            }

            return FindText(IncrementalSearchString, direction, sortedColumnInfo);
        }

        /// <summary>
        /// Rows are TehListItem containers that hold a reference back to this control.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TehListItem(this);
        }

        /// <summary>
        /// No default predicate in the base; LoadData skips filtering when both this and the chain
        /// are null.
        /// </summary>
        protected virtual Predicate<T> GetDefaultFilterPredicate()
        {
            return null;
        }

        protected virtual PredicateChain<T> GetDefaultFilterPredicateChain()
        {
            return null;
        }

        /// <summary>
        /// Returns true so callers mark the input as handled; the base ignores the double-click
        /// flag.
        /// </summary>
        protected virtual bool HandleDefaultCommand(bool isDoubleClick)
        {
            OnDefaultCommand();
            return true;
        }

        /// <summary>
        /// Changes IncrementalSearchString from a key press and returns true when the key changed
        /// the text, so the caller marks it handled. Does nothing while renaming or when the
        /// subclass does not support incremental search. Example: after typing ab, Backspace gives
        /// a, and a second Backspace cancels the search.
        /// </summary>
        protected bool HandleIncrementalSearch(Key key)
        {
            var isTextHit = false;
            if (SupportsIncrementalSearch)
            {
                if (!IsEditing)
                {
                    // Cancel keys and Ctrl+Backspace end the search but return false, so the key
                    // still performs its normal action.
                    if (CancelIncrementalSearchKeys.Contains(key) ||
                        Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control && key == Key.Back)
                    {
                        CancelIncrementalSearch();
                    }
                    else if (key == Key.Back)
                    {
                        if (IncrementalSearchString.Length > 1)
                        {
                            IncrementalSearchString =
                                IncrementalSearchString.Substring(0, IncrementalSearchString.Length - 1);
                        }
                        else
                        {
                            CancelIncrementalSearch();
                        }

                        isTextHit = true;
                    }
                    else
                    {
                        // Ctrl and Ctrl+Shift combinations are left to shortcuts and are not typed
                        // into the search.
                        if (IsIncrementalSearchCharacter(key) && Keyboard.Modifiers !=
                            System.Windows.Input.ModifierKeys.Control &&
                            Keyboard.Modifiers != (System
                                .Windows.Input.ModifierKeys.Control | System.Windows.Input.ModifierKeys.Shift))
                        {
                            // A leading Space is not typed, so Space on an idle control still
                            // toggles check boxes; within a search it becomes part of the text.
                            if (key != Key.Space || !string.IsNullOrEmpty(IncrementalSearchString))
                            {
                                IncrementalSearchString += NativeHelper.GetCharFromKey(key).ToString();
                                isTextHit = true;
                            }
                        }
                    }
                }
            }

            return isTextHit;
        }

        /// <summary>
        /// Losing keyboard focus ends incremental search and hides its popups.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            if (!IsKeyboardFocusWithin)
            {
                CancelIncrementalSearch();
            }
        }

        /// <summary>
        /// True when the current position in the cached matches is past the first one.
        /// </summary>
        public bool CanSearchPrevious => currentSearchInformation != null && currentSearchInformation.CurrentNodeIndex > 0;

        /// <summary>
        /// Items that already are TehListItem serve as their own containers.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TehListItem;
        }

        /// <summary>
        /// Moves through the cached matches of the current search and pulls new ones from the
        /// enumerator on demand. Previous steps back and stops at the first match; Next steps
        /// forward and, past the end of the cache, reads one more match. When the enumerator is
        /// exhausted, Next stays on the last match and returns false, unless StartSearchFromTop
        /// wraps to the first. Example with matches m1 and m2: three Next calls give m1, m2, then
        /// false. Exceptions give false.
        /// </summary>
        protected virtual bool NavigateInSearchResult(FindDirection direction)
        {
            bool result = false;

            try
            {
                Stopwatch squareWatch = Stopwatch.StartNew();

                bool endOfList = false;
                if (IsSearchActive)
                {
                    bool nextItemRequested = false;

                    // With an empty cache the first match is read, whatever the direction.
                    if (currentSearchInformation.FoundNodes.Count == 0)
                    {
                        currentSearchInformation.CurrentNodeIndex = 0;
                        nextItemRequested = true;
                    }
                    else
                    {
                        if (direction == FindDirection.Previous)
                        {
                            // Already at the first match, Previous stays on it and still counts as
                            // a success.
                            if (currentSearchInformation.CurrentNodeIndex <= 0)
                            {
                                CurrentNode = currentSearchInformation.FoundNodes[0];
                                currentSearchInformation.CurrentNodeIndex = 0;
                            }
                            else
                            {
                                CurrentNode =
                                    currentSearchInformation.FoundNodes[--currentSearchInformation.CurrentNodeIndex];
                            }
                        }
                        else
                        {
                            // Moving forward past the end of the cache requests a fresh match from
                            // the enumerator.
                            currentSearchInformation.CurrentNodeIndex++;

                            if (currentSearchInformation.CurrentNodeIndex >= currentSearchInformation.FoundNodes.Count)
                            {
                                nextItemRequested = true;
                            }
                            else
                            {
                                CurrentNode = currentSearchInformation.FoundNodes[currentSearchInformation
                                    .CurrentNodeIndex];
                            }
                        }
                    }

                    if (nextItemRequested)
                    {
                        if (currentSearchInformation.FoundEnumerator.MoveNext())
                        {
                            CurrentNode = currentSearchInformation.FoundEnumerator.Current;
                            currentSearchInformation.FoundNodes.Add(CurrentNode);
                        }
                        else
                        {
                            endOfList = true;

                            // Undoes the increment, so the position stays on the last match.
                            if (!StartSearchFromTop)
                            {
                                currentSearchInformation.CurrentNodeIndex--;
                            }
                            else if (currentSearchInformation.FoundNodes.Count > 0)
                            {
                                // Wraps to the first cached match; with no cached match there is
                                // nothing to wrap to.
                                currentSearchInformation.CurrentNodeIndex = 0;
                                CurrentNode = currentSearchInformation.FoundNodes[0];
                                endOfList = false;
                            }

                            // A beep signals that the search found nothing at all.
                            if (currentSearchInformation.FoundNodes.Count == 0)
                            {
                                SystemSounds.Beep.Play();
                            }
                        }
                    }

                    // On success the match becomes the only selected row, its ancestors are
                    // expanded, and it is scrolled into view and focused.
                    if (!endOfList && CurrentNode != null)
                    {
                        if (PopupModeIncrementalSearch == IncrementalSearchPopupMode.ShowOnlyOnChangeAndNavigation)
                        {
                            UpdateIncrementalSearchPopupVisibility(true);
                        }

                        result = true;
                        MakeNodeVisible(CurrentNode, true);
                        Focus();
                    }
                }

                squareWatch.Stop();
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Gives focus back to the current row once the menu closes.
        /// </summary>
        protected override void OnContextMenuClosing(ContextMenuEventArgs e)
        {
            base.OnContextMenuClosing(e);
            RestoreFocus();
        }

        /// <summary>
        /// Builds the context menu on every opening and tells clicks on the header row, the
        /// scrollbar and the rows apart by the original source. Rows with a selected node get one
        /// item per model command that supports the selection; the header, or a row area without a
        /// selected node, gets only a Customize Columns item. An empty menu cancels the opening.
        /// For clicks outside the header, a menu from OpenCustomContextMenu replaces all of this.
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            var view = View as GridView;

            // Not focusable, so opening the menu leaves focus on the row.
            ContextMenu = new ContextMenu { Focusable = false };
            // The selected nodes as an object array, the argument form ITreeMultiCommand takes.
            var selectedNodeInfos = SelectedItems.Cast<object>().Select(x => x as INodeInfoEx<T>).Cast<object>().ToArray();
            var senderElement = e.Source as FrameworkElement;
            var gridViewColumnHeaderPresenter = (e.OriginalSource as DependencyObject).TryFindParent<GridViewHeaderRowPresenter>();
            var parentScrollbar = (e.OriginalSource as DependencyObject).TryFindParent<ScrollBar>();
            // An ancestor header row presenter means the click was on a column header.
            this.isRightClickOnColumn = gridViewColumnHeaderPresenter != null;

            if (isRightClickOnColumn || !OpenCustomContextMenu(e, selectedNodeInfos))
            {
                if (view != null)
                {
                    if (senderElement != null && senderElement.ContextMenu != null)
                    {
                        senderElement.ContextMenu.Items.Clear();

                        // Right clicks on a scrollbar get no items, which cancels the menu below.
                        if (parentScrollbar == null)
                        {
                            if (!isRightClickOnColumn && SelectedItem is INodeInfoEx<T>)
                            {
                                foreach (var item in TreeMetaModel.ContextMenuModel.MenuItems)
                                {
                                    var command = TreeMetaModel.ContextMenuModel.CommandMapping
                                        .First(c => c.Key.Equals(item.CommandId))
                                        .Value;

                                    if (command != null && command.IsSupported(this, selectedNodeInfos))
                                    {
                                        // A separator goes only between groups, never as the first
                                        // entry.
                                        if (item.StartsGroup && senderElement.ContextMenu.Items.Count > 0)
                                        {
                                            var separator = new Separator();
                                            senderElement.ContextMenu.Items.Add(separator);
                                        }

                                        // Enabled and checked state, and bold for the default
                                        // command, are computed for the selection at opening time;
                                        // the command is kept in Tag for MenuOnClick.
                                        var menuItem = new MenuItem
                                        {
                                            Header = item.Caption,
                                            IsEnabled = command.CanExecute(this, selectedNodeInfos),
                                            FontWeight = item.IsDefault ? FontWeights.Bold : FontWeights.Normal,
                                            IsChecked = command.IsChecked(this, selectedNodeInfos),
                                            Tag = command
                                        };
                                        menuItem.Click += MenuOnClick;
                                        senderElement.ContextMenu.Items.Add(menuItem);
                                    }
                                }
                            }
                            else
                            {
                                var menuItem = new MenuItem {Header = "Customize Columns ...", IsEnabled = true};
                                menuItem.Click += MenuCustomizeColumnsOnClick;
                                senderElement.ContextMenu.Items.Add(menuItem);
                            }
                        }

                        // Marking the event handled keeps an empty menu from opening.
                        if (senderElement.ContextMenu.Items.Count == 0)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base control greys out no rows.
        /// </summary>
        public override bool IsGrayedOut(INodeInfo node)
        {
            return false;
        }

        /// <summary>
        /// Runs the command stored on the clicked item against the selection as it is at click
        /// time, then returns focus to the list and drops the menu so the next opening builds a new
        /// one.
        /// </summary>
        private void MenuOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            if (sender is MenuItem menu)
            {
                if (menu.Tag is ITreeMultiCommand command)
                {
                    var selectedNodeInfos = SelectedItems.Cast<object>().Select(x => x as INodeInfoEx<T>).Cast<object>().ToArray();
                    command.Execute(this, selectedNodeInfos);
                }
            }

            Focus();
            Keyboard.Focus(this);
            ContextMenu = null;
        }

        /// <summary>
        /// Getting focus passes it on, deferred through RestoreFocus, to the current row's
        /// container.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            RestoreFocus();
        }

        /// <summary>
        /// Only a plain left double click outside renaming counts: on a column header it is marked
        /// handled, on a row it runs the default command. The pending rename wait is stopped first,
        /// so the double click does not also start renaming.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            editClickWaitTimer.Stop();

            if (!IsEditing && e.LeftButton == MouseButtonState.Pressed &&
                (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == 0 &&
                (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) == 0)
            {
                if ((e.OriginalSource as DependencyObject).TryFindParent<GridViewColumnHeader>() != null)
                {
                    e.Handled = true;
                }
                else if ((e.OriginalSource as DependencyObject).TryFindParent<ListViewItem>() != null)
                {
                    e.Handled = HandleDefaultCommand(true);
                }
            }

            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Subclasses return the data for dragging and the clipboard; null means there is nothing
        /// to transfer.
        /// </summary>
        protected virtual object OnPrepareDragData(List<ObjectInfo<T>> selectedNodes)
        {
            return null;
        }

        /// <summary>
        /// Incremental search sees every key first. The shortcuts below apply only when a row is
        /// selected, and the base handler runs only for keys nobody handled.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var node = SelectedItem as INodeInfoEx<T>;

            // When the key was typed into the search, Handled is already true and the Space case
            // does not toggle check boxes.
            e.Handled = HandleIncrementalSearch(e.Key);

            if (node != null)
            {
                var mainColumn = GetMainColumn((GridView) View);
                switch (e.Key)
                {
                    // If every selected node is checked, Space unchecks them all; otherwise it
                    // checks them all, so three selected with two checked end up all checked.
                    // Space is marked handled in every case.
                    case Key.Space:
                        if (AllowCheckBySpace && !e.Handled)
                        {
                            bool isChecked = SelectedItems.Cast<INodeInfoEx<T>>().All(x => x.IsChecked);

                            foreach (var item in SelectedItems)
                            {
                                ((INodeInfo) (INodeInfoEx<T>) item).IsChecked = !isChecked;
                            }
                        }

                        e.Handled = true;
                        break;
                    // Numpad / collapses the node and all its descendants.
                    case Key.Divide:
                        if (node.HasExpandedChilds)
                        {
                            Collapse(node, true);
                            e.Handled = true;
                        }

                        break;
                    // Numpad * expands the node and all its descendants, including lazy nodes
                    // whose children are not loaded yet.
                    case Key.Multiply:
                        if (node.HasCollapsedChilds || node.IsLazy && !node.HasChildrenLoaded)
                        {
                            Expand(node, true);
                            e.Handled = true;
                        }

                        break;
                    // Numpad - and + collapse or expand one level.
                    case Key.Subtract:
                        if (node.IsExpanded)
                        {
                            Collapse(node);
                            e.Handled = true;
                        }

                        break;
                    case Key.Add:
                        if (!node.IsExpanded)
                        {
                            Expand(node);
                            e.Handled = true;
                        }

                        break;
                    // F3 continues the cached search and Shift+F3 goes back; without a cached
                    // search nothing happens.
                    case Key.F3:
                        NavigateInSearchResult(Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Shift
                            ? FindDirection.Previous
                            : FindDirection.Next);
                        e.Handled = true;
                        break;
                    // Delete acts on all selected nodes, not just this one. Delete, F2 and Escape
                    // are not marked handled, so the list also receives them.
                    case Key.Delete:
                        OnDeleteNode(mainColumn, node);
                        break;
                    // F2 starts renaming the selected row's main column.
                    case Key.F2:
                        OnEditCell(mainColumn, node);
                        break;
                    case Key.Escape:
                        OnCancelEditCell(node);
                        break;
                    // Enter commits a rename, or otherwise runs the default command.
                    case Key.Enter:
                        if (IsEditing)
                        {
                            OnEndEditCell(mainColumn, node);
                        }
                        else
                        {
                            e.Handled = HandleDefaultCommand(false);
                        }

                        break;
                    // Left collapses an expanded node, otherwise selects its nearest reachable
                    // parent; with Ctrl held or while renaming, the key is left to the list.
                    case Key.Left:
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !IsEditing)
                        {
                            if (node.IsExpanded && node.HasChilds)
                            {
                                CurrentNode = node;
                                Collapse(node);
                            }
                            else
                            {
                                var parent = node.GetFirstReachableParent();
                                if (parent != null)
                                {
                                    CurrentNode = parent;
                                    SetSelectedNode(parent, true);
                                }
                            }

                            e.Handled = true;
                        }
                        break;
                    // Right expands a collapsed node, or on an expanded one moves focus to the
                    // next row, which is its first child; on a leaf it is only consumed.
                    case Key.Right:
                        if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !IsEditing)
                        {
                            if (node.HasChilds)
                            {
                                if (!node.IsExpanded)
                                {
                                    CurrentNode = node;
                                    Expand(node);
                                }
                                else
                                {
                                    // The next row is found from CurrentNode's cached Index plus
                                    // one.
                                    int currentListBoxItemIndex = (int) CurrentNode.Index;
                                    currentListBoxItemIndex++;

                                    if (ItemContainerGenerator.ContainerFromIndex(currentListBoxItemIndex) is
                                        ListViewItem nextListBoxItem)
                                    {
                                        nextListBoxItem.Focus();
                                        Keyboard.Focus(nextListBoxItem);
                                    }
                                }
                            }

                            e.Handled = true;
                        }

                        break;
                }
            }

            if (!e.Handled)
            {
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Any mouse press ends incremental search and records the element hit. The right button
        /// skips the base handling. The header flag is reset here because the header's right-button
        /// handler runs later in the same press and sets it again.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            CancelIncrementalSearch();

            lastDependencyObject = e.OriginalSource as DependencyObject;

            if (e.ChangedButton != MouseButton.Right)
            {
                base.OnPreviewMouseDown(e);
            }

            isRightClickOnColumn = false;
        }

        /// <summary>
        /// Handles left presses before the list does. It commits renaming when the press is outside
        /// the edit box, swallows double clicks on check boxes, toggles expansion on the expander
        /// button, and times a second click on the same row's text for renaming. A plain click on
        /// an unselected row clears the existing selection.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            lastDependencyObject = e.OriginalSource as DependencyObject;

            // A press inside the edit box keeps editing; anywhere else it commits.
            if (IsEditing && lastDependencyObject.TryFindParent<TextBox>() == null)
            {
                OnEndEditCell(null, SelectedItem as INodeInfoEx<T>);
            }

            INodeInfoEx<T> tag = null;
            var button = lastDependencyObject.TryFindParent<ToggleButton>();

            var check = lastDependencyObject.TryFindParent<CheckBox>();
            // The second press of a double click on a check box goes no further, so it does not
            // also run the default command.
            if (check != null)
            {
                if (e.ClickCount == 2)
                {
                    e.Handled = true;
                }
            }
            else if (button != null)
            {
                // Clicking the expander toggles its row and focuses it; the press is handled so it
                // does not change the selection.
                var tehListItem = button.TryFindParent<TehListItem>();
                if (tehListItem != null)
                {
                    var node = (INodeInfoEx<T>) tehListItem.DataContext;
                    CurrentNode = node;
                    Toggle(node);

                    if (!tehListItem.IsKeyboardFocused)
                    {
                        tehListItem.Focus();
                        Keyboard.Focus(tehListItem);
                    }

                    e.Handled = true;
                }
            }
            else if (e.ClickCount == 1)
            {
                if (lastDependencyObject is TextBlock txt)
                {
                    var item = txt.TryFindParent<TehListItem>();
                    if (item != null && item.DataContext is INodeInfoEx<T> nodeInfo)
                    {
                        // A click on a different row stops the rename wait; a plain click on the
                        // same row again starts it, and OnEditClickWaitTimerTick begins renaming
                        // unless a double click interrupts. Example: click row A, pause, click A
                        // again, and renaming starts one double-click time later.
                        if (EditCommand != null && EditCommand.IsSupported(this, nodeInfo))
                        {
                            if (!nodeInfo.Equals(lastClickedNode))
                            {
                                editClickWaitTimer.Stop();
                            }
                            else if (!IsEditing && SelectedItem != null &&
                                     (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == 0 &&
                                     (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) == 0)
                            {
                                editClickWaitTimer.Start();
                            }
                        }

                        tag = nodeInfo;
                    }
                }

                // Clicks outside a text block still record the row they landed in.
                if (tag == null)
                {
                    var parentInfo = lastDependencyObject.TryFindParent<TehListItem>();
                    if (parentInfo != null)
                    {
                        tag = parentInfo.DataContext as INodeInfoEx<T>;
                    }
                }

                lastClickedNode = tag;
            }

            if (!e.Handled)
            {
                // Only a click without Ctrl or Shift resets the selection; modified clicks extend
                // it through the base handler.
                var shouldClear = !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) &&
                                  !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift);

                var item2 = lastDependencyObject.TryFindParent<TehListItem>();
                if (shouldClear && item2 != null && !IsEditing)
                {
                    if (!item2.IsSelected)
                    {
                        // A plain click on an unselected row drops the old selection first, except
                        // on a check box, so checking rows keeps a multi-selection.
                        if (check == null)
                        {
                            ClearSelection();
                        }
                    }
                    else if (!Selector.GetIsSelectionActive(item2))
                    {
                        // A selected row whose selection is not active gets focus only when it is
                        // the single selected node.
                        if (tree.SelectedCount == 1)
                        {
                            item2.Focus();
                            Keyboard.Focus(item2);
                        }
                    }
                    else if (Selector.GetIsSelectionActive(item2) && !item2.IsKeyboardFocused)
                    {
                        item2.Focus();
                        Keyboard.Focus(item2);
                    }
                    else
                    {
                        // Otherwise focus goes to the list itself.
                        Focus();
                    }
                }

                if (!e.Handled)
                {
                    base.OnPreviewMouseLeftButtonDown(e);
                }
            }
        }

        /// <summary>
        /// Copies container selection changes into the nodes' IsSelected and makes the first added
        /// node the current one, except while ExecuteActionAndRestoreSelection pauses this. Any
        /// selection change cancels a running rename.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (allowSelectionUpdate)
            {
                foreach (var node in e.RemovedItems.Cast<INodeInfoEx<T>>())
                {
                    node.IsSelected = false;
                }

                if (e.AddedItems.Count > 0)
                {
                    CurrentNode = e.AddedItems[0] as INodeInfoEx<T>;
                    foreach (var node in e.AddedItems.Cast<INodeInfoEx<T>>())
                    {
                        node.IsSelected = true;
                    }
                }
            }

            if (IsEditing)
            {
                OnCancelEditCell(SelectedItem as INodeInfoEx<T>);
            }
        }

        /// <summary>
        /// Subclasses return true after showing their own menu; the built-in menu is then skipped
        /// for row clicks.
        /// </summary>
        protected virtual bool OpenCustomContextMenu(ContextMenuEventArgs contextMenuEventArgs,
            object[] selectedNodeInfos)
        {
            return false;
        }

        /// <summary>
        /// The caller's member name becomes the property name.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Re-reads the bindings in the cells of realized rows, limited to updateColumns when
        /// given; main column cells also refresh their check box and text box. Cells are recognised
        /// by the GridViewColumnInfo in their presenter's Tag.
        /// </summary>
        protected void RefreshColumns(List<IColumnInfo> updateColumns = null)
        {
            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
            if (panel != null)
            {
                foreach (var child in TreeListItemFinder.FindVisualChilds<TehListItem>(panel))
                {
                    var contentPresenters = GetObjectOfTypeInVisualTree<ContentPresenter>(child);

                    foreach (var contentPresenter in contentPresenters)
                    {
                        if (contentPresenter.Tag is GridViewColumnInfo columnHeader)
                        {
                            if (updateColumns == null || updateColumns.Any(c =>
                                c.UniqueId.Equals(columnHeader.ColumnInfo.UniqueId)))
                            {
                                if (columnHeader.ColumnInfo.IsMainColumn)
                                {
                                    var dataTemplate = (DataTemplate) child.FindResource("NameColumnTemplate");
                                    UpdateBindingsInTemplate(contentPresenter, dataTemplate, true);
                                }
                                else
                                {
                                    var dataTemplate = (DataTemplate) child.FindResource("OtherColumnTemplate");
                                    UpdateBindingsInTemplate(contentPresenter, dataTemplate);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same refresh for a single row, whose style is updated first.
        /// </summary>
        protected void RefreshRow(TehListItem item, List<IColumnInfo> updateColumns = null)
        {
            if (item != null)
            {
                item.UpdateStyle();
                var contentPresenters = GetObjectOfTypeInVisualTree<ContentPresenter>(item);

                foreach (var contentPresenter in contentPresenters)
                {
                    if (contentPresenter.Tag is GridViewColumnInfo columnHeader)
                    {
                        if (updateColumns == null || updateColumns.Any(c =>
                            c.UniqueId.Equals(columnHeader.ColumnInfo.UniqueId)))
                        {
                            if (columnHeader.ColumnInfo.IsMainColumn)
                            {
                                var dataTemplate = (DataTemplate) item.FindResource("NameColumnTemplate");
                                UpdateBindingsInTemplate(contentPresenter, dataTemplate, true);
                            }
                            else
                            {
                                var dataTemplate = (DataTemplate) item.FindResource("OtherColumnTemplate");
                                UpdateBindingsInTemplate(contentPresenter, dataTemplate);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only rows with a realized container are refreshed.
        /// </summary>
        protected void RefreshRowByNodeInfo(INodeInfoEx<T> node, List<IColumnInfo> updateColumns = null)
        {
            if (ItemContainerGenerator.ContainerFromItem(node) is TehListItem item)
            {
                RefreshRow(item, updateColumns);
            }
        }

        /// <summary>
        /// Selects every node in the tree model and copies that state onto the realized containers.
        /// </summary>
        protected virtual void SelectAllNodes()
        {
            tree.SelectAll();

            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
            if (panel != null)
            {
                foreach (var child in TreeListItemFinder.FindVisualChilds<TehListItem>(panel))
                {
                    if (child.DataContext is INodeInfoEx<T> node)
                    {
                        child.IsSelected = node.IsSelected;
                    }
                }
            }
        }

        /// <summary>
        /// Selects a row and usually focuses it; calls from other threads are marshalled
        /// synchronously to the UI thread. An already selected node is only scrolled into view. A
        /// node under a collapsed ancestor is replaced by its nearest reachable ancestor, and the
        /// row is scrolled into view, centred when CenterSelection is set.
        /// </summary>
        protected void SetSelectedNode(INodeInfoEx<T> nodeToBeSelected, bool setFocus, bool forceSingleSelect = true)
        {
            if (Dispatcher.CheckAccess())
            {
                if (SelectedItems.Cast<INodeInfoEx<T>>()
                    .Any(info => info.Equals(nodeToBeSelected) && info.IsSelected))
                {
                    ScrollItemIntoView(nodeToBeSelected);
                    return;
                }

                if (nodeToBeSelected != null)
                {
                    // GetFirstReachableParent gives the nearest ancestor that is currently shown
                    // as a row.
                    if (!nodeToBeSelected.IsReachable)
                    {
                        nodeToBeSelected = nodeToBeSelected.GetFirstReachableParent();
                    }
                }

                var setSelectedNode = false;
                if (nodeToBeSelected != null && nodeToBeSelected.IsReachable)
                {
                    Stopwatch stopWatch = Stopwatch.StartNew();
                    var item = EnsureItemVisibility(nodeToBeSelected.GetUpdatedIndex(), CenterSelection);
                    if (item != null)
                    {
                        // In Single mode, setting IsSelected drops every other selection; the mode
                        // is set to Extended afterwards, whatever it was before.
                        if (forceSingleSelect)
                        {
                            SelectionMode = SelectionMode.Single;
                        }

                        try
                        {
                            item.IsSelected = true;
                            // setSelectedNode is only set when FocusWhenSetSelectedNodeIsCalled is
                            // true, so with it false, CurrentNode is cleared below even after a
                            // successful selection.
                            if (FocusWhenSetSelectedNodeIsCalled)
                            {
                                if (setFocus)
                                {
                                    Keyboard.Focus(this);
                                    item.Focus();
                                    Keyboard.Focus(item);

                                    // Makes the row its own focus scope.
                                    FocusManager.SetIsFocusScope(item, true);
                                }

                                setSelectedNode = true;
                            }
                        }
                        catch (Exception)
                        {
                        }

                        SelectionMode = SelectionMode.Extended;
                    }

                    stopWatch.Stop();
                }

                if (!setSelectedNode)
                {
                    currentNode = null;
                }
            }
            else
            {
                // Invoke blocks the calling thread until the selection is done.
                Action action = () => SetSelectedNode(nodeToBeSelected, setFocus, forceSingleSelect);
                Dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }

        /// <summary>
        /// Pushes the current brush into the Foreground binding; nothing happens when Foreground is
        /// not bound.
        /// </summary>
        protected void UpdateTextColorBindings()
        {
            BindingExpression expression1 = BindingOperations.GetBindingExpression(this, Control.ForegroundProperty);
            if (expression1 != null)
            {
                expression1.UpdateTarget();
            }
        }

        /// <summary>
        /// Rebuilds the GridView columns in AllColumns order; the main column is added even when
        /// marked hidden, other columns only when visible.
        /// </summary>
        private void AddColumns()
        {
            if (View is GridView view)
            {
                if (view.Columns.Count > 0)
                {
                    view.Columns.Clear();
                }

                foreach (var column in AllColumns)
                {
                    if (column.IsMainColumn || column.IsVisible)
                    {
                        view.Columns.Add(CreateColumn(view, column));
                    }
                }
            }
        }

        /// <summary>
        /// Removes the sort arrow from every header's adorner layer, since the header it sits on is
        /// not recorded.
        /// </summary>
        private void ClearAdorner()
        {
            if (View is GridView gridView)
            {
                if (sortAdorner != null)
                {
                    foreach (var gridViewColumn in gridView.Columns)
                    {
                        if (gridViewColumn.Header is GridViewColumnHeader header)
                        {
                            var adornerLayer = AdornerLayer.GetAdornerLayer(header);
                            if (adornerLayer != null)
                            {
                                adornerLayer.Remove(sortAdorner);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When set, every collection change clears the selection.
        /// </summary>
        protected bool ClearSelectionAfterCollectionChange { get; set; }

        /// <summary>
        /// Runs after each collection change. It can clear the selection, drops CurrentNode if only
        /// the root row or nothing is left or the node is no longer reachable, forgets the last
        /// clicked row, and re-sizes the first column. Example: with a visible root and tree.Count
        /// 1, only the root row remains and CurrentNode is cleared.
        /// </summary>
        private void CollectionOnAfterCollectionChange(object sender, EventArgs eventArgs)
        {
            if (ClearSelectionAfterCollectionChange)
            {
                ClearSelection();
            }

            bool isRootVisible = treeMetaModel != null && treeMetaModel.IsRootVisible;
            if (CurrentNode != null)
            {
                int rootCount = isRootVisible ? 1 : 0;
                if (tree.Count <= rootCount || !CurrentNode.IsReachable)
                {
                    currentNode = null;
                }
            }

            lastDependencyObject = null;
            lastClickedNode = null;

            if (AutoSizeFirstColumn)
            {
                if (View is GridView gridView)
                {
                    var firstColumn = gridView.Columns[0];
                    // Setting Width to NaN only triggers a new measurement when the value changes,
                    // so an auto-sized column first gets its actual width and is then set back to
                    // NaN.
                    if (double.IsNaN(firstColumn.Width))
                    {
                        firstColumn.Width = firstColumn.ActualWidth;
                    }

                    firstColumn.Width = double.NaN;
                }
            }
        }

        /// <summary>
        /// A reset redraws the sort arrow; calls from other threads are marshalled synchronously to
        /// the UI thread.
        /// </summary>
        private void CollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                if (Dispatcher.CheckAccess())
                {
                    UpdateSortAdorner();
                }
                else
                {
                    Action action = () => CollectionOnCollectionChanged(sender, args);
                    Dispatcher.Invoke(DispatcherPriority.Normal, action);
                }
            }
        }

        /// <summary>
        /// A change that clears the data drops the cached search, whose enumerator would still walk
        /// the old rows.
        /// </summary>
        private void CollectionOnPrepareCollectionChange(bool clearData)
        {
            if (clearData)
            {
                ClearSearch();
            }
        }

        /// <summary>
        /// A node property change cancels a running rename and refreshes that node's row bindings
        /// on the UI thread.
        /// </summary>
        private void CollectionOnPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (Dispatcher.CheckAccess())
            {
                if (IsEditing && SelectedItem != null)
                {
                    OnCancelEditCell(SelectedItem as INodeInfoEx<T>);
                }

                if (sender is INodeInfoEx<T> node)
                {
                    RefreshRowByNodeInfo(node);
                }
            }
            else
            {
                Action action = () => CollectionOnPropertyChanged(sender, eventArgs);
                Dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }

        /// <summary>
        /// Reacts to a user dragging a column header to a new position, deferred to Background
        /// priority so it runs after the GridView has finished the move. The main column must stay
        /// at position 0 and no other column may take it; a move that breaks this is reversed with
        /// cancelMoveColumn set, so the reversal's own event is ignored. A valid move renumbers the
        /// Index values of all columns, hidden ones included, to match the new visible order.
        /// </summary>
        private void ColumnsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
        {
            var gridViewColumnCollection = (GridViewColumnCollection) sender;
            if (eventArgs.Action == NotifyCollectionChangedAction.Move)
            {
                Action move = () =>
                {
                    // Event caused by a reversal from this handler: reset the flag and stop.
                    if (cancelMoveColumn.HasValue && cancelMoveColumn.Value)
                    {
                        cancelMoveColumn = null;
                        return;
                    }

                    var isMovingRight = eventArgs.OldStartingIndex < eventArgs.NewStartingIndex;
                    if (!cancelMoveColumn.HasValue)
                    {
                        var info = ((GridViewColumnInfo) eventArgs.NewItems[0]).ColumnInfo;
                        if (!info.IsMainColumn)
                        {
                            // A column dropped onto position 0 is moved back to where it came
                            // from.
                            if (eventArgs.NewStartingIndex == 0)
                            {
                                cancelMoveColumn = true;
                                gridViewColumnCollection.Move(eventArgs.NewStartingIndex, eventArgs.OldStartingIndex);
                            }
                        }
                        else
                        {
                            // The main column, dragged away, is moved back to position 0.
                            cancelMoveColumn = true;
                            gridViewColumnCollection.Move(eventArgs.NewStartingIndex, 0);
                        }
                        
                        if (!cancelMoveColumn.HasValue || !cancelMoveColumn.Value)
                        {
                            // Index values are used as positions in this list sorted by Index, so
                            // they have to run 0, 1, 2, ... without gaps.
                            var list = new List<IColumnInfo>();
                            list.AddRange(AllColumns);
                            list.Sort((c, v) => c.Index.CompareTo(v.Index));

                            // The column now left of the moved one.
                            var next = ((GridViewColumnInfo) gridViewColumnCollection[
                                    eventArgs.NewStartingIndex - 1])
                                .ColumnInfo;

                            int columnInfoClickedIndexToChange, otherColumnIndex;
                            IColumnInfo columnInfoClicked;

                            // Moving right: the columns between the old and the target Index shift
                            // left by one, and the moved column takes the target. Example: Main 0,
                            // A 1, B 2 hidden, C 3, D 4; dragging A between C and D targets C's
                            // Index 3, so B becomes 1, C 2, A 3, and D stays 4.
                            if (isMovingRight)
                            {
                                columnInfoClicked = ((GridViewColumnInfo) eventArgs.OldItems[0]).ColumnInfo;
                                // Dropped at the end: the target is the left neighbour's Index, or
                                // the last visible Index up to it.
                                if (eventArgs.NewStartingIndex + 1 == gridViewColumnCollection.Count)
                                {
                                    otherColumnIndex = list.IndexOf(next);
                                    if (otherColumnIndex + 1 == list.Count)
                                    {
                                        columnInfoClickedIndexToChange = list[otherColumnIndex].Index;
                                    }
                                    else
                                    {
                                        columnInfoClickedIndexToChange =
                                            GetLastVisibleColumnIndex(otherColumnIndex + 1, list);
                                    }
                                }
                                else
                                {
                                    // Otherwise the target is the last visible column before the
                                    // new right neighbour.
                                    next = ((GridViewColumnInfo) gridViewColumnCollection[
                                            eventArgs.NewStartingIndex + 1])
                                        .ColumnInfo;

                                    var columnIndex = list.IndexOf(next);
                                    var lastVisibleColumnIndex = GetLastVisibleColumnIndex(columnIndex, list);

                                    columnInfoClickedIndexToChange = (list[lastVisibleColumnIndex] != null)
                                        ? list[lastVisibleColumnIndex].Index
                                        : 1;
                                }

                                for (int i = columnInfoClicked.Index; i <= columnInfoClickedIndexToChange; i++)
                                {
                                    IColumnInfo item = list[i];
                                    int index = item.Index;
                                    item.Index = index - 1;
                                }

                                columnInfoClicked.Index = columnInfoClickedIndexToChange;
                            }
                            else
                            {
                                // Moving left: the columns from the target up to the old Index
                                // shift right by one. Example: Main 0, B 1 hidden, C 2, D 3;
                                // dragging D next to Main targets the first Index after Main, 1,
                                // so B becomes 2, C 3 and D 1.
                                columnInfoClicked = ((GridViewColumnInfo) eventArgs.NewItems[0]).ColumnInfo;
                                int columnIndex = list.IndexOf(next);
                                var firstVisibleColumn = list.FirstOrDefault(c => c.Index > columnIndex);
                                columnInfoClickedIndexToChange =
                                    (firstVisibleColumn != null) ? firstVisibleColumn.Index : 1;

                                for (int i = columnInfoClickedIndexToChange;
                                    i < columnInfoClicked.Index;
                                    i++)
                                {
                                    IColumnInfo item = list[i];
                                    int index = item.Index;
                                    item.Index = index + 1;
                                }

                                columnInfoClicked.Index = columnInfoClickedIndexToChange;
                            }

                            list.Sort((c, v) => c.Index.CompareTo(v.Index));
                        }
                    }
                };

                Dispatcher.BeginInvoke(DispatcherPriority.Background, move);
            }
        }

        /// <summary>
        /// Creates the GridView column for a model column. The header's Tag holds the IColumnInfo,
        /// which sorting, menus, resizing and lookups read back, and the header never shrinks below
        /// MinWidth. The cell template depends on whether this is the main column; FindResource
        /// throws if the template is missing.
        /// </summary>
        private GridViewColumnInfo CreateColumn(GridView view, IColumnInfo column)
        {
            var header = new GridViewColumnInfoHeader
            {
                Content = column.DisplayString, Tag = column, MinWidth = column.MinWidth
            };

            var gridViewColumn = new GridViewColumnInfo(column) { Header = header, Width = column.Width };
            // Header clicks sort, right presses mark header menus, and size changes write the
            // width back to the model.
            header.Click += OnColumnClick;
            header.MouseRightButtonDown += GridViewColumnHeaderMouseRightButtonDown;
            header.SizeChanged += GridViewColumnHeaderOnSizeChanged;

            var template = FindResource(column.IsMainColumn ? "NameColumnTemplate" : "OtherColumnTemplate") as
                DataTemplate;

            gridViewColumn.CellTemplate = template;

            return gridViewColumn;
        }

        /// <summary>
        /// Drags allow copy and link; the data comes from OnPrepareDragData for the current
        /// selection.
        /// </summary>
        private DragInfoObject DragManagerOnPrepareDragAndDropData(object sender)
        {
            DragInfoObject dragInfo = new DragInfoObject();
            dragInfo.AllowedEffects = System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Link;
            dragInfo.DragData = OnPrepareDragData(GetSelectedNodes());
            return dragInfo;
        }

        protected bool CenterSelection { get; set; }

        /// <summary>
        /// Expands one level, or all descendants when all is true.
        /// </summary>
        public void Expand(INodeInfoEx<T> nodeInfo, bool all = false)
        {
            ChangeState(nodeInfo, true, all);
        }

        public void Toggle(INodeInfoEx<T> nodeInfo)
        {
            if (nodeInfo.IsExpanded)
            {
                Collapse(nodeInfo);
            }
            else
            {
                Expand(nodeInfo);
            }
        }

        /// <summary>
        /// Scrolls row index into view and returns its realized container, or null if the index is
        /// out of range, no container appears, or anything throws. With centerSelection, the offset
        /// is estimated as height * index - viewport / 2 - height; height 20, index 100 and
        /// viewport 400 give 2000 - 200 - 20 = 1780.
        /// </summary>
        private TehListItem EnsureItemVisibility(int index, bool centerSelection)
        {
            TehListItem item = null;
            try
            {
                var list = this;

                if (index > -1 && tree.Count > 0)
                {
                    if (index < tree.Count)
                    {
                        var internalIndex = index;
                        var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(list);

                        if (centerSelection)
                        {
                            if (panel != null)
                            {
                                // The row height is estimated as extent height over node count,
                                // rounded to a whole number.
                                var estimatedItemHeight = Convert.ToInt32(panel.ExtentHeight / tree.Count);
                                var centerScrollPosition = estimatedItemHeight * index - panel.ViewportHeight / 2 -
                                                           estimatedItemHeight;

                                panel.SetVerticalOffset(centerScrollPosition);
                            }
                        }

                        item = ItemContainerGenerator.ContainerFromIndex(internalIndex) as TehListItem;

                        if (panel != null)
                        {
                            // A row that is not yet realized is brought into view up to ten times,
                            // until the generator yields its container.
                            if (item == null)
                            {
                                if (index >= 0 && index < list.Items.Count)
                                {
                                    var tryCounter = 0;
                                    while (item == null && tryCounter++ < 10)
                                    {
                                        try
                                        {
                                            panel.BringIntoView(index);
                                            item = ItemContainerGenerator.ContainerFromIndex(internalIndex) as
                                                TehListItem;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A realized row is still brought fully into view.
                                panel.BringIntoView(index);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return item;
        }

        /// <summary>
        /// Reads the IColumnInfo stored in the header's Tag; null for headers without one.
        /// </summary>
        private static IColumnInfo GetColumnInfoByGridViewColumn(GridViewColumn gridViewColumn)
        {
            if (gridViewColumn.Header is GridViewColumnHeader info)
            {
                if (info.Tag is IColumnInfo column1)
                {
                    return column1;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the GridView column of a model column by UniqueId; null without a GridView or a
        /// match.
        /// </summary>
        private GridViewColumnInfo GetGridViewColumnByColumnInfo(IColumnInfo columnInfo)
        {
            if (View is GridView view)
            {
                return view.Columns.Select(gridViewColumn => gridViewColumn as
                        GridViewColumnInfo)
                    .FirstOrDefault(column => column != null && column.ColumnInfo != null &&
                                              columnInfo.UniqueId.Equals(column.ColumnInfo.UniqueId));
            }

            return null;
        }

        /// <summary>
        /// Marks that the right-button press hit a column header.
        /// </summary>
        private void GridViewColumnHeaderMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            isRightClickOnColumn = true;
        }

        /// <summary>
        /// Keeps the model column's Width in step with the header, so saved layouts record dragged
        /// widths, and narrows the resize gripper to 2 pixels at the header's right edge.
        /// </summary>
        private static void GridViewColumnHeaderOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var header = (GridViewColumnInfoHeader) sender;
            ((IColumn) (IColumnInfo) header.Tag).Width = header.ActualWidth;

            if (HeaderGripperField != null)
            {
                if (HeaderGripperField.GetValue(header) is Thumb thumb)
                {
                    thumb.Width = 2;
                    Canvas.SetRight(thumb, 0);
                    Canvas.SetLeft(thumb, header.ActualWidth);
                }
            }
        }

        /// <summary>
        /// Main column of the GridView, found through the header tags; null if there is none.
        /// </summary>
        private static IColumnInfo GetMainColumn(GridView view)
        {
            IColumnInfo gridViewMainColumn = null;

            foreach (var gridViewColumn in view.Columns)
            {
                if (gridViewColumn.Header is GridViewColumnHeader gridViewColumnHeader)
                {
                    if (gridViewColumnHeader.Tag is IColumnInfo)
                    {
                        var gridViewColumnInfo = (IColumnInfo) gridViewColumnHeader.Tag;
                        if (gridViewColumnInfo.IsMainColumn)
                        {
                            gridViewMainColumn = gridViewColumnInfo;
                            break;
                        }
                    }
                }
            }

            return gridViewMainColumn;
        }

        /// <summary>
        /// The handlers are removed first, so focus changes during the commit do not run it again;
        /// then the selected row's rename is committed.
        /// </summary>
        private void HandleLostFocus(TextBox textBox)
        {
            textBox.LostFocus -= FoundEditBoxOnLostFocus;
            textBox.LostKeyboardFocus -= FoundEditBoxOnLostKeyboardFocus;

            var selectedNode = SelectedItem as INodeInfoEx<T>;
            if (selectedNode != null)
            {
                var mainColumn = GetMainColumn((GridView) View);
                OnEndEditCell(mainColumn, selectedNode);
            }
        }

        private void HandleToggleButtonMouseDown(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Removes the GridView column with the given id, detaches its header click handler and
        /// marks it hidden. Walking from the end keeps indexes valid while removing.
        /// </summary>
        private void HideColumn(IColumnInfo columnToHide)
        {
            if (View is GridView view)
            {
                if (columnToHide != null)
                {
                    for (int i = view.Columns.Count - 1; i >= 0; i--)
                    {
                        if (((GridViewColumnHeader) view.Columns[i].Header).Tag is IColumnInfo column)
                        {
                            if (column.UniqueId == columnToHide.UniqueId)
                            {
                                ((GridViewColumnHeader) view.Columns[i].Header).Click -= OnColumnClick;
                                view.Columns.RemoveAt(i);
                                columnToHide.IsVisible = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys that produce a character count as typing, except Backspace, Tab, Enter and the
        /// numpad operators, which have their own meaning in OnPreviewKeyDown.
        /// </summary>
        private static bool IsIncrementalSearchCharacter(Key key)
        {
            return NativeHelper.GetCharFromKey(key) != 0 && key != Key.Back && key != Key.Tab && key != Key.Return &&
                   key != Key.Return &&
                   key != Key.Multiply && key != Key.Divide && key != Key.Add && key != Key.Subtract;
        }

        /// <summary>
        /// Only a text made of a single * or ? counts; longer patterns are searched.
        /// </summary>
        private static bool IsWildcard(string text)
        {
            return text == "*" || text == "?";
        }

        /// <summary>
        /// With setSelection the node becomes the only selected one. Collapsed ancestors are
        /// expanded, and then CurrentNode, which NavigateInSearchResult sets to the same node, is
        /// selected and focused.
        /// </summary>
        private void MakeNodeVisible(INodeInfoEx<T> item, bool setSelection)
        {
            if (setSelection)
            {
                ClearSelection();
                item.IsSelected = true;
            }

            if (!item.IsReachable)
            {
                ExpandPath(item);
            }

            SetSelectedNode(CurrentNode, true);
        }

        private void MenuCustomizeColumnsOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            CustomizeColumns();
        }

        /// <summary>
        /// Ends renaming without saving: the edit box gets the text kept in its Tag back and loses
        /// its focus handlers. IsEditing is cleared only when the row's edit box is found.
        /// </summary>
        private void OnCancelEditCell(INodeInfoEx<T> node)
        {
            node.IsEditable = false;

            if (ItemContainerGenerator.ContainerFromItem(node) is ListViewItem container)
            {
                if (EditCommand != null && EditCommand.IsSupported(this, node))
                {
                    var textBox = ListViewDragDropManager.FindChild<TextBox>(container, "EditTextBox");
                    if (textBox != null)
                    {
                        textBox.LostFocus -= FoundEditBoxOnLostFocus;
                        textBox.LostKeyboardFocus -= FoundEditBoxOnLostKeyboardFocus;

                        textBox.Text = Convert.ToString(textBox.Tag);

                        node.IsEditable = false;
                        IsEditing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Disables SelectAll when CanSelectAllNodes returns false; other commands are left alone.
        /// </summary>
        private static void OnCanExecutedRoutedEventHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            RoutedCommand command = e.Command as RoutedCommand;
            TehTreeListControl<T> treeView = sender as TehTreeListControl<T>;

            if (treeView != null && command != null)
            {
                if (command.Name == "SelectAll" && !treeView.CanSelectAllNodes())
                {
                    e.CanExecute = false;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A click on a header sorts by its column.
        /// </summary>
        private void OnColumnClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is GridViewColumnHeader headerClicked)
            {
                SortByGridViewColumn(headerClicked);
            }
        }

        /// <summary>
        /// Deletes the whole selection through DeleteCommand when it is supported and executable;
        /// ignored while renaming, so Delete edits the text.
        /// </summary>
        private void OnDeleteNode(IColumnInfo column, INodeInfoEx<T> node)
        {
            if (!IsEditing)
            {
                var nodes = GetSelectedNodeInfos().Cast<object>().ToArray();

                if (DeleteCommand != null && DeleteCommand.IsSupported(this, nodes))
                {
                    if (DeleteCommand.CanExecute(this, nodes))
                    {
                        DeleteCommand.Execute(this, nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Starts renaming when exactly one row is selected, its container is realized and the
        /// command supports the node. The edit box gets the displayed text, focus, and lost-focus
        /// handlers that commit.
        /// </summary>
        private void OnEditCell(IColumnInfo column, INodeInfoEx<T> node)
        {
            if (SelectedItems.Count == 1 && EditCommand != null && EditCommand.IsSupported(this, node))
            {
                if (ItemContainerGenerator.ContainerFromItem(node) is ListViewItem container)
                {
                    var textDisplay = ListViewDragDropManager.FindChild<TextBlock>(container, "TextBlock");
                    var textBox = ListViewDragDropManager.FindChild<TextBox>(container, "EditTextBox");

                    if (textBox != null && textDisplay != null)
                    {
                        IsEditing = true;
                        node.IsEditable = true;
                        // Tag first receives the displayed text; the OneWayToSource binding then
                        // pushes each Text change that passes validation into Tag, and
                        // OnCancelEditCell copies Tag back into Text.
                        textBox.Tag = textDisplay.Text;
                        textBox.Focus();

                        textBox.LostKeyboardFocus += FoundEditBoxOnLostKeyboardFocus;
                        textBox.LostFocus += FoundEditBoxOnLostFocus;
                        textBox.ContextMenuOpening += FoundEditBoxOnContextMenuOpening;

                        var editBinding = new System.Windows.Data.Binding();
                        editBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                        editBinding.ValidatesOnDataErrors = true;
                        editBinding.NotifyOnValidationError = true;
                        // A NameValidationRule built from the tree model and the node validates
                        // every change; a failure sets HasError, which OnEndEditCell reads.
                        ValidationRule rule = new NameValidationRule<T>(TreeMetaModel.TreeModel, node);
                        editBinding.ValidationRules.Add(rule);
                        editBinding.Path = new PropertyPath("Tag");
                        editBinding.RelativeSource = RelativeSource.Self;
                        editBinding.Mode = System.Windows.Data.BindingMode.OneWayToSource;
                        textBox.SetBinding(TextBox.TextProperty, editBinding);

                        // Setting Text after the binding pushes it into Tag at once; SelectAll
                        // lets typing replace the whole name.
                        textBox.Text = textDisplay.Text;
                        textBox.SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Suppresses the edit box's own context menu.
        /// </summary>
        private static void FoundEditBoxOnContextMenuOpening(object sender,
            ContextMenuEventArgs contextMenuEventArgs)
        {
            contextMenuEventArgs.Handled = true;
        }

        private void FoundEditBoxOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            HandleLostFocus(sender as TextBox);
        }

        private void FoundEditBoxOnLostKeyboardFocus(object sender,
            KeyboardFocusChangedEventArgs keyboardFocusChangedEventArgs)
        {
            HandleLostFocus(sender as TextBox);
        }

        /// <summary>
        /// Fires one double-click time after a second click on the same row. Renaming starts only
        /// if nothing is being edited and the clicked text's row is still selected and supports
        /// editing; the timer is stopped either way, so it fires once per start.
        /// </summary>
        private void OnEditClickWaitTimerTick(object sender, EventArgs e)
        {
            if (!IsEditing && SelectedItem != null)
            {
                if (lastDependencyObject is TextBlock txt)
                {
                    var item = txt.TryFindParent<TehListItem>();
                    if (item != null && item.IsSelected && item.DataContext is INodeInfoEx<T> node)
                    {
                        if (EditCommand != null && EditCommand.IsSupported(this, node))
                        {
                            var mainColumn = AllColumns.FirstOrDefault(c => c.IsMainColumn);
                            OnEditCell(mainColumn, node);
                        }
                    }
                }
            }

            editClickWaitTimer.Stop();
        }

        /// <summary>
        /// Commits renaming. With a valid binding the trimmed text becomes node.EditText; otherwise
        /// the box shows node.EditText again. EditCommand then runs with the node in both cases,
        /// and IsEditing is cleared before anything else.
        /// </summary>
        private void OnEndEditCell(IColumnInfo column, INodeInfoEx<T> node)
        {
            IsEditing = false;

            if (EditCommand != null && EditCommand.IsSupported(this, node))
            {
                if (ItemContainerGenerator.ContainerFromItem(node) is ListViewItem container)
                {
                    if (EditCommand != null && EditCommand.IsSupported(this, node))
                    {
                        var textBox = ListViewDragDropManager.FindChild<TextBox>(container, "EditTextBox");
                        if (textBox != null)
                        {
                            textBox.LostFocus -= FoundEditBoxOnLostFocus;
                            textBox.LostKeyboardFocus -= FoundEditBoxOnLostKeyboardFocus;

                            var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);

                            if (bindingExpression != null)
                            {
                                if (!bindingExpression.HasError)
                                {
                                    node.EditText = textBox.Text.Trim();
                                }
                                else
                                {
                                    textBox.Text = node.EditText;
                                }
                            }

                            node.IsEditable = false;

                            EditCommand.Execute(this, node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs SelectAllNodes for the SelectAll command and marks it handled.
        /// </summary>
        private static void OnExecutedRoutedEventHandler(object sender, ExecutedRoutedEventArgs e)
        {
            RoutedCommand command = e.Command as RoutedCommand;
            TehTreeListControl<T> treeView = sender as TehTreeListControl<T>;

            if (treeView != null && command != null)
            {
                if (command.Name == "SelectAll")
                {
                    treeView.SelectAllNodes();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A row without a container is brought into view through the panel by its cached index;
        /// otherwise the list's ScrollIntoView is used.
        /// </summary>
        private void ScrollItemIntoView(INodeInfoEx<T> item)
        {
            if (ItemContainerGenerator.ContainerFromItem(item) == null)
            {
                var index = (int) item.Index;
                var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
                if (panel != null && index >= 0 && index < Items.Count)
                {
                    panel.BringIntoView(index);
                }
            }
            else
            {
                ScrollIntoView(item);
            }
        }
        
        /// <summary>
        /// Expands or collapses a node with children inside ExecuteActionAndRestoreSelection, so
        /// selection and focus survive the change. Nodes without children are left alone.
        /// </summary>
        private void ChangeState(INodeInfoEx<T> nodeInfo, bool expand, bool all = false)
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            var startIndex = nodeInfo.GetUpdatedIndex();
            var updatedIndex = (int) nodeInfo.Index;

            if (startIndex > -1)
            {
                // When the cached Index is stale, the node object at the updated row is fetched
                // from the tree.
                if (updatedIndex != startIndex)
                {
                    nodeInfo = tree.SelectForwardSingleRow(startIndex);
                }

                if (nodeInfo != null)
                {
                    if (nodeInfo.HasChilds)
                    {
                        Action action = () =>
                        {
                            if (expand)
                            {
                                DataList.Expand(nodeInfo, all);
                            }
                            else
                            {
                                DataList.Collapse(nodeInfo, all);
                            }

                            // Realized rows after the changed node moved by the number of rows
                            // inserted or removed, so their cached Index is refreshed.
                            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
                            if (panel != null)
                            {
                                foreach (var child in TreeListItemFinder.FindVisualChilds<TehListItem>(panel))
                                {
                                    if (child.DataContext is INodeInfoEx<T> node)
                                    {
                                        if (node.Index > startIndex)
                                        {
                                            node.RefreshIndex();
                                        }
                                    }
                                }
                            }

                            // Refreshes the expander bindings in every main column cell.
                            var contentPresenters = GetObjectOfTypeInVisualTree<ContentPresenter>(this);
                            foreach (var contentPresenter in contentPresenters)
                            {
                                if (contentPresenter.Tag is GridViewColumnInfo info)
                                {
                                    if (info.ColumnInfo.IsMainColumn)
                                    {
                                        var dataTemplate = (DataTemplate) FindResource("NameColumnTemplate");
                                        TehListItem.UpdateExpandBindingInTemplate(contentPresenter, dataTemplate);
                                    }
                                }
                            }
                        };

                        ExecuteActionAndRestoreSelection(action,
                            TreeMetaModel.TreeStateModel.GetSelected().Select(c => new ObjectInfo<T>(c)).ToList(),
                            false, nodeInfo);
                    }
                }
            }

            stopWatch.Stop();
        }

        /// <summary>
        /// Runs action, then reapplies selection and focus. Focus goes to focusedNode, located
        /// again by the path captured before the action. Realized rows are selected if they were in
        /// selectedNodes and deselected otherwise; old selections without a container are selected
        /// in the tree if still reachable.
        /// </summary>
        protected void ExecuteActionAndRestoreSelection(Action action, List<ObjectInfo<T>> selectedNodes,
            bool selectFirstIfNoFocusNodeFound, INodeInfoEx<T> focusedNode = null)
        {
            try
            {
                StateUpdateInProgress = true;

                var oldSelectedNodesPath = selectedNodes ?? new List<ObjectInfo<T>>();

                // Pauses the selection mirroring in OnSelectionChanged during the action; restored
                // in finally even if the action throws.
                allowSelectionUpdate = false;
                // The path is taken before the action because row indexes change.
                var focusedNodePath = focusedNode?.GetPath() ?? new List<T>();
                try
                {
                    action.Invoke();
                }
                finally
                {
                    allowSelectionUpdate = true;
                }

                // Without a focus node, selectFirstIfNoFocusNodeFound picks the first old
                // selection or the first row.
                if (focusedNode == null & selectFirstIfNoFocusNodeFound)
                {
                    if (oldSelectedNodesPath.Count > 0)
                    {
                        var firstSelected = oldSelectedNodesPath[0];
                        focusedNode = Tree
                            .FindForward(node => firstSelected.Tag.Equals(node))
                            .FirstOrDefault();
                    }
                    else
                    {
                        focusedNode = Tree.SelectForwardSingleRow(0);
                        if (focusedNode != null && oldSelectedNodesPath.All(c => !c.Equals(focusedNode)))
                        {
                            // The first row joins the selection to be restored.
                            oldSelectedNodesPath.Add((ObjectInfo<T>) (object) focusedNode.ToObjectInfo());
                        }
                    }
                }

                // Focus only moves when a focus node was passed in, since its path was captured
                // from that argument.
                if (focusedNode != null && focusedNodePath.Count > 0)
                {
                    var item = EnsureItemVisibility(focusedNode.GetUpdatedIndex(focusedNodePath), false);
                    if (item != null)
                    {
                        Keyboard.Focus(item);
                        item.Focus();
                    }
                }

                if (oldSelectedNodesPath.Count > 0)
                {
                    var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
                    if (panel != null)
                    {
                        foreach (var child in TreeListItemFinder.FindVisualChilds<TehListItem>(panel))
                        {
                            // Each old entry matched to a realized row is removed from the list,
                            // so the loop below only handles rows without a container.
                            var dataContext = (INodeInfoEx<T>) child.DataContext;
                            var found = oldSelectedNodesPath.FirstOrDefault(c => c.Equals(dataContext));
                            if (found != null)
                            {
                                child.IsSelected = true;
                                oldSelectedNodesPath.Remove(found);
                            }
                            else
                            {
                                child.IsSelected = false;
                            }
                        }
                    }

                    if (oldSelectedNodesPath.Count > 0)
                    {
                        foreach (var info in oldSelectedNodesPath)
                        {
                            var node = tree
                                .FindForward(c => info.Tag.Equals(c))
                                .FirstOrDefault();

                            if (node != null && node.IsReachable)
                            {
                                node.IsSelected = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                StateUpdateInProgress = false;
            }
        }

        protected void ExpandPath(INodeInfoEx<T> node, bool selectFirstNode = true)
        {
            node.ExpandPath(selectFirstNode);
        }

        public void Collapse(INodeInfoEx<T> nodeInfo, bool all = false)
        {
            ChangeState(nodeInfo, false, all);
        }

        /// <summary>
        /// Runs the pending incremental search. On failure the text rolls back to the last
        /// successful text, or loses its last character when there is none, and the last successful
        /// search state is restored so F3 continues from it. A lone * or ? clears the text instead.
        /// Example: "ab" matched and "abx" fails, so the text goes back to "ab".
        /// </summary>
        private void SearchTimerOnTick(object sender, EventArgs eventArgs)
        {
            searchTimer.Stop();

            if (!IsWildcard(IncrementalSearchString))
            {
                if (!DoIncrementalSearch(FindDirection.Next))
                {
                    if (IncrementalSearchString.Length > 0)
                    {
                        try
                        {
                            // Keeps the rollback from starting another search in the setter.
                            disableIncrementalSearchTemporarily = true;
                            if (!string.IsNullOrEmpty(lastIncrementalSearchMatch))
                            {
                                IncrementalSearchString = lastIncrementalSearchMatch;
                            }
                            else
                            {
                                IncrementalSearchString =
                                    IncrementalSearchString.Remove(IncrementalSearchString.Length - 1);
                            }

                            if (lastMatchedSearchInformation != null)
                            {
                                currentSearchInformation = lastMatchedSearchInformation;
                            }
                        }
                        finally
                        {
                            disableIncrementalSearchTemporarily = false;
                        }
                    }
                }
                else
                {
                    // Success: this text becomes the rollback target.
                    lastIncrementalSearchMatch = IncrementalSearchString;
                }
            }
            else
            {
                IncrementalSearchString = string.Empty;
            }
        }

        /// <summary>
        /// Focuses and selects the first realized row container and makes it its own focus scope.
        /// </summary>
        public void SetFocusToFirstVisibleRow()
        {
            var panel = TreeListItemFinder.FindVisualChild<MyVirtualizingStackPanel>(this);
            if (panel != null)
            {
                var items = TreeListItemFinder.FindVisualChilds<TehListItem>(panel);
                if (items.Count > 0)
                {
                    Keyboard.Focus(this);
                    items[0].Focus();
                    Keyboard.Focus(items[0]);
                    items[0].IsSelected = true;
                    FocusManager.SetIsFocusScope(items[0], true);
                }
            }
        }

        /// <summary>
        /// Sorting by header click. The sorted column switches to Ascending from Descending or None
        /// and to Descending from Ascending; another column starts Ascending. Clicking an ascending
        /// column sorts it descending, and a second click sorts it ascending again. The sort arrow
        /// and cached search are cleared first, since row order changes.
        /// </summary>
        private void SortByGridViewColumn(GridViewColumnHeader header)
        {
            if (header != null && header.Tag is IColumnInfo clickedColumn)
            {
                if (clickedColumn.AllowSort)
                {
                    ClearAdorner();
                    ClearSearch();

                    IColumnInfo sortedColumn = null;
                    SortOrder sortOrder = default;
                    tree.GetSorting(ref sortedColumn, ref sortOrder);

                    if (sortedColumn != null && sortedColumn.UniqueId == clickedColumn.UniqueId)
                    {
                        if (sortOrder == SortOrder.Descending || sortOrder == SortOrder.None)
                        {
                            sortOrder = SortOrder.Ascending;
                        }
                        else if (sortOrder == SortOrder.Ascending)
                        {
                            sortOrder = SortOrder.Descending;
                        }
                    }
                    else
                    {
                        sortOrder = SortOrder.Ascending;
                        sortedColumn = clickedColumn;
                    }

                    SetSortedColumn(sortedColumn.UniqueId, sortOrder);
                }
            }
        }

        /// <summary>
        /// While the gripper is dragged, a column narrower than its MinWidth is set back to
        /// MinWidth.
        /// </summary>
        private static void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (e.OriginalSource is Thumb thumb)
            {
                if (thumb.TemplatedParent is GridViewColumnHeader header)
                {
                    var minWidth = ((IColumnInfo) header.Tag).MinWidth;
                    if (header.Column.ActualWidth < minWidth)
                    {
                        header.Column.Width = minWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the named elements in one cell's template instance re-read their bindings. Each
        /// element is looked up in its own try block, so a missing or differently typed element
        /// does not stop the others.
        /// </summary>
        private static void UpdateBindingsInTemplate(ContentPresenter contentPresenter, DataTemplate template,
            bool updateTextBox = false)
        {
            try
            {
                var expandCollapseButton =
                    (QuickToggleButton) template.FindName("expandCollapseButton", contentPresenter);
                if (expandCollapseButton != null)
                {
                    var expression =
                        BindingOperations.GetMultiBindingExpression(expandCollapseButton, ToggleButton.IsCheckedProperty);
                    if (expression != null)
                    {
                        expression.UpdateTarget();
                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
                var imageBox = (Image) template.FindName("ImageBox", contentPresenter);
                if (imageBox != null)
                {
                    var sourceExpression = BindingOperations.GetMultiBindingExpression(imageBox, Image.SourceProperty);
                    if (sourceExpression != null)
                    {
                        sourceExpression.UpdateTarget();

                        var visibilityExpression =
                            BindingOperations.GetMultiBindingExpression(imageBox, UIElement.VisibilityProperty);
                        if (visibilityExpression != null)
                        {
                            visibilityExpression.UpdateTarget();
                        }

                        var toolTipExpression =
                            BindingOperations.GetMultiBindingExpression(imageBox, FrameworkElement.ToolTipProperty);
                        if (toolTipExpression != null)
                        {
                            toolTipExpression.UpdateTarget();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Check box and text box are refreshed only when updateTextBox is set, which callers
            // do for the main column.
            if (updateTextBox)
            {
                try
                {
                    var checkBox = (CheckBox) template.FindName("CheckBox", contentPresenter);
                    if (checkBox != null)
                    {
                        var expression = BindingOperations.GetBindingExpression(checkBox, ToggleButton.IsCheckedProperty);
                        if (expression != null)
                        {
                            expression.UpdateTarget();
                        }
                    }
                }
                catch (Exception)
                {
                }

                try
                {
                    var textBox = (TextBox) template.FindName("TextBox", contentPresenter);
                    if (textBox != null)
                    {
                        var expression = BindingOperations.GetMultiBindingExpression(textBox, TextBox.TextProperty);
                        if (expression != null)
                        {
                            expression.UpdateTarget();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            try
            {
                var textBlock = (TextBlock) template.FindName("TextBlock", contentPresenter);
                if (textBlock != null)
                {
                    var textExpression = BindingOperations.GetMultiBindingExpression(textBlock, TextBlock.TextProperty);
                    if (textExpression != null)
                    {
                        textExpression.UpdateTarget();
                    }

                    var toolTipExpression =
                        BindingOperations.GetMultiBindingExpression(textBlock, FrameworkElement.ToolTipProperty);
                    if (toolTipExpression != null)
                    {
                        toolTipExpression.UpdateTarget();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the sort arrow on the header of the column the tree is sorted by: Descending gives
        /// a descending arrow, any other order an ascending one. Without a sorted column, the
        /// existing arrow is not removed here.
        /// </summary>
        private void UpdateSortAdorner()
        {
            IColumnInfo sortedColumn = null;
            SortOrder sortOrder = default;
            tree.GetSorting(ref sortedColumn, ref sortOrder);

            if (sortedColumn != null && View is GridView gridView)
            {
                ClearAdorner();

                foreach (var gridViewColumn in gridView.Columns)
                {
                    if (gridViewColumn is GridViewColumnInfo columnInfo &&
                        columnInfo.ColumnInfo.UniqueId == sortedColumn.UniqueId)
                    {
                        var header = (GridViewColumnInfoHeader) columnInfo.Header;
                        var direction = sortOrder == SortOrder.Descending
                            ? ListSortDirection.Descending
                            : ListSortDirection.Ascending;
                        sortAdorner = new SortAdorner(header, direction);

                        var adornerLayer = AdornerLayer.GetAdornerLayer(header);
                        if (adornerLayer != null)
                        {
                            adornerLayer.Add(sortAdorner);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// State of one search: a lazy enumerator of matches, a cache of the matches read so far,
        /// and the position within that cache.
        /// </summary>
        internal class IncrementalSearchInformation
        {
            public IncrementalSearchInformation(IEnumerator<INodeInfoEx<T>> foundEnumerator,
                List<INodeInfoEx<T>> foundNodes)
            {
                FoundEnumerator = foundEnumerator;
                FoundNodes = foundNodes;
            }

            /// <summary>
            /// When null, FindText skips navigation unless more than one node is cached.
            /// </summary>
            internal IEnumerator<INodeInfoEx<T>> FoundEnumerator { get; set; }

            internal List<INodeInfoEx<T>> FoundNodes { get; private set; }

            /// <summary>
            /// Position of the current match in FoundNodes; it can point one past the end while
            /// NavigateInSearchResult asks the enumerator for more.
            /// </summary>
            internal int CurrentNodeIndex { get; set; }
        }
    }
}
