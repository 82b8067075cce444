using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.BasicDotNetControls.ToolStripSplitButtonCustomizer
{
    public sealed partial class ToolStripSplitButtonCustomizer<TSource>
    {
        /// <summary>
        /// Initializes a new instance: fills the drop-down of the split button with the items and
        /// keeps it open while items are clicked; <see cref="CheckStateProperty"/> gives and sets
        /// the check state of a source item.
        /// </summary>
        /// <param name="toolStripSplitButton">The split button which is customized.</param>
        /// <param name="dropDownItems">The drop-down items with their check state and name.</param>
        /// <param name="dynamicEnvironment">The dynamic environment used for localization.</param>
        /// <param name="comparer">Compares the source items.</param>
        public ToolStripSplitButtonCustomizer(ToolStripSplitButton toolStripSplitButton, IEnumerable<Tuple<TSource, bool, string>> dropDownItems, string dynamicEnvironment, IEqualityComparer<TSource> comparer)
        {
            this.toolStripSplitButton = toolStripSplitButton;
            this.dynamicEnvironment = dynamicEnvironment;
            this.comparer = comparer ?? EqualityComparer<TSource>.Default;
            this.trueFalseEnumerable = new[] { true, false };
            checkStateProperty = new SimpleProperty<TSource, bool>();
            checkStateProperty.SetGetterFunction(new Functor<TSource, bool>(IsItemChecked));
            checkStateProperty.SetSetterFunction(new Functor<Pair<TSource, bool>, bool>(SetItemChecked));
            toolStripSplitButton.ButtonClick += this.ToolStripSplitButtonOnButtonClick;
            toolStripSplitButton.DropDown.Closing += DropDownOnClosing;
            toolStripSplitButton.DropDown.Closed += this.DropDownOnClosed;
            this.InitializeDropDownItems(dropDownItems);
        }

        private bool SetItemChecked(Pair<TSource, bool> itemAndState)
        {
            ToolStripMenuItem item = toolStripSplitButton.DropDownItems.Cast<ToolStripMenuItem>().Skip(1)
                .FirstOrDefault(i => this.comparer.Equals((TSource)i.Tag, itemAndState.First));
            if (item == null)
            {
                return false;
            }
            item.Checked = itemAndState.Second;
            this.UpdateAllItemsItemCheckState(itemAndState.Second);
            this.RaiseEvent(true);
            return true;
        }
    }

    /// <summary>
    /// The check state of a split button, which has none of its own; <see cref="DSToolStripRenderer"/> paints it.
    /// </summary>
    public static class ToolStripSplitButtonExtensions
    {
        private static readonly ConditionalWeakTable<ToolStripSplitButton, StrongBox<bool>> checkedStates =
            new ConditionalWeakTable<ToolStripSplitButton, StrongBox<bool>>();

        public static bool Checked(this ToolStripSplitButton button)
        {
            StrongBox<bool> state;
            return checkedStates.TryGetValue(button, out state) && state.Value;
        }

        public static void Checked(this ToolStripSplitButton button, bool value)
        {
            checkedStates.GetOrCreateValue(button).Value = value;
            button.Invalidate();
        }
    }
}
