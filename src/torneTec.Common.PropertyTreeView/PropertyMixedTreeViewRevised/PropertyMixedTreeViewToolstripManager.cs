/*
 * Builds the tool strip above a PropertyMixedTreeView and connects its controls to the view's
 * model and to one shared column-filter object. Callers choose controls through the Add methods.
 * Expand-mode and hierarchy-mode buttons write the view model, the filter button or buttons toggle
 * flags that feed the additional filters, and the find-as-you-type box drives a column text filter
 * through a debounce timer. Both filter setups install functors on the same
 * IndependentColumnSeqFilters and set it to AND combination. The Switch and Set methods need the
 * matching Add method to have run first, because they use the fields it fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;
using torneTec.Common.TreeView;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    internal partial class PropertyMixedTreeViewToolstripManager<T> : ToolStrip
    {
        #region Private fields

        private readonly PropertyMixedTreeView<T> propMixedTreeView;
        /// <summary>
        /// Shared filter object for both the text filter and the property filters. Its functors are
        /// installed by SetIndependentColFilterFayt and SetIndependentColFilterFilters.
        /// </summary>
        private readonly IndependentColumnSeqFilters<IPropertyMixedTreeViewNode<T>> indColFilterFilters;
        /// <summary>
        /// Used only for the highlight color of checked toggle buttons.
        /// </summary>
        private readonly ProfessionalColorTable profClrTbl;
        private ToolStripButton bttnExpandModeQuickExpand;
        private ToolStripButton bttnExpandModeExpandAll;
        private ToolStripButton bttnExpandModeCollapseAll;
        /// <summary>
        /// These flags are read by the additional-filters functor each time it builds its list. The
        /// menu items, the buttons or the Switch methods set them.
        /// </summary>
        private bool filterOnlySettableActivated;
        private bool filterOnlySignificantActivated;
        private bool filterOnlyOwnActivated;
        private ToolStripSplitButton sbttnFilter;
        private ToolStripMenuItem sbttnFilterOnlySettableProperties;
        private ToolStripMenuItem sbttnFilterOnlySignificantProperties;
        private ToolStripMenuItem sbttnFilterOnlyOwnProperties;
        private ToolStripButton bttnFilterOnlySettableProperties;
        private ToolStripButton bttnFilterOnlySignificantProperties;
        private ToolStripTextBox tbttnFayt;
        private Timer tbttnFaytTimer;
        private ToolStripDropDownButton ddbttnTreeMode;
        private ToolStripMenuItem ddbttnTreeModeIntersectMenuItem;
        private ToolStripMenuItem ddbttnTreeModeUniteMenuItem;
        private ToolStripMenuItem ddbttnTreeModeCondensateMenuItem;
        private ToolStripButton bttnTreeModeIntersect;
        private ToolStripButton bttnTreeModeUnite;
        private ToolStripButton bttnTreeModeCondensate;
        /// <summary>
        /// True while the text box holds user input instead of the watermark. It is set when the
        /// box gets focus and cleared when focus leaves an empty box.
        /// </summary>
        private bool faytFilterActive;
        /// <summary>
        /// Set only around the initial PerformClick in AddFilterButton, so that the drop-down is
        /// not opened during setup.
        /// </summary>
        private bool initializingControl;
        /// <summary>
        /// Debounce delay: each text change restarts the timer, so the filter runs 750 ms after the
        /// last keystroke.
        /// </summary>
        private int tbttnFaytTimerDefaultIntervalMS = 750;

        #endregion

        #region Constructors

        /// <summary>
        /// Fixes the strip's layout and creates the filter object, bound to the view's inner tree
        /// view and its original forest. No buttons exist until an Add method is called.
        /// </summary>
        internal PropertyMixedTreeViewToolstripManager(PropertyMixedTreeView<T> propertyMixedTreeView)
        {
            //
            // toolStrip
            //
            AccessibleName = "ToolStrip";
            GripStyle = ToolStripGripStyle.Hidden;
            LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            Location = new Point(0, 0);
            Name = "toolStrip";
            Size = new Size(350, 25);
            profClrTbl = new ProfessionalColorTable();
            propMixedTreeView = propertyMixedTreeView;

            indColFilterFilters =
                new IndependentColumnSeqFilters<IPropertyMixedTreeViewNode<T>>()
                {
                    AssociatedTreeView = propMixedTreeView.InternalControl.TreeView,
                    OriginalSeqForest = propMixedTreeView.InternalControl.TreeView.OriginalSeqForest
                };
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Reflects the watermark state, not the text: it is true once the box has got focus, even
        /// if nothing was typed.
        /// </summary>
        internal bool IsFindAsYouTypeFilterActive => faytFilterActive;
        #endregion
        #region Internal methods

        /// <summary>
        /// The column is captured by the timer handler, and each tick rebuilds the filter on that
        /// column from the box text.
        /// </summary>
        internal void AddFilterAsYouTypeFilter(IColumn<IPropertyMixedTreeViewNode<T>> column, ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            // The setter functor installed here is what the timer tick invokes, so it has to exist
            // before the timer can fire.
            SetIndependentColFilterFayt();

            tbttnFaytTimer = new Timer
            {
                Interval = tbttnFaytTimerDefaultIntervalMS
            };
            // One-shot: after applying the filter the handler disables the timer, so one pause in
            // typing produces one filter pass.
            tbttnFaytTimer.Tick += (o, eA) =>
            {
                // default(Point) is passed because the setter functor installed for this box
                // ignores the position.
                indColFilterFilters.ColumnFilterSetterFunctor.Invoke(column, default(Point));
                tbttnFaytTimer.Enabled = false;
            };

            tbttnFaytTimer.Stop();

            // Create tbttnFayt
            tbttnFayt = new ToolStripSpringTextBox()
            {
                Name = "FindAsYouTypeFilter",
                AccessibleName = "FilterByName",
                AcceptsReturn = true,
                MaxWidth = 175,
                Alignment = alignment
            };
            tbttnFayt.TextChanged += (c, e) => { };

            // Add the tbttnFayt to the tool strip
            this.Items.Add(tbttnFayt);

            // Configure clear button
            var watermarkText =
                Localization.Localize("Find...", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip", null, "Text").ToString();
            // The watermark is written before the filtering TextChanged handler is attached, so it
            // starts no timer.
            tbttnFayt.Text = watermarkText;
            tbttnFayt.ForeColor = SystemColors.GrayText;

            var faytClearBtn = new Button
            {
                Size = new Size(20, 16),
                Dock = DockStyle.Right,
                Cursor = Cursors.Default,
                FlatStyle = FlatStyle.Flat,
                ForeColor = Color.White
            };
            faytClearBtn.FlatAppearance.BorderSize = 0;
            // Clear fires TextChanged, which restarts the timer at 750 ms. The restart with 1 ms
            // right after replaces that, so clearing filters almost at once.
            faytClearBtn.Click += (sender, args) =>
            {
                tbttnFayt.Clear();
                RestartFaytTimer(1);
            };
            // EM_SETMARGINS with EC_RIGHTMARGIN takes the right margin from the high word of
            // lParam. Shifting the width by 16 bits (20 << 16 = 1310720) therefore reserves 20
            // pixels, and typed text stays clear of the docked button.
            PropertyMixedTreeViewToolstripManager.SendMessage(tbttnFayt.Control.Handle, 0xD3 /* EM_SETMARGINS */, (IntPtr)2 /* EC_RIGHTMARGIN*/,
                        (IntPtr)(faytClearBtn.Width << 16));

            var optSym = PropertyMixedTreeView_Resources.FindAsYouTypeFilter_Clear_Icon_16;

            faytClearBtn.Image = optSym;

            // The flag is set before Text is emptied, so the TextChanged fired by that assignment
            // sees an active but empty filter. It removes the clear button and starts the timer,
            // whose tick then clears the filters.
            tbttnFayt.GotFocus += (source, e) =>
            {
                if (!faytFilterActive)
                {
                    faytFilterActive = true;
                    tbttnFayt.Text = string.Empty;
                    tbttnFayt.ForeColor = SystemColors.WindowText;
                }
            };
            // The flag is cleared before the watermark is written. The TextChanged this fires then
            // treats the watermark as no filter, and the tick clears the filters instead of
            // searching for the watermark text.
            tbttnFayt.LostFocus += (source, e) =>
            {
                if (faytFilterActive && string.IsNullOrEmpty(tbttnFayt.Text))
                {
                    faytFilterActive = false;
                    tbttnFayt.Text = watermarkText;
                    tbttnFayt.ForeColor = SystemColors.GrayText;
                }
            };
            // SelectAll is queued through BeginInvoke, so it runs after the current focus message
            // has been handled rather than during it.
            tbttnFayt.Enter += (source, e) => { propMixedTreeView.BeginInvoke((Action)(() => tbttnFayt.SelectAll())); };
            tbttnFayt.KeyPress += (source, e) =>
            {
                // Return clears the view's active control, taking focus from the box. With empty
                // text, the LostFocus handler then restores the watermark.
                if (e.KeyChar == '\r')
                {
                    propMixedTreeView.ActiveControl = null;
                }
            };
            // Every text change, keystrokes included, restarts the debounce. Typing "abc" quickly
            // yields a single filter pass 750 ms after the "c". The clear button is shown only for
            // real, non-empty input.
            tbttnFayt.TextChanged += (source, e) =>
            {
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
            tbttnFayt.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            tbttnFayt.AutoCompleteSource = AutoCompleteSource.None;
        }

        /// <summary>
        /// Stopping before starting resets the countdown. This needs the timer created by
        /// AddFilterAsYouTypeFilter.
        /// </summary>
        private void RestartFaytTimer(int interval)
        {
            // Restart
            tbttnFaytTimer.Stop();
            tbttnFaytTimer.Interval = interval;
            tbttnFaytTimer.Start();
        }

        /// <summary>
        /// Focusing the box first lets its GotFocus handler drop the watermark and mark the filter
        /// active before the text is written; null becomes an empty filter. The 1 ms restart
        /// applies the text almost at once, and then focus is handed to the strip itself.
        /// </summary>
        internal void SetFilterAsYouTypeText(string filter)
        {
            tbttnFayt.Focus();
            tbttnFayt.Text = filter ?? string.Empty;
            RestartFaytTimer(1);
            Focus();
        }

        /// <summary>
        /// Each button starts checked only if it matches the model's current expand mode. Clicks
        /// only write the model; the check marks change through SwitchExpandButtons.
        /// </summary>
        internal void AddExpandButtons(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            bttnExpandModeQuickExpand = new ToolStripButton
            {
                AccessibleName = "ExpandQuick",
                ToolTipText =
                                                Localization.LocalizeDefault(defaultKey: "Expand quick Tooltip", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.ExpandButtons_ExpandQuick_Icon_16,
                Alignment = alignment,
                CheckState = propMixedTreeView.ViewModel.SelectedExpandMode == PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandQuick ? CheckState.Checked : CheckState.Unchecked
            };
            Items.Add(bttnExpandModeQuickExpand);
            bttnExpandModeQuickExpand.Click += (sender, args) =>
            {
                propMixedTreeView.ViewModel.SelectedExpandMode = PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandQuick;
            };
            bttnExpandModeExpandAll = new ToolStripButton
            {
                AccessibleName = "ExpandAll",
                ToolTipText =
                                                Localization.LocalizeDefault(defaultKey: "Expand all Tooltip", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.ExpandButtons_ExpandAll_Icon_16,
                Alignment = alignment,
                CheckState = propMixedTreeView.ViewModel.SelectedExpandMode == PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandAll ? CheckState.Checked : CheckState.Unchecked
            };
            Items.Add(bttnExpandModeExpandAll);
            bttnExpandModeExpandAll.Click += (sender, args) =>
            {
                propMixedTreeView.ViewModel.SelectedExpandMode = PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandAll;
            };
            bttnExpandModeCollapseAll = new ToolStripButton
            {
                AccessibleName = "CollapseAll",
                ToolTipText =
                                                Localization.LocalizeDefault(defaultKey: "Collapse all Tooltip", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.ExpandButtons_CollapseAll_Icon_16,
                Alignment = alignment,
                CheckState = propMixedTreeView.ViewModel.SelectedExpandMode == PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.CollapseAll ? CheckState.Checked : CheckState.Unchecked
            };
            Items.Add(bttnExpandModeCollapseAll);
            bttnExpandModeCollapseAll.Click += (sender, args) =>
            {
                propMixedTreeView.ViewModel.SelectedExpandMode = PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.CollapseAll;
            };
        }

        /// <summary>
        /// At most one button ends up checked, and a mode other than the three leaves all of them
        /// unchecked. This needs the buttons created by AddExpandButtons.
        /// </summary>
        internal void SwitchExpandButtons(PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode mode)
        {
            bttnExpandModeQuickExpand.CheckState = mode == PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandQuick
                                                       ? CheckState.Checked
                                                       : CheckState.Unchecked;
            bttnExpandModeExpandAll.CheckState = mode == PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandAll
                                                     ? CheckState.Checked
                                                     : CheckState.Unchecked;
            bttnExpandModeCollapseAll.CheckState = mode == PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.CollapseAll
                                                       ? CheckState.Checked
                                                       : CheckState.Unchecked;
        }

        /// <summary>
        /// Split-button version of the property filters: the arrow opens three check items, and the
        /// button part runs OnFilterButtonClick.
        /// </summary>
        internal void AddFilterButton(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            // Installs the additional-filters functor that reads the flags these items set.
            SetIndependentColFilterFilters();

            sbttnFilter = new ToolStripSplitButton
            {
                AccessibleName = "SelectFilters",
                Alignment = alignment
            };
            Items.Add(sbttnFilter);
            sbttnFilterOnlySettableProperties = new ToolStripMenuItem()
            {
                Name = "sb_filter_onlySettableProperties",
                Text = Localization.LocalizeDefault(defaultKey: "Settable properties only", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                CheckOnClick = true
            };
            // CheckOnClick flips Checked before the Click handlers run. Each handler therefore
            // reads the new state, stores it in its flag and rebuilds the filtered forest.
            sbttnFilterOnlySettableProperties.Click +=
                (sender, args) =>
                {
                    filterOnlySettableActivated = sbttnFilterOnlySettableProperties.Checked;
                    indColFilterFilters.UpdateFilteredForest();
                };
            sbttnFilterOnlySignificantProperties = new ToolStripMenuItem()
            {
                Name = "sb_filter_onlySignificantProperties",
                Text = Localization.LocalizeDefault(defaultKey: "Significant properties only", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                CheckOnClick = true
            };
            sbttnFilterOnlySignificantProperties.Click +=
                (sender, args) =>
                {
                    filterOnlySignificantActivated = sbttnFilterOnlySignificantProperties.Checked;
                    indColFilterFilters.UpdateFilteredForest();
                };
            sbttnFilterOnlyOwnProperties = new ToolStripMenuItem()
            {
                Name = "sb_filter_onlyOwnProperties",
                Text = "Local properties only (experimental)",
                CheckOnClick = true
            };
            sbttnFilterOnlyOwnProperties.Click +=
                (sender, args) =>
                {
                    filterOnlyOwnActivated = sbttnFilterOnlyOwnProperties.Checked;
                    indColFilterFilters.UpdateFilteredForest();
                };
            sbttnFilter.DropDownItems.AddRange(new ToolStripItem[]
            {
                    sbttnFilterOnlySettableProperties,
                    sbttnFilterOnlySignificantProperties,
                    sbttnFilterOnlyOwnProperties
            });
            sbttnFilter.ToolTipText = Localization.LocalizeDefault(defaultKey: "Select filters", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip");
            sbttnFilter.Image = PropertyMixedTreeView_Resources.FilterButton_Icon_16;
            sbttnFilter.Enabled = true;
            // Tag starts as a Pair with a null second element. OnFilterButtonClick reads that as
            // having no saved selection yet, and the renderer's Checked method returns its First.
            sbttnFilter.Tag = new Pair<bool, IEnumerable<int>>(default(bool), default(IEnumerable<int>));
            sbttnFilter.ButtonClick += OnFilterButtonClick;

            // This second handler runs after each item's own handler. It reopens the drop-down so
            // that several items can be toggled in a row, then passes whether any item is checked
            // to the Checked(bool) extension on the button.
            foreach (ToolStripMenuItem item in sbttnFilter.DropDownItems)
            {
                item.Click += (sender, args) =>
                {
                    if (!initializingControl)
                    {
                        sbttnFilter.ShowDropDown();
                    }

                    var isChecked = false;
                    for (var i = 0; i < sbttnFilter.DropDownItems.Count; i++)
                    {
                        var menuItem = (ToolStripMenuItem)sbttnFilter.DropDownItems[i];
                        if (menuItem.Checked)
                        {
                            isChecked = true;
                            break;
                        }
                    }

                    sbttnFilter.Checked(isChecked);
                };
            }
            // The significant-properties filter starts switched on: the click checks the item,
            // sets its flag and updates the forest, while the guard keeps the drop-down closed.
            initializingControl = true;
            sbttnFilterOnlySignificantProperties.PerformClick();
            initializingControl = false;
        }

        /// <summary>
        /// Separate-button version of the same filters. Its buttons reuse the Name values of the
        /// split-button items and write the same flags.
        /// </summary>
        internal void AddFilterButtons(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            SetIndependentColFilterFilters();

            bttnFilterOnlySettableProperties = new ToolStripButton
            {
                Name = "sb_filter_onlySettableProperties",
                AccessibleName = "SettablePropertiesOnly",
                ToolTipText =
                                                Localization.LocalizeDefault(defaultKey: "Settable properties only Tooltip", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.FilterButtons_SettablePropertiesOnly_Icon_16,
                CheckOnClick = true,
                Alignment = alignment
            };
            SetVisualizationForToolStripButton(bttnFilterOnlySettableProperties);
            // The click has already toggled Checked. The Switch call applies it as CheckState,
            // updates the flag and filters again.
            bttnFilterOnlySettableProperties.Click += (sender, args) =>
            {
                var activated = bttnFilterOnlySettableProperties.Checked;
                SwitchFilterOnlySettableProperties(activated);
            };
            Items.Add(bttnFilterOnlySettableProperties);
            bttnFilterOnlySignificantProperties = new ToolStripButton
            {
                Name = "sb_filter_onlySignificantProperties",
                ToolTipText =
                                                Localization.LocalizeDefault(defaultKey: "Significant properties only Tooltip", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.FilterButton_Icon_16,
                CheckOnClick = true,
                Alignment = alignment
            };
            SetVisualizationForToolStripButton(bttnFilterOnlySignificantProperties);
            bttnFilterOnlySignificantProperties.Click += (sender, args) =>
            {
                var activated = bttnFilterOnlySignificantProperties.Checked;
                SwitchFilterOnlySignificantProperties(activated);
            };
            Items.Add(bttnFilterOnlySignificantProperties);
            // PerformClick fires only for an enabled, available item, so the button is clicked
            // while still visible, which turns the significant filter on; only then is it hidden.
            // ShowFilterOnlySignificantPropertiesSwitch can show it again.
            bttnFilterOnlySignificantProperties.PerformClick();
            bttnFilterOnlySignificantProperties.Visible = false;
        }

        /// <summary>
        /// Checked buttons get a highlight background whenever the mouse leaves or the visibility
        /// changes, and on hover the back color is reset so the normal hover rendering shows. A
        /// click by itself does not update the color.
        /// </summary>
        private void SetVisualizationForToolStripButton(ToolStripButton button)
        {
            button.BackgroundImage = PropertyMixedTreeView_Resources.BlankIcon;
            button.BackgroundImageLayout = ImageLayout.None;
            button.MouseEnter += (sender, args) =>
            {
                button.ResetBackColor();
            };
            EventHandler colorRenderer = (sender, args) =>
            {
                if (button.Checked)
                {
                    button.BackColor = profClrTbl.ButtonCheckedHighlight;
                }
                else
                {
                    button.ResetBackColor();
                }
            };
            button.MouseLeave += colorRenderer;
            button.VisibleChanged += colorRenderer;
        }

        /// <summary>
        /// Can be called from outside to change the filter. It writes to the button, so
        /// AddFilterButtons must have run first.
        /// </summary>
        internal void SwitchFilterOnlySettableProperties(bool activated)
        {
            bttnFilterOnlySettableProperties.CheckState = activated ? CheckState.Checked : CheckState.Unchecked;
            filterOnlySettableActivated = activated;
            indColFilterFilters.UpdateFilteredForest();
        }

        internal void SwitchFilterOnlySignificantProperties(bool activated)
        {
            bttnFilterOnlySignificantProperties.CheckState = activated ? CheckState.Checked : CheckState.Unchecked;
            filterOnlySignificantActivated = activated;
            indColFilterFilters.UpdateFilteredForest();
        }

        internal void ShowFilterOnlySignificantPropertiesSwitch(bool show)
        {
            bttnFilterOnlySignificantProperties.Visible = show;
        }

        /// <summary>
        /// Same pattern as the expand buttons: the initial check mark follows the model's hierarchy
        /// mode, clicks only write the model, and SwitchHierarchyButtons updates the check marks.
        /// </summary>
        internal void AddHierarchyModeButtons(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            bttnTreeModeIntersect = new ToolStripButton
            {
                AccessibleName = "Intersect",
                ToolTipText =
                    Localization.LocalizeDefault(defaultKey: "Intersect Tooltip",
                                            component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.HierarchyModeButton_Mode_Intersection_Icon_16,
                Alignment = alignment,
                CheckState =
                    propMixedTreeView.ViewModel.SelectedHierarchyMode == PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect
                        ? CheckState.Checked
                        : CheckState.Unchecked
            };
            Items.Add(bttnTreeModeIntersect);
            bttnTreeModeIntersect.Click += (sender, args) =>
            {
                propMixedTreeView.ViewModel.SelectedHierarchyMode = PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect;
            };

            bttnTreeModeUnite = new ToolStripButton
            {
                AccessibleName = "Unite",
                ToolTipText =
                    Localization.LocalizeDefault(defaultKey: "Unite Tooltip",
                                            component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.HierarchyModeButton_Mode_Union_Icon_16,
                Alignment = alignment,
                CheckState = propMixedTreeView.ViewModel.SelectedHierarchyMode == PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Unite
                    ? CheckState.Checked
                    : CheckState.Unchecked,                
            };
            Items.Add(bttnTreeModeUnite);
            bttnTreeModeUnite.Click += (sender, args) =>
            {
                propMixedTreeView.ViewModel.SelectedHierarchyMode = PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Unite;
            };

            bttnTreeModeCondensate = new ToolStripButton
            {
                AccessibleName = "Condense",
                ToolTipText =
                    Localization.LocalizeDefault(defaultKey: "Condense Tooltip",
                                            component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Image = PropertyMixedTreeView_Resources.HierarchyModeButton_Mode_Condense_Icon_16,
                Visible = true,
                Alignment = alignment,
                CheckState =
                    propMixedTreeView.ViewModel.SelectedHierarchyMode == PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Condense
                        ? CheckState.Checked
                        : CheckState.Unchecked
            };
            Items.Add(bttnTreeModeCondensate);
            bttnTreeModeCondensate.Click += (sender, args) =>
            {
                propMixedTreeView.ViewModel.SelectedHierarchyMode = PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Condense;
            };
        }

        /// <summary>
        /// Drop-down version: choosing an item makes it bold, shows "Mode: " plus the item text on
        /// the button and hands the mode to setHierarchyMode. It does not create the three
        /// hierarchy toggle buttons, so SwitchHierarchyButtons still needs AddHierarchyModeButtons.
        /// </summary>
        internal void AddHierarchyModeButton(VoidFunctor<PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode> setHierarchyMode,
            ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            // Condense is offered only when the view carries additional data under
            // "UITypeProperty" that is an IProperty<T, object>.
            var hasControlProperty =
                (AdditionalControlData.GetAdditionalData(propMixedTreeView, "UITypeProperty") as IProperty<T, object>) !=
                null;

            ddbttnTreeMode = new ToolStripDropDownButton
            {
                AccessibleName = "SelectHierarchyMode",
                Alignment = alignment
            };
            Items.Add(ddbttnTreeMode);
            ddbttnTreeModeIntersectMenuItem = new ToolStripMenuItem
            {
                AccessibleName = "Intersect",
                Tag = PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect,
                Name = "ddb_treeMode_intersectMenuItem",
                Text = Localization.LocalizeDefault(defaultKey: "Intersect", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                ToolTipText =
                    Localization.LocalizeDefault(defaultKey: "Intersect Tooltip",
                                            component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip")
            };
            ddbttnTreeModeUniteMenuItem = new ToolStripMenuItem
            {
                AccessibleName = "Unite",
                Tag = PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Unite,
                Name = "ddb_treeMode_uniteMenuItem",
                Text = Localization.LocalizeDefault(defaultKey: "Unite", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                ToolTipText =
                    Localization.LocalizeDefault(defaultKey: "Unite Tooltip",
                                            component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip")
            };
            ddbttnTreeModeCondensateMenuItem = new ToolStripMenuItem
            {
                AccessibleName = "Condense",
                Tag = PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Condense,
                Name = "ddb_treeMode_condensateMenuItem",
                Text = Localization.LocalizeDefault(defaultKey: "Condense", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                ToolTipText =
                    Localization.LocalizeDefault(defaultKey: "Condense Tooltip",
                                            component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip"),
                Visible = hasControlProperty
            };
            // The width is fixed from the measured caption made of "Mode: " and the Intersect
            // text, plus 20 pixels. AutoSize is turned off below so that the button keeps this
            // width.
            ddbttnTreeMode.Width =
                TextRenderer.MeasureText($"Mode: {ddbttnTreeModeIntersectMenuItem.Text}",
                                         ddbttnTreeModeIntersectMenuItem.Font).Width + 20;

            ddbttnTreeMode.AutoSize = false;
            ddbttnTreeMode.TextAlign = ContentAlignment.MiddleRight;                                             
            // Unite is the initial selection, applied at the end of this method.
            var lastMenuItem = ddbttnTreeModeUniteMenuItem;
            ddbttnTreeMode.DropDownItems.AddRange(new ToolStripItem[]
            {
                ddbttnTreeModeIntersectMenuItem,
                ddbttnTreeModeUniteMenuItem,
                ddbttnTreeModeCondensateMenuItem
            });
            ddbttnTreeMode.ToolTipText = Localization.LocalizeDefault(defaultKey: "Select tree mode", component: "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.ToolStrip");
            ddbttnTreeMode.DoubleClickEnabled = true;
            // A double-click cycles the modes: it finds the item whose text occurs in the caption
            // and clicks the next one. If the match was the last item, it wraps to the first
            // enabled item. With "Mode: Unite", the loop marks Unite and then clicks Condense on
            // the next pass.
            ddbttnTreeMode.DoubleClick += (sender, args) =>
             {
                 var s = ddbttnTreeMode.Text;
                 var foundText = false;
                 foreach (ToolStripItem item in ddbttnTreeMode.DropDownItems)
                 {
                     if (foundText)
                     {
                         item.PerformClick();
                         foundText = false;
                         break;
                     }

                     // Matching is by substring of the caption, so each item text is expected not
                     // to occur inside another.
                     foundText = s.Contains(item.Text);
                 }

                 // This is still true only when the last item matched.
                 if (foundText)
                 {
                     foreach (ToolStripItem item in ddbttnTreeMode.DropDownItems)
                     {
                         if (!item.Enabled)
                         {
                             continue;
                         }

                         item.PerformClick();
                         return;
                     }
                 }
             };
            // Each item's Tag must be a HierarchyMode, because it is cast and passed on.
            ddbttnTreeMode.DropDownItemClicked += (sender, e) =>
            {
                if (e.ClickedItem != null)
                {
                    foreach (ToolStripItem item in ddbttnTreeMode.DropDownItems)
                    {
                        item.ResetFont();
                    }

                    e.ClickedItem.Font = new Font(e.ClickedItem.Font, FontStyle.Bold);
                    ddbttnTreeMode.Text = $"Mode: {e.ClickedItem.Text}";
                    setHierarchyMode((PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode)e.ClickedItem.Tag);
                }
            };
            // Applies the initial Unite selection the way a click would, including the call to
            // setHierarchyMode.
            lastMenuItem.Font = new Font(lastMenuItem.Font, FontStyle.Bold);
            ddbttnTreeMode.Text = $"Mode: {lastMenuItem.Text}";
            setHierarchyMode((PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode)lastMenuItem.Tag);
        }

        /// <summary>
        /// Needs the buttons created by AddHierarchyModeButtons.
        /// </summary>
        internal void SwitchHierarchyButtons(PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode mode)
        {
            bttnTreeModeUnite.CheckState = mode == PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Unite
                                               ? CheckState.Checked
                                               : CheckState.Unchecked;
            bttnTreeModeIntersect.CheckState = mode == PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect
                                                   ? CheckState.Checked
                                                   : CheckState.Unchecked;
            bttnTreeModeCondensate.CheckState = mode == PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Condense
                                                    ? CheckState.Checked
                                                    : CheckState.Unchecked;
        }

        internal void AddSeparator(ToolStripItemAlignment alignment = ToolStripItemAlignment.Left)
        {
            Items.Add(new ToolStripSeparator
            {
                Alignment = alignment,
                Margin = new Padding(3, 0, 3, 0)
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// All three buttons are unchecked first, so only the matching one stays checked, and then
        /// the mode is passed on. A mode outside the three leaves none checked but is still passed
        /// on.
        /// </summary>
        private void OnSwitchHierarchyMode(VoidFunctor<PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode> setHierarchyMode, PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode mode)
        {
            // Convert to old RadioButton style
            bttnTreeModeUnite.CheckState = CheckState.Unchecked;
            bttnTreeModeIntersect.CheckState = CheckState.Unchecked;
            bttnTreeModeCondensate.CheckState = CheckState.Unchecked;

            switch (mode)
            {
                case PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Unite:
                    {
                        bttnTreeModeUnite.CheckState = CheckState.Checked;
                        break;
                    }
                case PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect:
                    {
                        bttnTreeModeIntersect.CheckState = CheckState.Checked;
                        break;
                    }
                case PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Condense:
                    {
                        bttnTreeModeCondensate.CheckState = CheckState.Checked;
                        break;
                    }
            }
            setHierarchyMode(mode);
        }

        /// <summary>
        ///     Handles clicking the drop down button for Filter related things.
        /// </summary>
        private void OnFilterButtonClick(object sender, EventArgs e)
        {
            // sender must be the split button, and its Tag must hold the Pair set in
            // AddFilterButton.
            var button = (ToolStripSplitButton)sender;

            // get list of currently checked items
            var current = new List<int>();
            // Indices are collected in ascending order, which the restore walk below depends on.
            for (var i = 0; i < button.DropDownItems.Count; i++)
            {
                var menuItem = (ToolStripMenuItem)button.DropDownItems[i];
                if (menuItem.Checked)
                {
                    current.Add(i);
                }
            }

            new VoidFunctor(delegate
            {
                // see if any are checked
                var tag = (Pair<bool, IEnumerable<int>>)button.Tag;
                // With no saved selection: if any item is checked, all are unchecked; if none is,
                // all are checked. The prior selection is saved either way. Example: with only
                // item 1 checked, current is [1], item 1 is unchecked and [1] is stored.
                if (tag.Second == null)
                {
                    // either check all or none
                    var check = (current.Count > 0);
                    foreach (ToolStripMenuItem item in button.DropDownItems)
                    {
                        if (item.Checked != !check)
                        {
                            item.PerformClick();
                        }
                    }

                    tag.First = !check;
                    tag.Second = current;
                }
                else
                {
                    // Nothing is checked now, so the saved indices are restored: each item is
                    // checked exactly when its index is in the saved list.
                    if (current.Count == 0)
                    {
                        // go back to the last checked item
                        var enumerator = tag.Second.GetEnumerator();
                        var index = -1;
                        for (var i = 0; i < button.DropDownItems.Count; i++)
                        {
                            // The enumerator advances only once i has passed the current saved
                            // index, so both move forward together. With [1] saved: at i = 0 index
                            // becomes 1 and item 0 stays unchecked; at i = 1 item 1 is checked; at
                            // i = 2 there are no more indices and item 2 stays unchecked.
                            if (index < i)
                            {
                                if (enumerator.MoveNext())
                                {
                                    index = enumerator.Current;
                                }
                            }

                            var item = (ToolStripMenuItem)button.DropDownItems[i];
                            if (item.Checked != (i == index))
                            {
                                // Every PerformClick runs the item's handlers, so each toggled
                                // item updates its flag and filters the forest again.
                                item.PerformClick();
                            }
                        }

                        // First is true when at least one saved index was read. An empty saved
                        // list leaves index at -1 and every item unchecked.
                        tag.First = (index != -1);
                    }
                    else
                    {
                        // uncheck all
                        foreach (ToolStripMenuItem item in button.DropDownItems)
                        {
                            if (item.Checked)
                            {
                                item.PerformClick();
                            }
                        }

                        tag.First = false;
                        tag.Second = current;
                    }
                }
            }).Invoke();
        }

        /// <summary>
        /// Sets up the shared filters for text search. The setter functor turns the box text into a
        /// stored filter value for one column, and the getter functor turns such a value back into
        /// a property that tests node sequences.
        /// </summary>
        private void SetIndependentColFilterFayt()
        {
            indColFilterFilters.CurrentFilterMode = IndependentColumnFilterBase.FilterMode.AndCombination;
            indColFilterFilters.AssociatedTreeView.ColumnFilterImageProperty =
                indColFilterFilters.GetColumnFilterImageProperty();

            // Create the column filter
            indColFilterFilters.ColumnFilterSetterFunctor = (column, position) =>
            {
                // Free memory in case of not activated filter
                if (!faytFilterActive || string.IsNullOrEmpty(tbttnFayt.Text))
                {
                    // An inactive or empty box means no text filter, so the filter object is
                    // cleared instead of set.
                    indColFilterFilters.Clear();
                    return;
                }

                // The stored value is a tuple of the text and false; the getter functor below
                // accepts only this tuple type.
                var obj = new Tuple<string, bool>(tbttnFayt.Text, false);
                indColFilterFilters.ColumnFilterProperty.SetterFunction.Apply(FTuple.Get<IColumn<IPropertyMixedTreeViewNode<T>>, object>(column, obj));
                indColFilterFilters.UpdateFilteredForest();
            };
            indColFilterFilters.GetRealColumnFilterPropertyFunctor = (column, obj) =>
            {
                // Any other stored object yields no property, and null is returned.
                if (!(obj is Tuple<string, bool> userObject))
                {
                    return null;
                }

                // value filter
                var filter = userObject.Item1;

                // The column's value type formats the value when there is one. Otherwise ToString
                // is used, and a null value becomes the empty string.
                Functor<IPropertyMixedTreeViewNode<T>, string> columnValueAsString = t =>
                                                                                         {
                                                                                             var value = column.Value(t);
                                                                                             var str = string.Empty;
                                                                                             var type = column.ValueType(t);
                                                                                             if (type != null)
                                                                                             {
                                                                                                 str = type.ValueToString(value);
                                                                                             }
                                                                                             else if (value != null)
                                                                                             {
                                                                                                 str = value.ToString();
                                                                                             }

                                                                                             return str;
                                                                                         };

                // A node sequence matches when the text of any node contains the filter, ignoring
                // case with the invariant culture. The loop stops at the first hit, and an empty
                // sequence gives False. Example: the filter "wid" matches "Width" at index 0.
                Functor<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> getterFunction = eN =>
                                                                                               {
                                                                                                   var result = Bool3.False;
                                                                                                   foreach (var node in eN)
                                                                                                   {
                                                                                                       var value = columnValueAsString(node) ?? string.Empty;
                                                                                                       var isChecked = new Bool3(value.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0);
                                                                                                       result = result | isChecked;
                                                                                                       if (result.IsTrue)
                                                                                                       {
                                                                                                           break;
                                                                                                       }
                                                                                                   }

                                                                                                   return result;
                                                                                               };

                var smplProp = new SimpleProperty<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>();
                smplProp.SetGetterFunction(getterFunction);


                // event
                VoidFunctor<object, ColumnChangedEventArgs<IPropertyMixedTreeViewNode<T>>> realEventFunctor =
                    (c, e) =>
                    {
                        smplProp.RaiseEvent(null);
                    };
                // The column's Changed event is hooked only while the property has a connection,
                // and each column change is passed on as a change of this property.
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

        private void SetIndependentColFilterFilters()
        {
            // Yields False whenever the node that AccessIndex returns for index 0 has the NodeType
            // "CategoryNode", and True otherwise. It is added to every filter list below.
            var emptyCategoriesIncluded = new Functor<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>(eN =>
                CompareEnumerables.AccessIndex(eN, 0).NodeType != "CategoryNode" ? Bool3.True : Bool3.False);
            var emptyCategoriesFilterProperty =
                new SimpleProperty<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>();
            emptyCategoriesFilterProperty.SetGetterFunction(emptyCategoriesIncluded);
            
            // The list is rebuilt on every call, so it reflects the flags at that moment. The
            // settable and significant filters join only when their flags are on, while the
            // category and current-tab filters are always present. With AND combination a node
            // must pass all of them.
            indColFilterFilters.GetRealAdditionalFiltersFunctor = (forest, control) =>
            {
                var result =
                    new List<IProperty<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3>>();
                if (this.filterOnlySettableActivated)
                {
                    result.Add(this.propMixedTreeView.SettableFilterProperty);
                }
                if (this.filterOnlySignificantActivated)
                {
                    result.Add(this.propMixedTreeView.IsSignificantFilterProperty);
                }
                result.Add(emptyCategoriesFilterProperty);
                result.Add(this.propMixedTreeView.CurrentTabFilterProperty);
                return result;
            };

            // Both filter setups put the shared object into AND combination, so calling them in
            // either order leaves the same mode.
            indColFilterFilters.CurrentFilterMode = IndependentColumnFilterBase.FilterMode.AndCombination;
        }

        #endregion
    }
}
