using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;

namespace torneTec.Common.BasicDotNetControls.ToolStripSplitButtonCustomizer
{
    /// <summary>
    /// Provides <see cref="ToolStripSplitButton"/> and <see cref="ToolStripMenuItem"/> specific properties and functions.<br/>
    /// Thus the <see cref="ToolStripSplitButton"/> acts as a drop-down with check items, where it is possible to select multiple items.<see cref="TSource"/> has to be an
    /// <see cref="Object"/> and needs to be paired with a unique <see cref="String"/>-id. Currently the viewable string is equal to that id.<br/>
    /// To receive changed values use the property <see cref="CheckStateProperty"/>.<br/> 
    /// <para>
    /// <threadsafe>
    /// This class is generally not thread safe. This can only be ensured if the users
    /// of the specific methods ensure that their access is done in a thread safe manner.
    /// </threadsafe>
    /// </para>
    /// </summary>
    public sealed partial class ToolStripSplitButtonCustomizer<TSource>
    {
        /// <summary>
        /// Serves both as the default text and as a localization key for the caption and the
        /// tooltip.
        /// </summary>
        private const string SelectedDropDownItems = "selected drop-down items";
        private const string StaticEnv = "BasicDotNetControls.ToolStripSplitButtonCustomizer";

        private readonly SimpleProperty<TSource, bool> checkStateProperty;
        private readonly IEqualityComparer<TSource> comparer;
        private readonly string dynamicEnvironment;
        private readonly ToolStripSplitButton toolStripSplitButton;
        /// <summary>
        /// The drop-down relies on a fixed layout: index 0 is always the select-all item, and items
        /// 1 to n hold TSource values in their Tag.
        /// </summary>
        private readonly IEnumerable<bool> trueFalseEnumerable;

        /// <summary>
        /// Access to the property which is raised if the check state of a <see cref="ToolStripMenuItem"/> changes.
        /// </summary>
        public IProperty<TSource, bool> CheckStateProperty => checkStateProperty;

        /// <summary>
        /// Initializes the specified <see cref="TSource"/> <see cref="ToolStripItem"/> with the check state.
        /// </summary>
        /// <param name="listItems">
        ///     Tuple.Item1: value of <see cref="TSource"/> paired with name to identify.<br/>
        ///     Tuple.Item2: check state.<br/>
        ///     Tuple.Item3: name of the drop-down item.
        /// </param>
        public void InitializeDropDownItems(IEnumerable<Tuple<TSource, bool, string>> listItems)
        {
            // Removing the old items first also unhooks their click handlers before they are
            // disposed.
            ClearDropDown();

            // Create a special drop-down item to either select all or deselect all
            string textCaption = LocalizeAs("Caption", "(select all)");
            // The caption text is also used as Name, so a source item with the same name cannot be
            // told apart by name.
            ToolStripMenuItem all = new ToolStripMenuItem(textCaption)
                                    {
                                        AccessibleName = textCaption,
                                        CheckState = CheckState.Unchecked,
                                        Name = textCaption
                                };
            all.Click += this.AllItemsOnClick;
            toolStripSplitButton.DropDownItems.Add(all);

            IList<int> checkedItemsIndex = new List<int>();
            foreach (Tuple<TSource, bool, string> item in listItems)
            {
                // checkedIndex = drop-down index in ascending order, which are initialized as checked
                ToolStripMenuItem dropDownItem = new ToolStripMenuItem(item.Item3)
                                                 {
                                                     AccessibleName = item.Item3,
                                                     Checked = item.Item2,
                                                     CheckState = item.Item2 ? CheckState.Checked : CheckState.Unchecked,
                                                     Name = item.Item3,
                                                     Tag = item.Item1
                                                 };
                dropDownItem.Click += this.ItemOnClick;
                toolStripSplitButton.DropDownItems.Add(dropDownItem);
                if (item.Item2)
                {
                    // Count minus 2 turns the drop-down index into a zero-based source index,
                    // because the select-all item occupies index 0.
                    checkedItemsIndex.Add(toolStripSplitButton.DropDownItems.Count - 2);
                }
            }
            // Select-all shows checked when every item is checked, indeterminate when only some
            // are, unchecked when none are; an empty list leaves it unchecked.
            if (checkedItemsIndex.Count == 0)
            {
                all.CheckState = CheckState.Unchecked;
            }
            else if (checkedItemsIndex.Count == (toolStripSplitButton.DropDownItems.Count - 1))
            {
                all.CheckState = CheckState.Checked;
            }
            else
            {
                all.CheckState = CheckState.Indeterminate;
            }

            bool isChecked = all.CheckState != CheckState.Unchecked;
            // Checked(bool) is an extension method that sets the split button's own check state,
            // which DSToolStripRenderer reads when painting.
            toolStripSplitButton.Checked(isChecked);

            this.UpdateButtonTextAndTooltip(checkedItemsIndex);

            // The initial selection is stored in the drop-down's Tag; later snapshots go into the
            // button's Tag, which is read first.
            toolStripSplitButton.DropDown.Tag =
                Tuple.Create(isChecked, checkedItemsIndex.AsEnumerable());
            toolStripSplitButton.Tag = null;
        }

