/*
 * Builds and manages the toolbar above a mixed property tree view, with expand-mode buttons,
 * property filters, a find-as-you-type text box and hierarchy-mode selectors. The constructor
 * wraps the view's unfiltered forest in a sequence forest and hands it both to an
 * independent-column filter object and to the inner tree control. The Add… methods then place
 * groups of items on the strip; a caller picks which groups to add and in what order. Filter
 * switches, the timer-driven text box and the flag fields all feed the one shared filter object
 * through functors that read the current state each time the filtered forest is rebuilt. The
 * Switch… methods only mirror a mode chosen elsewhere onto button check states, so they require
 * the matching Add… method to have run first.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Collections;

using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.FundamentalTypes;

using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.GUIDataStructures.Misc;

using torneTec.Common.TreeView;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.BasicDotNetControls.ToolStripSplitButtonCustomizer;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// A ToolStrip subclass that owns every toolbar item it creates. It keeps only the flags and
    /// item references its event handlers and filter functors read back later.
    /// </summary>
    internal class PropertyMixedTreeViewToolstripManager<T> : ToolStrip
    {
        #region DataMembers

        /// <summary>
        /// The owning view: expand and hierarchy clicks are forwarded to it, and its inner tree
        /// control receives the forest built in the constructor.
        /// </summary>
        private readonly PropertyMixedTreeView<T> propMixedTreeView;
        /// <summary>
        /// Shared filter engine. The fayt and the property-filter setup methods both install
        /// functors on it, and every switch ends by calling its UpdateFilteredForest.
        /// </summary>
        private readonly IndependentColumnSeqFilters<IGenericObject> indColFilterFilters;

        #region ExpandModeButtons

        private ToolStripButton bttnExpandModeQuickExpand;
        private ToolStripButton bttnExpandModeExpandAll;
        private ToolStripButton bttnExpandModeCollapseAll;

        #endregion

        #region FilterButtons

        // Classic filter button with dropdown button
        private bool filterOnlySettableActivated;
        private bool filterOnlySignificantActivated;
        private bool filterOnlyOwnActivated;
        private ToolStripSplitButton sbttnFilter;
        private ToolStripMenuItem sbttnFilterOnlySettableProperties;
        private ToolStripMenuItem sbttnFilterOnlySignificantProperties;
        private ToolStripMenuItem sbttnFilterOnlyOwnProperties;

        // Filter buttons without dropdown and additional filter functionality
        private ToolStripButton bttnFilterOnlySettableProperties;
        private ToolStripButton bttnFilterOnlySignificantProperties;

        // Filter as you type
        private ToolStripTextBox tbttnFayt;
        /// <summary>
        /// Debounce delay for typed text. Each keystroke restarts the timer with this interval, so
        /// filtering runs once typing has paused for 750 ms.
        /// </summary>
        private readonly int tbttnFaytTimerDefaultIntervalMS = 750;
        /// <summary>
        /// Works as a one-shot: its Tick handler applies the filter and then disables itself.
        /// </summary>
        private Timer tbttnFaytTimer;

        #endregion

        #region HierarchyModeButtons

        // Hierarchy mode button with dropdown
        private ToolStripDropDownButton ddbttnTreeMode;
        private ToolStripMenuItem ddbttnTreeModeIntersectMenuItem;
        private ToolStripMenuItem ddbttnTreeModeUniteMenuItem;
        private ToolStripMenuItem ddbttnTreeModeCondensateMenuItem;

        // Hierarchy mode buttons without dropdown
        private ToolStripButton bttnTreeModeIntersect;
        private ToolStripButton bttnTreeModeUnite;
        private ToolStripButton bttnTreeModeCondensate;

        #endregion

        #region MiscellaneousData

        private readonly ProfessionalColorTable profClrTbl;
        /// <summary>
        /// True while the text box holds user input. False means it shows the grey watermark, and
        /// the filter setter then clears filtering instead of searching for that text.
        /// </summary>
        private bool faytFilterActive;
        /// <summary>
        /// Set only while AddFilterButton performs its default click, so that click does not pop
        /// the dropdown open.
        /// </summary>
        private bool initializingControl;

        #endregion

        #endregion // DataMembers

        #region Constructors

        /// <summary>
        /// Sets up the bare strip and the filter wiring. OriginalSeqForest is assigned before the
        /// inner control receives the same forest instance, so the filter and the view start from
        /// one shared source.
        /// </summary>
        internal PropertyMixedTreeViewToolstripManager(PropertyMixedTreeView<T> propertyMixedTreeView)
        {
            // 
            // tsToolStrip
            // 
            AccessibleName = "ToolStrip";
            GripStyle = ToolStripGripStyle.Hidden;
            LayoutStyle =
                ToolStripLayoutStyle.HorizontalStackWithOverflow;
            Location = new System.Drawing.Point(0, 0);
            Name = "toolStrip";
            Size = new System.Drawing.Size(350, 25);
            profClrTbl = new ProfessionalColorTable();

            propMixedTreeView = propertyMixedTreeView;

            //Filters
            indColFilterFilters = new IndependentColumnSeqFilters<IGenericObject>
            {
                AssociatedTreeView = propMixedTreeView.GetInternalControl().TreeView
            };

            // Built once from the view's unfiltered forest; all later filtering starts from this
            // instance.
            ISeqForest<IGenericObject> originalSeqForest =
                SeqForestCreator.CreateForIForest<IGenericObject>(propMixedTreeView.UnfilteredForest);

            indColFilterFilters.OriginalSeqForest = originalSeqForest;
            propMixedTreeView.GetInternalControl().SetSeqForest(originalSeqForest);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reports whether the text box holds real filter text rather than the watermark.
        /// </summary>
        internal bool IsFindAsYouTypeFilterActive => faytFilterActive;

        #endregion

        #region FindAsYouTypeFilter

        /// <summary>
        /// Adds the debounced text filter for the given column. It must run before
        /// SetFilterAsYouTypeText or RestartFaytTimer is used, because those depend on the text box
        /// and timer created here.
        /// </summary>
        internal void AddFilterAsYouTypeFilter(IColumn<IGenericObject> column,
            ToolStripItemAlignment
                alignment = ToolStripItemAlignment.Left)
        {
            //Filters
            SetIndependentColFilterFayt();

            // Each tick applies the filter from the box's current text, so only the state after
            // the last keystroke counts.
            tbttnFaytTimer = new Timer { Interval = tbttnFaytTimerDefaultIntervalMS };
            tbttnFaytTimer.Tick += (o, eA) =>
                {
                    indColFilterFilters.ColumnFilterSetterFunctor(column, new Point());
                    tbttnFaytTimer.Enabled = false;
                };
            // Starts idle; only RestartFaytTimer starts it.
            tbttnFaytTimer.Stop();

            // The spring box grows with the free toolbar width, capped at MaxWidth (175 px). See
            // GetPreferredSize below.
            tbttnFayt = new ToolStripSpringTextBox
            {
                Name = "FindAsYouTypeFilter",
                AccessibleName = "FilterByName",
                AcceptsReturn = true,
                MaxWidth = 175,
                Alignment = alignment,
            };

            tbttnFayt.TextChanged += (c, e) =>
                {
                };

            Items.Add(tbttnFayt);

            // The watermark is set before the TextChanged handler further down is attached.
            // Assigning it here therefore does not start the filter timer.
            string watermarkText = Localization.Localize("Find...", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip", null, "Text").ToString();
            tbttnFayt.Text = watermarkText;
            tbttnFayt.ForeColor = SystemColors.GrayText;

            Button faytClearBtn = new Button
            {
                Size = new Size(20, 16),
                Dock = DockStyle.Right,
                Cursor = Cursors.Default,
                FlatStyle = FlatStyle.Flat,
                ForeColor = Color.White,
            };
            faytClearBtn.FlatAppearance.BorderSize = 0;
            faytClearBtn.Click += (sender, args) =>
                {
                    tbttnFayt.Clear();
                    // Clear() has already restarted the timer at 750 ms through TextChanged. The
                    // restart here cuts that to 1 ms so clearing takes effect at once.
                    RestartFaytTimer(1);
                };

            //White space on the right for faytClearBtn
            PropertyMixedTreeViewToolstripManager.SendMessage(tbttnFayt.Control.Handle, 0xd3, (IntPtr)2, (IntPtr)(faytClearBtn.Width << 16));

            //Icon for button
            faytClearBtn.Image = PropertyMixedTreeView_Resources.FindAsYouTypeFilter_Clear_Icon_16;

            //Filter active when focus
            tbttnFayt.GotFocus += (source, e) =>
                {
                    // First focus after the watermark switches to input mode. Emptying the text
                    // raises TextChanged, so the timer restarts and the filter, seeing empty text,
                    // clears itself.
                    if (!faytFilterActive)
                    {
                        faytFilterActive = true;
                        tbttnFayt.Text = string.Empty;
                        tbttnFayt.ForeColor = SystemColors.WindowText;
                    }
                };
            tbttnFayt.LostFocus += (source, e) =>
                {
                    // Leaving the box empty brings the watermark back. faytFilterActive is cleared
                    // first, so the TextChanged it raises leads to a filter clear rather than a
                    // search for the watermark text.
                    if (faytFilterActive && string.IsNullOrEmpty(tbttnFayt.Text))
                    {
                        faytFilterActive = false;
                        tbttnFayt.Text = watermarkText;
                        tbttnFayt.ForeColor = SystemColors.GrayText;
                    }
                };
            // SelectAll is deferred through BeginInvoke, so it runs after the pending focus and
            // mouse messages have been handled. A mouse click would otherwise set the caret and
            // drop the selection.
            tbttnFayt.Enter += (source, e) => propMixedTreeView.BeginInvoke(new Action(() =>
                {
                    tbttnFayt.SelectAll();
                }));

            tbttnFayt.KeyPress += (source, e) =>
                {
                    // Character 13 is the Enter key. Clearing the active control takes focus off
                    // the box, which fires LostFocus above.
                    if (e.KeyChar == 13)
                    {
                        propMixedTreeView.ActiveControl = null;
                    }
                };
            //X button to clear FindAsYouType filter
            //Remove X button if filter is not active
            //Restart filter timer
            tbttnFayt.TextChanged += (source, e) =>
                {
                    // The clear button is shown only for real, non-empty input. Every text change,
                    // watermark swaps included, re-arms the debounce timer.
                    if (faytFilterActive && !string.IsNullOrEmpty(tbttnFayt.Text))
                    {
                        tbttnFayt.Control.Controls.Add(faytClearBtn);
                    }
                    else
                    {
                        tbttnFayt.Control.Controls.Remove(faytClearBtn);
                    }

                    RestartFaytTimer(tbttnFaytTimerDefaultIntervalMS);
                };

            //AutoComplete
            tbttnFayt.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            // With source None, the SuggestAppend mode has no list to draw from.
            tbttnFayt.AutoCompleteSource = AutoCompleteSource.None;
        }

        // Sets the timer interval by stopping the currently running timer and starting a new one with the specified interval.
        private void RestartFaytTimer(int interval)
        {
            // Stopping before changing the interval restarts the countdown. For example, keys
            // typed 300 ms apart keep pushing the tick back, and it fires 750 ms after the last
            // one.
            tbttnFaytTimer.Stop();
            tbttnFaytTimer.Interval = interval;
            tbttnFaytTimer.Start();
        }


        /// <summary>
        /// Sets the filter text from code. Requires AddFilterAsYouTypeFilter to have run. A null
        /// filter is treated as empty text.
        /// </summary>
        internal void SetFilterAsYouTypeText(string filter)
        {
            
            // Focusing first lets GotFocus switch the box out of watermark mode. Only then is the
            // assigned text treated as a real filter by the setter functor.
            tbttnFayt.Focus();

            tbttnFayt.Text = filter ?? string.Empty;


            // Overrides the 750 ms delay that TextChanged just set, so the filter applies almost
            // at once.
            RestartFaytTimer(1);

            // Moves focus back to the strip. If the text is empty, LostFocus then restores the
            // watermark.
            Focus();
        }

        #endregion

        #region ExpandButtons

        /// <summary>
        /// Adds three buttons that only ask the view to change its expand mode. Their check marks
        /// are set later through SwitchExpandButtons.
        /// </summary>
        internal void AddExpandButtons(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            bttnExpandModeQuickExpand = new ToolStripButton
            {
                AccessibleName = "ExpandQuick",
                ToolTipText = Localization.LocalizeDefault("Expand quick Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.ExpandButtons_ExpandQuick_Icon_16,
                Alignment = alignment
            };
            Items.Add(bttnExpandModeQuickExpand);
            bttnExpandModeQuickExpand.Click += (sender, args) =>
            {
                propMixedTreeView.SwitchExpandMode(PropertyMixedTreeView.ExpandMode.ExpandQuick);
            };

            bttnExpandModeExpandAll = new ToolStripButton
            {
                AccessibleName = "ExpandAll",
                ToolTipText = Localization.LocalizeDefault("Expand all Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.ExpandButtons_ExpandAll_Icon_16,
                Alignment = alignment
            };
            Items.Add(bttnExpandModeExpandAll);
            bttnExpandModeExpandAll.Click += (sender, args) =>
            {
                propMixedTreeView.SwitchExpandMode(PropertyMixedTreeView.ExpandMode.ExpandAll);
            };

            bttnExpandModeCollapseAll = new ToolStripButton
            {
                AccessibleName = "CollapseAll",
                ToolTipText = Localization.LocalizeDefault("Collapse all Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.ExpandButtons_CollapseAll_Icon_16,
                Alignment = alignment
            };
            Items.Add(bttnExpandModeCollapseAll);
            bttnExpandModeCollapseAll.Click += (sender, args) =>
            {
                propMixedTreeView.SwitchExpandMode(PropertyMixedTreeView.ExpandMode.CollapseAll);
            };
        }

        /// <summary>
        /// Checks exactly the button that matches mode and unchecks the other two. Requires
        /// AddExpandButtons to have run.
        /// </summary>
        internal void SwitchExpandButtons(PropertyMixedTreeView.ExpandMode mode)
        {
            bttnExpandModeQuickExpand.CheckState = mode == PropertyMixedTreeView.ExpandMode.ExpandQuick
                ? CheckState.Checked
                : CheckState.Unchecked;

            bttnExpandModeExpandAll.CheckState = mode == PropertyMixedTreeView.ExpandMode.ExpandAll
                ? CheckState.Checked
                : CheckState.Unchecked;

            bttnExpandModeCollapseAll.CheckState = mode == PropertyMixedTreeView.ExpandMode.CollapseAll
                ? CheckState.Checked
                : CheckState.Unchecked;
        }

        #endregion // ExpandButtons

        #region FilterButtons

        #region FilterButton

        /// <summary>
        /// Adds the split-button form of the property filters: one button plus three checkable menu
        /// entries that share the flag fields. It starts with the significant-only filter on.
        /// </summary>
        internal void AddFilterButton(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            //Filters
            SetIndependentColFilterFilters();

            //Button
            sbttnFilter = new ToolStripSplitButton
            {
                AccessibleName = "SelectFilters",
                Alignment = alignment
            };
            Items.Add(sbttnFilter);

            //MenuButtons
            sbttnFilterOnlySettableProperties = new ToolStripMenuItem
            {
                Name = "sb_filter_onlySettableProperties",
                Text = Localization.LocalizeDefault("Settable properties only", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                CheckOnClick = true
            };

            // Attached before the shared handler in the loop below. On a click, the flag is
            // updated and the forest rebuilt before the dropdown reopens.
            sbttnFilterOnlySettableProperties.Click += (sender, args) =>
            {
                filterOnlySettableActivated = sbttnFilterOnlySettableProperties.Checked;
                indColFilterFilters.UpdateFilteredForest();
            };

            sbttnFilterOnlySignificantProperties = new ToolStripMenuItem
            {
                Name = "sb_filter_onlySignificantProperties",
                Text = Localization.LocalizeDefault("Significant properties only", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                CheckOnClick = true
            };

            sbttnFilterOnlySignificantProperties.Click += (sender, args) =>
            {
                filterOnlySignificantActivated = sbttnFilterOnlySignificantProperties.Checked;
                indColFilterFilters.UpdateFilteredForest();
            };

            sbttnFilterOnlyOwnProperties = new ToolStripMenuItem
            {
                Name = "sb_filter_onlyOwnProperties",
                Text = "Local properties only (experimental)",
                CheckOnClick = true
            };

            sbttnFilterOnlyOwnProperties.Click += (sender, args) =>
            {
                filterOnlyOwnActivated = sbttnFilterOnlyOwnProperties.Checked;
                indColFilterFilters.UpdateFilteredForest();
            };

            //Insert
            sbttnFilter.DropDownItems.AddRange(new ToolStripItem[]{
                sbttnFilterOnlySettableProperties,
                sbttnFilterOnlySignificantProperties,
                sbttnFilterOnlyOwnProperties,
            });

            sbttnFilter.ToolTipText = Localization.LocalizeDefault("Select filters", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip");
            sbttnFilter.Image = PropertyMixedTreeView_Resources.FilterButton_Icon_16;
            sbttnFilter.Enabled = true;

            // Memory for the main-button toggle. First is the drawn pressed state and Second the
            // last remembered selection, null until the first main-button click.
            // OnFilterButtonClick and the renderer both read it.
            sbttnFilter.Tag = new Pair<bool, IEnumerable<int>>(false, null);
            sbttnFilter.ButtonClick += OnFilterButtonClick;

            // Shows the dropdown after deselect or select last filter option
            foreach (object ddbtnItem in sbttnFilter.DropDownItems)
            {
                ((ToolStripMenuItem)ddbtnItem).Click += (sender, args) =>
                    {
                        // After a user toggles an entry the dropdown is reopened, so several
                        // filters can be set in a row.
                        if (!initializingControl)
                        {
                            sbttnFilter.ShowDropDown();
                        }
                        // b becomes true if any menu entry is checked. It drives the split
                        // button's checked look.
                        bool b = false;
                        for (int i = 0; i < sbttnFilter.DropDownItems.Count; i++)
                        {
                            if (((ToolStripMenuItem)sbttnFilter.DropDownItems[i]).Checked)
                            {
                                b = true;
                                break;
                            }
                        }
                        sbttnFilter.Checked(b);
                    };
            }
            // CheckOnClick turns the significant entry from unchecked to checked, so this default
            // also sets filterOnlySignificantActivated and filters the forest once.
            initializingControl = true;
            sbttnFilterOnlySignificantProperties.PerformClick();
            initializingControl = false;
        }

        #endregion // FilterButton

        #region FilterButtons

        /// <summary>
        /// Adds the plain toggle-button form of the filters. It installs the same filter functors
        /// as AddFilterButton and shares its flags, so the two are alternative layouts.
        /// </summary>
        internal void AddFilterButtons(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            //Filters
            SetIndependentColFilterFilters();

            //ButtonOnlySettable
            bttnFilterOnlySettableProperties = new ToolStripButton
            {
                Name = "sb_filter_onlySettableProperties",
                AccessibleName = "SettablePropertiesOnly",
                ToolTipText = Localization.LocalizeDefault("Settable properties only Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.FilterButtons_SettablePropertiesOnly_Icon_16,
                CheckOnClick = true,
                Alignment = alignment
            };
            SetVisualizationForToolStripButton(bttnFilterOnlySettableProperties);
            // By the time this handler runs, CheckOnClick has already flipped Checked. The switch
            // method re-applies that state and rebuilds the forest.
            bttnFilterOnlySettableProperties.Click += (sender, args) =>
            {
                bool checkState = bttnFilterOnlySettableProperties.Checked;
                SwitchFilterOnlySettableProperties(checkState);
            };
            Items.Add(bttnFilterOnlySettableProperties);

            //ButtonSignificant
            bttnFilterOnlySignificantProperties = new ToolStripButton
            {
                Name = "sb_filter_onlySignificantProperties",
                ToolTipText = Localization.LocalizeDefault("Significant properties only Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.FilterButton_Icon_16,
                CheckOnClick = true,
                Alignment = alignment
            };
            SetVisualizationForToolStripButton(bttnFilterOnlySignificantProperties);
            bttnFilterOnlySignificantProperties.Click += (sender, args) =>
            {
                bool checkState = bttnFilterOnlySignificantProperties.Checked;
                SwitchFilterOnlySignificantProperties(checkState);
            };
            Items.Add(bttnFilterOnlySignificantProperties);

            //Default
            bttnFilterOnlySignificantProperties.PerformClick();

            // Hidden right after being switched on, so the significant filter stays active with no
            // visible toggle until ShowFilterOnlySignificantPropertiesSwitch(true).
            bttnFilterOnlySignificantProperties.Visible = false;
        }

        /// <summary>
        /// Paints checked toggle buttons with the professional checked-highlight color, so the
        /// state stays visible when the mouse is not over them.
        /// </summary>
        private void SetVisualizationForToolStripButton(ToolStripButton button)
        {
            button.BackgroundImage = PropertyMixedTreeView_Resources.BlankIcon;
            button.BackgroundImageLayout = ImageLayout.None;

            // On hover the custom color is dropped, so the normal hover rendering shows.
            button.MouseEnter += (sender, args) => button.ResetBackColor();

            // Shared by MouseLeave and VisibleChanged. It re-applies the highlight for a checked
            // button or resets it otherwise.
            EventHandler handler = new EventHandler((sender, args) =>
            {
                if (button.Checked)
                {
                    button.BackColor = profClrTbl.ButtonCheckedHighlight;
                }
                else button.ResetBackColor();
            });

            button.MouseLeave += handler;
            button.VisibleChanged += handler;
        }

        /// <summary>
        /// Sets the settable-only filter from code: it syncs the button, the flag read by the
        /// filter list functor, and the filtered forest. Requires AddFilterButtons.
        /// </summary>
        internal void SwitchFilterOnlySettableProperties(bool activated)
        {
            bttnFilterOnlySettableProperties.CheckState = activated
                ? CheckState.Checked
                : CheckState.Unchecked;
            filterOnlySettableActivated = activated;
            indColFilterFilters.UpdateFilteredForest();
        }

        /// <summary>
        /// Same as above for the significant-only filter. The button's visibility is left
        /// unchanged.
        /// </summary>
        internal void SwitchFilterOnlySignificantProperties(bool activated)
        {
            bttnFilterOnlySignificantProperties.CheckState = activated ? CheckState.Checked : CheckState.Unchecked;
            filterOnlySignificantActivated = activated;
            indColFilterFilters.UpdateFilteredForest();
        }

        /// <summary>
        /// Only shows or hides the toggle; the filter's state is left as it is.
        /// </summary>
        internal void ShowFilterOnlySignificantPropertiesSwitch(bool show)
        {
            bttnFilterOnlySignificantProperties.Visible = show;
        }

        #endregion // FilterButtons

        #endregion // FilterButtons

        #region HierarchyModeButtons

        #region HierarchyModeButtons

        /// <summary>
        /// Adds three separate hierarchy-mode buttons that forward clicks to the view. Their check
        /// marks come later through SwitchHierarchyButtons.
        /// </summary>
        internal void AddHierarchyModeButtons(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            // Condense is offered only when the view carries a "UITypeProperty" additional value
            // of type IProperty<T, object>. Otherwise its button is added but hidden.
            bool condensateOptionAvailable = AdditionalControlData.GetAdditionalData(propMixedTreeView, "UITypeProperty") is IProperty<T, object>;
            bttnTreeModeIntersect = new ToolStripButton
            {
                AccessibleName = "Intersect",
                ToolTipText = Localization.LocalizeDefault("Intersect Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.HierarchyModeButton_Mode_Intersection_Icon_16,
                Alignment = alignment
            };
            Items.Add(bttnTreeModeIntersect);
            bttnTreeModeIntersect.Click += (sender, args) =>
            {
                propMixedTreeView.SwitchHierarchyMode(PropertyMixedTreeView.HierarchyMode.Intersect);
            };

            bttnTreeModeUnite = new ToolStripButton
            {
                AccessibleName = "Unite",
                ToolTipText = Localization.LocalizeDefault("Unite Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.HierarchyModeButton_Mode_Union_Icon_16,
                Alignment = alignment
            };
            Items.Add(bttnTreeModeUnite);
            bttnTreeModeUnite.Click += (sender, args) =>
            {
                propMixedTreeView.SwitchHierarchyMode(PropertyMixedTreeView.HierarchyMode.Unite);
            };

            bttnTreeModeCondensate = new ToolStripButton
            {
                AccessibleName = "Condense",
                ToolTipText = Localization.LocalizeDefault("Condense Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.HierarchyModeButton_Mode_Condense_Icon_16,
                Visible = condensateOptionAvailable,
                Alignment = alignment
            };
            Items.Add(bttnTreeModeCondensate);
            bttnTreeModeCondensate.Click += (sender, args) =>
            {
                propMixedTreeView.SwitchHierarchyMode(PropertyMixedTreeView.HierarchyMode.Condense);
            };
        }

        #endregion // HierarchyModeButtons

        #region HierarchyModeButton

        /// <summary>
        /// Adds the single dropdown form of the mode selector. Selections are reported through
        /// setHierarchyMode, which is also called once before this method returns, with the default
        /// Unite mode.
        /// </summary>
        internal void AddHierarchyModeButton(VoidFunctor<PropertyMixedTreeView.HierarchyMode> setHierarchyMode,
            ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            bool condensateOptionAvailable = AdditionalControlData.GetAdditionalData(propMixedTreeView, "UITypeProperty") is IProperty<T, object>;

            ddbttnTreeMode = new ToolStripDropDownButton
            {
                AccessibleName = "SelectHierarchyMode",
                Alignment = alignment
            };
            Items.Add(ddbttnTreeMode);

            ddbttnTreeModeIntersectMenuItem = new ToolStripMenuItem
            {
                AccessibleName = "Intersect",
                Tag = PropertyMixedTreeView.HierarchyMode.Intersect,
                Name = "ddb_treeMode_intersectMenuItem",
                Text = Localization.LocalizeDefault("Intersect", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                ToolTipText = Localization.LocalizeDefault("Intersect Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip")
            };

            ddbttnTreeModeUniteMenuItem = new ToolStripMenuItem
            {
                AccessibleName = "Unite",
                Tag = PropertyMixedTreeView.HierarchyMode.Unite,
                Name = "ddb_treeMode_uniteMenuItem",
                Text = Localization.LocalizeDefault("Unite", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                ToolTipText = Localization.LocalizeDefault("Unite Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip")
            };

            ddbttnTreeModeCondensateMenuItem = new ToolStripMenuItem
            {
                AccessibleName = "Condense",
                Tag = PropertyMixedTreeView.HierarchyMode.Condense,
                Name = "ddb_treeMode_condensateMenuItem",
                Text = Localization.LocalizeDefault("Condense", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                ToolTipText = Localization.LocalizeDefault("Condense Tooltip", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Visible = condensateOptionAvailable
            };

            //size for mode-items
            ddbttnTreeMode.Width = TextRenderer.MeasureText(string.Format("Mode: {0}",
                                                                          ddbttnTreeModeIntersectMenuItem.Text),
                                                            ddbttnTreeModeIntersectMenuItem.Font).Width + 20;
            // The width is fixed from the measured "Mode: Intersect" text plus 20 px; for example,
            // text measuring 90 px gives 110 px. AutoSize is off so the button does not resize
            // when the mode text changes.
            ddbttnTreeMode.AutoSize = false;
            ddbttnTreeMode.TextAlign = ContentAlignment.MiddleRight;

            //Insert
            ToolStripMenuItem ddbttnTreeModeDefaultMenuItem = ddbttnTreeModeUniteMenuItem;
            ddbttnTreeMode.DropDownItems.AddRange(new ToolStripItem[]
                {
                    ddbttnTreeModeIntersectMenuItem,
                    ddbttnTreeModeUniteMenuItem,
                    ddbttnTreeModeCondensateMenuItem
                });
            ddbttnTreeMode.ToolTipText = Localization.LocalizeDefault("Select tree mode", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip");

            // Double-clicking the button cycles to the next mode, whereas single clicks open the
            // dropdown.
            ddbttnTreeMode.DoubleClickEnabled = true;

            // toggle between option, if double-clicked on button
            ddbttnTreeMode.DoubleClick += (sender, args) =>
            {
                // The caption has the form "Mode: <item text>". The current item is found by
                // checking whether the caption contains that item's text.
                string text = ddbttnTreeMode.Text;

                bool foundSelected = false;
                foreach (ToolStripItem ddbtnItem in ddbttnTreeMode.DropDownItems)
                {
                    if (foundSelected)
                    {
                        //select next mode (as long it is not the current mode)
                        ddbtnItem.PerformClick();
                        foundSelected = false;
                        break;
                    }

                    // Set for the matching item. The next pass of the loop then clicks the
                    // following item, whose selection is applied by the DropDownItemClicked
                    // handler below.
                    foundSelected = text.Contains(ddbtnItem.Text);
                }

                // Still true here only if the last item was the current one, so the cycle wraps to
                // the first enabled item.
                if (foundSelected)
                {
                    //select first mode (as long it is not the current mode)
                    foreach (ToolStripItem ddbtnItem in ddbttnTreeMode.DropDownItems)
                    {
                        if (ddbtnItem.Enabled)
                        {
                            ddbtnItem.PerformClick();
                            break;
                        }
                    }
                }
            };

            // Applies a selection: only the chosen item is made bold, the caption is rewritten,
            // and the item's Tag (a HierarchyMode) is passed to the callback.
            ddbttnTreeMode.DropDownItemClicked += (sender, e) =>
            {
                if (e.ClickedItem != null)
                {
                    //clear emphasis of all buttons
                    foreach (ToolStripItem ddbtnItem in ddbttnTreeMode.DropDownItems)
                    {
                        ddbtnItem.ResetFont();
                    }
                    e.ClickedItem.Font = new Font(e.ClickedItem.Font,
                                                  FontStyle
                                                      .Bold);
                    ddbttnTreeMode.Text = string.Format("Mode: {0}", e.ClickedItem.Text);
                    setHierarchyMode((PropertyMixedTreeView.HierarchyMode)e.ClickedItem.Tag);
                }
            };
            // The default is applied the same way a click would be, so the caption, bold item and
            // caller state start out consistent.
            ddbttnTreeModeDefaultMenuItem.Font = new Font(ddbttnTreeModeDefaultMenuItem.Font,
                                                          FontStyle
                                                              .Bold);
            ddbttnTreeMode.Text = string.Format("Mode: {0}", ddbttnTreeModeDefaultMenuItem.Text);
            setHierarchyMode((PropertyMixedTreeView.HierarchyMode)ddbttnTreeModeDefaultMenuItem.Tag);
        }

        #endregion

        #region HierarchyModeButtons

        /// <summary>
        /// Checks only the button that matches mode. Requires AddHierarchyModeButtons, since it
        /// uses those button fields.
        /// </summary>
        internal void SwitchHierarchyButtons(PropertyMixedTreeView.HierarchyMode mode)
        {
            bttnTreeModeUnite.CheckState = mode == PropertyMixedTreeView.HierarchyMode.Unite
                ? CheckState.Checked
                : CheckState.Unchecked;
            bttnTreeModeIntersect.CheckState = mode == PropertyMixedTreeView.HierarchyMode.Intersect
                ? CheckState.Checked
                : CheckState.Unchecked;
            bttnTreeModeCondensate.CheckState = mode == PropertyMixedTreeView.HierarchyMode.Condense
                ? CheckState.Checked
                : CheckState.Unchecked;
        }

        #endregion HierarchyModeButtons

        #endregion

        #region Additional functions

        /// <summary>
        /// The 3 px side margins space the separator away from neighbouring groups.
        /// </summary>
        internal void AddSeparator(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            Items.Add(new ToolStripSeparator
            {
                Alignment = alignment,
                Margin = new Padding(3, 0, 3, 0)
            });
        }

        /// <summary>
        /// Updates the separate mode buttons so exactly one is checked, then passes the mode to
        /// setHierarchyMode. A mode outside the three cases leaves all three unchecked.
        /// </summary>
        private void OnSwitchHierarchyMode(VoidFunctor<PropertyMixedTreeView.HierarchyMode> setHierarchyMode, PropertyMixedTreeView.HierarchyMode mode)
        {
            // toggle buttons
            bttnTreeModeUnite.CheckState = CheckState.Unchecked;
            bttnTreeModeIntersect.CheckState = CheckState.Unchecked;
            bttnTreeModeCondensate.CheckState = CheckState.Unchecked;

            switch (mode)
            {
                case PropertyMixedTreeView.HierarchyMode.Unite:
                    bttnTreeModeUnite.CheckState = CheckState.Checked;
                    break;
                case PropertyMixedTreeView.HierarchyMode.Intersect:
                    bttnTreeModeIntersect.CheckState = CheckState.Checked;
                    break;
                case PropertyMixedTreeView.HierarchyMode.Condense:
                    bttnTreeModeCondensate.CheckState = CheckState.Checked;
                    break;
            }

            setHierarchyMode(mode);
        }

        /// <summary>
        /// Main-button click of the filter split button. It toggles between "no filters" and a
        /// remembered set of filters, using the Tag pair as memory.
        /// </summary>
        private void OnFilterButtonClick(object sender, EventArgs e)
        {
            ToolStripSplitButton button = (ToolStripSplitButton)sender;
            // Indices of the entries checked right now, taken before any clicks below change them.
            List<int> current = new List<int>();
            for (int i = 0; i < button.DropDownItems.Count; i++)
            {
                if (((ToolStripMenuItem)button.DropDownItems[i]).Checked)
                {
                    current.Add(i);
                }
            }
            UpdateToolStripButton();

            void UpdateToolStripButton()
            {
                Pair<bool, IEnumerable<int>> tag = (Pair<bool, IEnumerable<int>>)button.Tag;
                // First click ever: if anything is checked, everything is unchecked; if nothing
                // is, everything is checked. The prior selection is remembered. For example, with
                // only entry 1 checked, entry 1 is clicked off, First becomes false and Second
                // becomes [1].
                if (tag.Second == null)
                {
                    bool newChecked = current.Count > 0;
                    foreach (ToolStripMenuItem item in button.DropDownItems)
                    {
                        // Clicking the item, not just setting Checked, runs its handlers, so the
                        // flags and the filtered forest follow.
                        if (item.Checked != !newChecked)
                        {
                            item.PerformClick();
                        }
                    }
                    tag.First = !newChecked;
                    tag.Second = current;
                    return;
                }
                // Nothing checked, so the remembered set is restored. The enumerator walks the
                // sorted remembered indices alongside i. With Second = [1]: at i=0, j moves to 1
                // and item 0 stays unchecked; at i=1 item 1 is clicked on; at i=2 the enumerator
                // is exhausted and j stays 1.
                if (current.Count == 0)
                {
                    IEnumerator<int> jEnum = tag.Second.GetEnumerator();
                    int j = -1;
                    for (int i = 0; i < button.DropDownItems.Count; i++)
                    {
                        if (j < i && jEnum.MoveNext())
                        {
                            j = jEnum.Current;
                        }
                        ToolStripMenuItem item = (ToolStripMenuItem)button.DropDownItems[i];
                        if (item.Checked != (i == j))
                        {
                            item.PerformClick();
                        }
                    }
                    // Pressed only if something was remembered. j stays -1 when Second is empty.
                    tag.First = j != -1;
                    return;
                }

                {
                    // Some filters are on, so they are all switched off and the current set is
                    // remembered for the next restore.
                    foreach (ToolStripMenuItem item in button.DropDownItems)
                    {
                        if (item.Checked)
                        {
                            item.PerformClick();
                        }
                    }
                    tag.First = false;
                    tag.Second = current;
                    return;
                }
            }
        }

        //Filters

        private void SetIndependentColFilterFayt()
        {
            // Puts the filter object into additional-data mode and installs the two text-filter
            // functors it calls.
            indColFilterFilters.CurrentFilterMode = IndependentColumnFilterBase.FilterMode.AdditionalData;

            indColFilterFilters.AssociatedTreeView.ColumnFilterImageProperty = indColFilterFilters.GetColumnFilterImageProperty();

            // Called by the timer tick. The Point argument is ignored. Inactive or empty text
            // clears all column filters; otherwise a (text, false) tuple is stored as the column's
            // filter value and the forest is rebuilt.
            indColFilterFilters.ColumnFilterSetterFunctor = (column, p) =>
                {
                    if (!faytFilterActive ||
                        string.IsNullOrEmpty(tbttnFayt.Text))
                    {
                        indColFilterFilters.Clear();
                        return;
                    }

                    Tuple<string, bool> filter = new Tuple<string, bool>(tbttnFayt.Text, false);
                    indColFilterFilters.ColumnFilterProperty.SetterFunction.Apply(FTuple.Get(column, (object)filter));
                    indColFilterFilters.UpdateFilteredForest();
                };

            // Turns a stored filter value into a property that is evaluated per row. Values that
            // are not a (string, bool) tuple give null.
            indColFilterFilters.GetRealColumnFilterPropertyFunctor = (column, obj) =>
                {
                    Tuple<string, bool> filterTuple = obj as Tuple<string, bool>;
                    if (filterTuple == null)
                    {
                        return null;
                    }
                    string filter = filterTuple.Item1;
                    // Formats a cell through the column's value type when one exists, otherwise
                    // with ToString; null with no type gives an empty string.
                    Functor<IGenericObject, string> columnValueAsString = t =>
                        {
                            object v = column.Value(t);
                            string value = string.Empty;
                            //Type of value
                            IType valueType = column.ValueType(t);
                            if (valueType != null)
                            {
                                value = valueType.ValueToString(v);
                            }
                            else if (v != null)
                            {
                                value = v.ToString();
                            }
                            return value;
                        };
                    // A row passes if any of its objects' values contains the filter text,
                    // ignoring case under the invariant culture. With filter "col" and values
                    // "Color", "Width", the first value matches and the loop stops. An empty
                    // sequence stays False.
                    Functor<IEnumerable<IGenericObject>, Bool3> method = (eN) =>
                        {
                            Bool3 finalResult = Bool3.False;
                            foreach (IGenericObject gO in eN)
                            {
                                string value = columnValueAsString(gO) ?? string.Empty;
                                Bool3 tFString =
                                    new Bool3(value.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0);
                                finalResult |= tFString;
                                if (finalResult.IsTrue)
                                {
                                    break;
                                }
                            }
                            return finalResult;
                        };
                    SimpleProperty<IEnumerable<IGenericObject>, Bool3> smplProp =
                        new SimpleProperty<IEnumerable<IGenericObject>, Bool3>();
                    smplProp.SetGetterFunction(method);

                    // create filter event that reacts to column value change
                    VoidFunctor<object, ColumnChangedEventArgs<IGenericObject>> realEventFunctor = (c, e) =>
                        {
                            smplProp.RaiseEvent(null);
                        };

                    // The column's Changed event is subscribed only while the property's change
                    // wrapper is connected. The same delegate instance is added and removed, so
                    // unsubscribing matches.
                    smplProp.ChangedWrapper.ConnectFunctor = c =>
                        {
                            column.Changed += realEventFunctor;
                        };
                    smplProp.ChangedWrapper.UnConnectFunctor = c =>
                        {
                            column.Changed -= realEventFunctor;
                        };

                    return smplProp;
                };
        }

        /// <summary>
        /// Builds the property filters and installs a functor that picks among them each time the
        /// forest is rebuilt, using the flag fields at that moment.
        /// </summary>
        private void SetIndependentColFilterFilters()
        {
            /*Filters*/

            //filter, that takes the first object of the enumerable and checks
            //if it has a settable "Value" property
            Functor<IEnumerable<IGenericObject>, Bool3> filterMethodSettablePropsOnly = (eN) =>
            {
                // Only the first object of the row is tested: True when its "Value" property is
                // settable, False otherwise.
                IGenericObject gO = eN.AccessIndex(0);

                if (gO.GetPropertyIsSettable("Value").IsTrue)
                {
                    return new Bool3(true);
                }
                return new Bool3(false);
            };

            SimpleProperty<IEnumerable<IGenericObject>, Bool3> settablePropFilterProperty =
                new SimpleProperty<IEnumerable<IGenericObject>, Bool3>();
            settablePropFilterProperty.SetGetterFunction(filterMethodSettablePropsOnly);

            //filter, that takes the first object of the enumerable and checks
            //the "CurrentlySignificant" property of its "Unfold" children;
            //if one of them is not significant, the entry is filtered out
            Functor<IEnumerable<IGenericObject>, Bool3> filterMethodSignificantPropsOnly = (enumerable) =>
            {
                IGenericObject gO = enumerable.AccessIndex(0);

                if (!filterOnlySettableActivated)
                {
                    gO.GetPropertyIsSettable("Value");
                }

                // Reads each "Unfold" child's "CurrentlySignificant" value. A missing or non-Bool3
                // value counts as Unknown, and only an explicit false hides the entry.
                if (WrapTypelessEnumerable<IGenericObject>.Create((IEnumerable<object>)gO.GetChildren("Unfold"))
                     .Select(gO2 =>
                     {
                         Bool3? nSgnfcntProp = gO2.GetPropertyValue("CurrentlySignificant") as Bool3?;
                         return nSgnfcntProp == null
                             ? Bool3.Unknown
                             : nSgnfcntProp.GetValueOrDefault();
                     })
                     .Any(isSignificantProperty => isSignificantProperty.IsFalse))
                {
                    return new Bool3(false);
                }

                // When no child is marked not significant, the result is Unknown rather than True.
                return Bool3.Unknown;
            };

            SimpleProperty<IEnumerable<IGenericObject>, Bool3> significantPropFilterProperty =
                new SimpleProperty<IEnumerable<IGenericObject>, Bool3>();
            significantPropFilterProperty.SetGetterFunction(filterMethodSignificantPropsOnly);

            Functor<IEnumerable<IGenericObject>, Bool3> filterEmptyCategories = (enumerable) =>
            {
                IGenericObject gO = enumerable.AccessIndex(0);

                string type = gO.GetPropertyValue("Type") as string;

                // Any entry whose "Type" value equals "CategoryNode" (ordinal, case-sensitive)
                // gives False. Anything else, including a missing or non-string Type, gives True.
                if (type != null && type.Equals("CategoryNode"))
                {
                    return Bool3.False; //False: entry will not be shown
                }

                return Bool3.True;
            };

            SimpleProperty<IEnumerable<IGenericObject>, Bool3> emptyCategoriesFilterProperty =
                new SimpleProperty<IEnumerable<IGenericObject>, Bool3>();

            emptyCategoriesFilterProperty.SetGetterFunction(filterEmptyCategories);

            //add the three created filter methods to the separate column filter
            indColFilterFilters.GetRealAdditionalFiltersFunctor = (forest, control) =>
            {
                // Rebuilt on every call, so switching a flag and then calling UpdateFilteredForest
                // changes the active filters. For example, settable off and significant on gives
                // [significant, category].
                List<IProperty<IEnumerable<IGenericObject>, Bool3>> theList =
                    new List<IProperty<IEnumerable<IGenericObject>, Bool3>>();
                if (filterOnlySettableActivated)
                {
                    theList.Add(settablePropFilterProperty);
                }

                if (filterOnlySignificantActivated)
                {
                    theList.Add(significantPropFilterProperty);
                }

                // Added whatever the flags say, so category nodes are always filtered.
                theList.Add(emptyCategoriesFilterProperty);

                return theList;
            };

            // Set after the functor is installed, so the mode is in place before the next forest
            // update.
            indColFilterFilters.CurrentFilterMode = IndependentColumnFilterBase.FilterMode.AdditionalData;
        }

        #endregion Additional functions

        #region Extra classes

        /// <summary>
        /// A tool strip text box that claims the toolbar's leftover width, optionally capped.
        /// </summary>
        internal class ToolStripSpringTextBox : ToolStripTextBox
        {
            /// <summary>
            /// Upper width bound. When it is null, the box takes all the leftover width.
            /// </summary>
            private int? wdthLimit;

            public ToolStripSpringTextBox()
            { }

            public ToolStripSpringTextBox(int widthLimit)
            {
                wdthLimit = widthLimit;
            }

            /// <summary>
            /// Write-only setter for the width limit.
            /// </summary>
            public int MaxWidth
            {
                set { wdthLimit = value; }
            }

            /// <summary>
            /// Returns the default size on the overflow menu or in a vertical strip. Otherwise it
            /// subtracts from the owner's display width the overflow button, every other visible
            /// item and the margins of all spring boxes, and splits the remainder among the spring
            /// boxes.
            /// </summary>
            public override Size GetPreferredSize(Size constrainingSize)
            {
                if (IsOnOverflow || Owner.Orientation == Orientation.Vertical)
                    return DefaultSize;
                // Get the available width:
                int availableWidth = Owner.DisplayRectangle.Width;
                // Take into account the size of the overflow button (if displayed):
                if (Owner.OverflowButton.Visible)
                    availableWidth = availableWidth - Owner.OverflowButton.Width -
                                     Owner.OverflowButton.Margin.Horizontal;
                // Subtract the width of the other items:
                // Count the number of Spring StatusLabels. If more than one, 
                // they share the available width equally...
                int springLabels = 0;
                // Example: a 350 px width, a hidden overflow button, other items taking 130 px
                // with margins, and a 2 px box margin leave 218 px. A 175 px limit then yields
                // 175.
                foreach (ToolStripItem item in Owner.Items)
                {
                    if (item.IsOnOverflow) continue;
                    if (item is ToolStripSpringTextBox)
                    {
                        springLabels++;
                        availableWidth -= item.Margin.Horizontal;
                        continue;
                    }
                    availableWidth = availableWidth - item.Width - item.Margin.Horizontal;
                }

                // Several spring boxes share the leftover space equally.
                if (springLabels > 1)
                    availableWidth /= springLabels;

                // Never smaller than the default width, even on a crowded strip.
                if (availableWidth < DefaultSize.Width)
                    availableWidth = DefaultSize.Width;
                var output = base.GetPreferredSize(constrainingSize);
                // Only the width is changed; the height comes from the base preferred size.
                output.Width = wdthLimit.HasValue ? Math.Min(availableWidth, wdthLimit.Value) : availableWidth;
                return output;
            }
        }

        //Tools
        internal sealed class SpecificToolStripRenderer : ToolStripProfessionalRenderer
        {
            /// <summary>
            /// Draws the split button's fill and border in the pressed colors while it counts as
            /// checked, and in the plain control color otherwise, before the base rendering.
            /// </summary>
            protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
            {
                if (e.Item is ToolStripSplitButton btn)
                {
                    bool pressed = btn.Checked();
                    using (SolidBrush backgroundBrush = new SolidBrush(pressed
                        ? ColorTable.ButtonPressedHighlight
                        : SystemColors.Control))
                    {
                        Rectangle clipRect = new Rectangle(Point.Empty, e.Item.Size);
                        e.Graphics.FillRectangle(backgroundBrush, clipRect);
                    }
                    using (Pen p = new Pen(pressed ? ColorTable.ButtonPressedBorder : SystemColors.Control))
                    {
                        // vertical separator
                        int i = e.Item.Size.Width - btn.DropDownButtonWidth - 1;
                        // The separator's x is width minus the dropdown part minus 1. For example,
                        // 32 px wide with an 11 px dropdown part gives x = 20.
                        e.Graphics.DrawLine(p, i, 0, i, e.Item.Size.Height);
                        // draw border
                        e.Graphics.DrawRectangle(p, 0, 0, e.Item.Size.Width - 1, e.Item.Size.Height - 1);
                    }
                }
                base.OnRenderSplitButtonBackground(e);
            }

            /// <summary>
            /// Prefers the pressed state kept in the button's Tag pair. Without one, it falls back
            /// to whether any entry is checked and stores that result as a new pair.
            /// </summary>
            internal bool Checked(ToolStripSplitButton button)
            {
                if (button.Tag is Pair<bool, IEnumerable<int>> tag)
                {
                    return tag.First;
                }
                bool result = false;
                for (int i = 0; i < button.DropDownItems.Count; i++)
                {
                    if (((ToolStripMenuItem)button.DropDownItems[i]).Checked)
                    {
                        result = true;
                        break;
                    }
                }
                // Reuses the pattern variable from the if. Second stays null, so the next
                // main-button click takes the first-click branch.
                tag = new Pair<bool, IEnumerable<int>>(result, null);
                button.Tag = tag;
                return result;
            }
        }

        #endregion // Extra classes

    }
}
