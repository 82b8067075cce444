/*
 * Supplies controls and menu entries for visualization modifiers. It handles the one named
 * "CurrentSubstructure" itself and passes every other name to a selector obtained from the
 * constructor's functor. For CurrentSubstructure it builds a CustomTabControl with one tab per
 * allowed value, titled with the localized name and keyed by the internal name for its icon.
 * Picking a tab writes the internal name back through the setter, and each Changed event rebuilds
 * the tabs. RebuildTabs and RecalculateSize act on fields, so the Changed handler points those
 * fields at its own tab control while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using CommonDS = torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.ControlSelector;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// An implementation of a control selector for visualization modifiers.
    /// It will create a tabbed control for the substructures and use another given control selector for all other visualization modifiers.
    /// </summary>
    public class EnhancedControlSelector : ControlSelectorBase
    {
        /// <summary>
        /// Name of the modifier shown as tabs; every override compares against it first.
        /// </summary>
        const string VisModCurrentSubstructure = "CurrentSubstructure";
        /// <summary>
        /// Called with the settings and the modifier name on every request, to get the selector for
        /// the other names; its result is not kept.
        /// </summary>
        readonly Functor<CommonDS.IProperty<string, object>, string, IControlSelector> defaultControlSelector;
        public EnhancedControlSelector(Functor<CommonDS.IProperty<string, object>, string, IControlSelector> dfltControlSelector)
        {
            defaultControlSelector = dfltControlSelector;
        }

        #region implementation of ControlSelectorBase

        public override SizeF SizeOfPreferredControl(string visualizationModifierName, CommonDS.IProperty<string, object> visualizationModifierSettings, SizeF constraint)
        {
            // The tab strip asks for the full constraint width and no height.
            if (visualizationModifierName == VisModCurrentSubstructure)
                return new SizeF(constraint.Width, 0);
            else
            {
                return defaultControlSelector(visualizationModifierSettings, visualizationModifierName).SizeOfPreferredControl(visualizationModifierName, visualizationModifierSettings, constraint);
            }
        }

        /// <summary>
        /// Holds the control last created by the default selector.
        /// </summary>
        Control control;

        /// <summary>
        /// Create a suitable control for visualization modifiers dependent on their name and their user selection.
        /// </summary>
        /// <param name="visualizationModifierName">name of the visualization modifier for which a control should be created</param>
        /// <param name="visualizationModifierSettings">access to the user selection of the visualization modifier</param>
        /// <returns>a control used to control the visualization modifier's settings</returns>
        public override Control CreatePreferredControl(string visualizationModifierName, CommonDS.IProperty<string, object> visualizationModifierSettings, SizeF constraint)
        {
            if (visualizationModifierName != VisModCurrentSubstructure)
            {
                control = defaultControlSelector(visualizationModifierSettings, visualizationModifierName).CreatePreferredControl(visualizationModifierName, visualizationModifierSettings, constraint);
                if (control != null)
                {
                    // A default control is docked right at 48 by 21 pixels, and a widthOffset of
                    // 50 makes RecalculateSize keep the tab control 50 pixels narrower than its
                    // parent.
                    widthOffset = 50;
                    control.Dock = DockStyle.Right;
                    control.Size = new Size(widthOffset - 2, 21);
                }
                return control;
            }
            // Maps a tab's localized text back to its internal value by localizing every allowed
            // value and taking the first match. If two values share a text the earlier one wins,
            // and a text with no match makes First throw.
            Func<string, string> getInternalSubName = locSubName => ((IEnumerable<ToStringWrapper<string>>)visualizationModifierSettings.ValueTypeFunction.Apply(visualizationModifierName).Values
                .Cast<string>().Select(GetStringWrapper)).First(wrapper => wrapper.ToString() == locSubName).Value;
            // ItemSize gives each tab row a height of 19 pixels.
            tcrtl = new CustomTabControl
            {
                AccessibleName = "Substructures",
                SizeMode = TabSizeMode.Normal,
                ItemSize = new Size(0, 19),
                Font = SystemFonts.MenuFont
            };
            // The handlers below use this captured reference, since the tcrtl field is replaced
            // whenever another tab control is created.
            System.Windows.Forms.TabControl ownTab = tcrtl;
            tcrtl.Location = new Point(0, 0);
            tcrtl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tcrtl.SizeChanged += (sender, args) => RecalculateSize(constraint);
            tcrtl.SelectedIndexChanged += (sender, args) =>
            {
                // While a rebuild runs, selection changes come from RebuildTabs and are not
                // written back.
                if (changing) return;
                string internalSelectedName = getInternalSubName(ownTab.SelectedTab.Text);
                visualizationModifierSettings.SetterFunction.Apply(new Pair<string, object>(visualizationModifierName, internalSelectedName));
            };
            usedCtrl = tcrtl;
            if (usedCtrl == null)
                return null;
            // Runs on each settings change while this tab control lives. It points tcrtl and
            // usedCtrl at this control, rebuilds the tabs with the control disabled, then resizes
            // it. The finally block clears the flag and restores the fields even when the rebuild
            // throws.
            VoidFunctor<object, PropertyChangedEventArgs<string, object>> f = (c, e) =>
            {
                if (!ownTab.IsDisposed)
                {
                    changing = true;
                    System.Windows.Forms.TabControl prevTab = tcrtl;
                    Control prevCtrl = usedCtrl;
                    tcrtl = ownTab;
                    usedCtrl = ownTab;
                    try
                    {
                        usedCtrl.Enabled = false;
                        RebuildTabs(visualizationModifierName, visualizationModifierSettings);
                        usedCtrl.Enabled = true;
                        RecalculateSize(constraint);
                    }
                    finally
                    {
                        changing = false;
                        tcrtl = prevTab;
                        usedCtrl = prevCtrl;
                    }

                }
            };
            visualizationModifierSettings.Changed += f;
            // The first build fills the new tab control and selects the current value before the
            // control is returned.
            this.RebuildTabs(visualizationModifierName, visualizationModifierSettings);
            return usedCtrl;
        }
        const string StaticEnv = "torneTec.Common.PropertyTreeView.ControlSelector.EnhancedControlSelector.DropDown";

        public override int NumberOfMenuItems(string visualizationModifierName, CommonDS.IProperty<string, object> visualizationModifierSettings)
        {
            // The tab strip contributes no menu items, and AddMenuItem adds none for it.
            if (visualizationModifierName == VisModCurrentSubstructure)
                return 0;
            else
                return defaultControlSelector(visualizationModifierSettings, visualizationModifierName).NumberOfMenuItems(visualizationModifierName, visualizationModifierSettings);
        }

        public override void AddMenuItem(object menu, bool isShared, string visualizationModifierName, CommonDS.IProperty<string, object> visualizationModifierSettings)
        {
            if (visualizationModifierName != VisModCurrentSubstructure)
                defaultControlSelector(visualizationModifierSettings, visualizationModifierName).AddMenuItem(menu, isShared, visualizationModifierName, visualizationModifierSettings);

        }



        #endregion
        /// <summary>
        /// Sets the tab control's width to its parent's width minus widthOffset: a parent 300 wide
        /// with offset 50 gives 250. Without a parent, or when the difference is 2 pixels or less,
        /// the width stays; setting it raises SizeChanged again, and that call then finds no
        /// difference.
        /// </summary>
        void RecalculateSize(SizeF constraint)
        {
            System.Windows.Forms.Control parent = tcrtl.Parent;
            int newWidth = parent != null ? parent.Size.Width - widthOffset : tcrtl.Width;
            if (parent != null && Math.Abs(tcrtl.Width - newWidth) > 2)
            {
                tcrtl.Width = newWidth;
            }
        }

        /// <summary>
        /// Tabs are reused by position: missing ones are created, and existing ones get the new
        /// icon key.
        /// </summary>
        void RebuildTabs(string visualizationModifierName, CommonDS.IProperty<string, object> visualizationModifierSettings)
        {
            //rebuild the tabs so that all substructures can be selected
            IEnumerable<ToStringWrapper<string>> substructures = visualizationModifierSettings.ValueTypeFunction.Apply(visualizationModifierName).Values.
                Cast<string>().Select(GetStringWrapper);
            // The current value is compared in localized form, since that is what tab texts hold.
            string selectedSubStructure = GetStringWrapper(visualizationModifierSettings.GetterFunction.Apply(visualizationModifierName) as string).ToString();
            int index = 0;
            int maxIndex = tcrtl.TabPages.Count;

            foreach (ToStringWrapper<string> wrapper in substructures)
            {
                string locName = wrapper.ToString();
                string iconKey = wrapper.Value;
                TabPage page;
                //if the tab is not already there create it
                if (maxIndex < index + 1)
                {
                    page = new TabPage
                    {
                        Text = locName,
                        ImageKey = iconKey,
                        Font = SystemFonts.MenuFont
                    };
                    tcrtl.TabPages.Add(page);
                    page.ImageKey = iconKey;
                }
                else //edit its text if necessary
                {
                    page = tcrtl.TabPages[index];
                    page.ImageKey = iconKey;
                    if (page.Text != locName)
                    {
                        // A page whose text changed is taken out of TabPages by clearing its
                        // parent, then inserted again at the same index with the new text.
                        page.Parent = null;
                        page.Text = locName;
                        tcrtl.TabPages.Insert(index, page);
                    }
                }
                if (locName == selectedSubStructure)
                {
                    tcrtl.SelectedTab = page;
                }
                index++;
            }

            //remove old tabs that are not required anymore
            for (int i = index; i < maxIndex; i++)
            {
                // Each removal shifts the next surplus page down to position index, so removing
                // there maxIndex - index times clears the tail: with 5 pages and 3 values,
                // position 3 is removed twice.
                tcrtl.TabPages.RemoveAt(index);
            }
            usedCtrl.Refresh();
        }
        /// <summary>
        /// Pairs the internal name, used as icon key and setter value, with its localized text
        /// under the key ("Substructure", name); ToString gives that text.
        /// </summary>
        private ToStringWrapper<string> GetStringWrapper(string subName)
        {
            string locName = GetLocalizedString(NTuple<string>.Create("Substructure", subName));

            return new ToStringWrapper<string>(subName, locName);

        }
        string GetLocalizedString(object obj)
        {
            // A result that is not a string becomes null.
            return CommonDS.Localization.Localize(obj, StaticEnv, null, "Text") as String;
        }

        /// <summary>
        /// usedCtrl is refreshed after each rebuild, and tcrtl is the tab control that RebuildTabs
        /// and RecalculateSize work on; both hold the latest one created, except while a Changed
        /// handler runs.
        /// </summary>
        Control usedCtrl;
        System.Windows.Forms.TabControl tcrtl;
        /// <summary>
        /// widthOffset is the space left for a right-docked default control; changing is set while
        /// a rebuild runs.
        /// </summary>
        int widthOffset;
        bool changing;
    }
}