        private void AllItemsOnClick(object sender, EventArgs args)
        {
            ToolStripMenuItem allItem = (ToolStripMenuItem)sender;
            bool checkAll;
            // Only a fully checked select-all clears everything; unchecked or indeterminate checks
            // all items.
            switch (allItem.CheckState)
            {
                case CheckState.Checked:
                    checkAll = false;
                    break;
                case CheckState.Unchecked:
                    checkAll = true;
                    break;
                case CheckState.Indeterminate:
                    checkAll = true;
                    break;
                default:
                    checkAll = true;
                    break;
            }
            allItem.CheckState = checkAll ? CheckState.Checked : CheckState.Unchecked;

            // Skip(1) skips the select-all item; every other item must be a ToolStripMenuItem, or
            // the cast throws.
            foreach (ToolStripMenuItem item in toolStripSplitButton.DropDownItems.Cast<ToolStripMenuItem>().Skip(1))
            {
                item.Checked = checkAll;
            }
        }

        private void ClearDropDown()
        {
            ToolStripItemCollection itemCollection = toolStripSplitButton.DropDownItems;
            // Counting down keeps the remaining indices valid while items are removed.
            for (int i = itemCollection.Count - 1; i >= 0; --i)
            {
                ToolStripItem dropDownItem = itemCollection[i];
                // Index 0 holds the select-all item, which carries a different handler from the
                // regular items.
                if (i == 0)
                {
                    dropDownItem.Click -= this.AllItemsOnClick;
                }
                else
                {
                    dropDownItem.Click -= this.ItemOnClick;
                }
                itemCollection.RemoveAt(i);
                dropDownItem.Dispose();
            }
        }

        private static void DropDownOnClosing(object sender, ToolStripDropDownClosingEventArgs args)
        {
            //Don't close the drop down when one item is clicked.
            if (args.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                // Cancelling keeps the list open so that several items can be toggled in one go.
                args.Cancel = true;
            }
        }

        private void DropDownOnClosed(object sender, ToolStripDropDownClosedEventArgs args)
        {
            // A keyboard close, such as Escape, restores the selection from before the drop-down
            // opened; any other close commits it.
            if (args.CloseReason == ToolStripDropDownCloseReason.Keyboard)
            {
                this.ResetPreviousCheckState(toolStripSplitButton);
            }
            else
            {
                this.RaiseEvent(true);
            }
        }

        private IEnumerable<bool> GetItemsCheckedState()
        {
            return toolStripSplitButton.DropDownItems.Cast<ToolStripMenuItem>().Skip(1).Select(item => item.Checked);
        }

        private IEnumerable<TSource> GetItemsWithCheckedState(bool value)
        {
            foreach (ToolStripMenuItem item in toolStripSplitButton.DropDownItems.Cast<ToolStripMenuItem>().Skip(1))
            {
                if (item.Checked == value)
                {
                    // The cast works because InitializeDropDownItems stores the TSource value in
                    // each item's Tag.
                    yield return (TSource)item.Tag;
                }
            }
        }

        private bool IsItemChecked(TSource x)
        {
            // Matches with the comparer given at construction, so equality does not have to mean
            // the same reference.
            return GetItemsWithCheckedState(true).Contains(x, this.comparer);
        }

        private void ItemOnClick(object sender, EventArgs eventArgs)
        {
            ToolStripMenuItem itemTriggered = (ToolStripMenuItem)sender;
            // The new state is read from the item itself, which the select-all state then follows.
            bool newState = !itemTriggered.Checked;
            itemTriggered.Checked = newState;

            this.UpdateAllItemsItemCheckState(newState);
        }

        private String LocalizeAs(string prop, object input, params object[] args)
        {
            return Localization.Localize(input, StaticEnv, dynamicEnvironment, prop, args).ToString();
        }

        private void RaiseEvent(bool check)
        {
            IList<int> checkedItemsIndex = new List<int>();
            for (int i = 1; i < toolStripSplitButton.DropDownItems.Count; i++)
            {
                if (((ToolStripMenuItem)toolStripSplitButton.DropDownItems[i]).Checked)
                {
                    // Source indices are zero-based, one less than their drop-down index.
                    checkedItemsIndex.Add(i - 1);
                }
            }

            if (check)
            {
                // The last committed snapshot is compared first; the initial one in DropDown.Tag
                // is the fallback before anything has been committed.
                IEnumerable<int> previousCheckState = ((Tuple<bool, IEnumerable<int>>)toolStripSplitButton.Tag)?.Item2;
                if (previousCheckState == null)
                {
                    previousCheckState = ((Tuple<bool, IEnumerable<int>>)toolStripSplitButton.DropDown.Tag)?.Item2;
                }
                // If the selection is unchanged, nothing is updated and no event is raised.
                if (previousCheckState != null && checkedItemsIndex.SequenceEqual(previousCheckState))
                {
                    return;
                }
            }

            this.UpdateButtonTextAndTooltip(checkedItemsIndex);

            // Stored with the same tuple shape as the initial snapshot, so both readers can cast
            // the Tag the same way.
            toolStripSplitButton.Tag = Tuple.Create(checkedItemsIndex.Count > 0, checkedItemsIndex.AsEnumerable());

            checkStateProperty.RaiseEvent(null);
        }

        /// <summary>
        /// Resets the previous <see cref="Tuple{T1,T2}.Item2"/> stored in the tag check state of
        /// <see cref="ToolStripItem"/> in the goal to have the latest check state of these item. 
        /// <example>
        /// E.g. <remarks>check, uncheck 1, uncheck 2, close => reset to check</remarks>
        /// </example>
        /// </summary>
        /// <param name="button"></param>
        private void ResetPreviousCheckState(ToolStripSplitButton button)
        {
            IEnumerable<int> previousCheckState = ((Tuple<bool, IEnumerable<int>>)button.Tag)?.Item2;
            if (previousCheckState == null)
            {
                previousCheckState = ((Tuple<bool, IEnumerable<int>>)button.DropDown.Tag)?.Item2;
            }
            if (previousCheckState == null)
            {
                return;
            }

            int previousCheckStateIndex = -1;
            using (IEnumerator<int> enumerator = previousCheckState.GetEnumerator())
            {
                // Walks the source items once, moving the enumerator forward only after passing
                // the last checked index; this assumes the stored indices are in ascending order.
                for (int i = 0; i < button.DropDownItems.Count - 1; i++)
                {
                    if (previousCheckStateIndex < i && enumerator.MoveNext())
                    {
                        previousCheckStateIndex = enumerator.Current;
                    }
                    // An item is checked only when it matches the checked index currently held.
                    bool buttonChecked = i == previousCheckStateIndex;
                    ((ToolStripMenuItem)button.DropDownItems[i + 1]).Checked = buttonChecked;
                }
            }

            // -1 means the stored snapshot had no checked index, so select-all is passed false.
            this.UpdateAllItemsItemCheckState(previousCheckStateIndex != -1);
        }

        private void ToolStripSplitButtonOnButtonClick(object sender, EventArgs e)
        {
            ToolStripSplitButton button = (ToolStripSplitButton)sender;

            // If select-all is unchecked, a click on the button checks every item including
            // select-all; otherwise it unchecks all of them.
            bool checkStateIndeterminate = ((ToolStripMenuItem)button.DropDownItems[0]).CheckState == CheckState.Unchecked;
            foreach (ToolStripMenuItem item in button.DropDownItems.Cast<ToolStripMenuItem>())
            {
                item.CheckState = checkStateIndeterminate ? CheckState.Checked : CheckState.Unchecked;
            }

            // With the drop-down open, the closed handler takes care of raising the event, so it
            // is raised here only when the list is closed.
            if (!button.DropDown.Visible)
            {
                this.RaiseEvent(false);
            }
        }

        private void UpdateAllItemsItemCheckState(bool value)
        {
            ToolStripMenuItem allItem = (ToolStripMenuItem)toolStripSplitButton.DropDownItems[0];
            // True when at least one item differs from the given value, so a mix of states ends up
            // as Indeterminate.
            bool allItemsUniform = this.GetItemsCheckedState().Any(b => !b.Equals(value));
            if (value)
            {
                if (!allItemsUniform)
                {
                    allItem.CheckState = CheckState.Checked;
                    allItem.Invalidate();
                    return;
                }
            }
            else if (!allItemsUniform)
            {
                allItem.CheckState = CheckState.Unchecked;
                allItem.Invalidate();
                return;
            }

            allItem.CheckState = CheckState.Indeterminate;
            allItem.Invalidate();
        }

        private void UpdateButtonTextAndTooltip(ICollection<int> checkedIndices)
        {
            // The tooltip lists the names of the checked items, e.g. "A, C", or a localized
            // fallback when none is checked.
            string description = checkedIndices.Count == 0 ? this.LocalizeAs("Text", "None selected") : this.LocalizeAs("Description", SelectedDropDownItems, string.Join(", ", checkedIndices.Select(i => toolStripSplitButton.DropDownItems[i + 1].Name)));
            // The caption gets the count of checked items and the total count, which excludes the
            // select-all item, e.g. 2 of 5.
            string textComponent = this.LocalizeAs("Caption", SelectedDropDownItems, checkedIndices.Count, toolStripSplitButton.DropDownItems.Count - 1);
            toolStripSplitButton.ToolTipText = description;
            toolStripSplitButton.Text = textComponent;
        }

        /// <summary>
        /// Initializes a new instance which compares the <see cref="TSource"/> values with their default equality comparer.
        /// </summary>
        /// <param name="toolStripSplitButton">The split button which is customized.</param>
        /// <param name="dropDownItems">The drop-down items with their check state and name.</param>
        /// <param name="dynamicEnvironment">The dynamic environment used for localization.</param>
        public ToolStripSplitButtonCustomizer(ToolStripSplitButton toolStripSplitButton, IEnumerable<Tuple<TSource, bool, string>> dropDownItems, string dynamicEnvironment)
            : this(toolStripSplitButton, dropDownItems, dynamicEnvironment, EqualityComparer<TSource>.Default)
        {
        }

        private IEnumerable<TSource> GetSourceItems() => toolStripSplitButton.DropDownItems.Cast<ToolStripMenuItem>().Skip(1).Select(item => (TSource)item.Tag);

        private IEnumerable<bool> GetTrueFalseValues() => trueFalseEnumerable;
    }
}
