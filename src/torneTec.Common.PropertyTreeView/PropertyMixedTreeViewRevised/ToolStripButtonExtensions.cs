/*
 * Reads and writes a checked flag for a split button, kept in the button's Tag as a Pair whose
 * First holds the flag; the getter fills the Tag from the drop-down items on first read, and the
 * setter overwrites the flag.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    internal static class ToolStripButtonExtensions
    {
        internal static bool Checked(this ToolStripSplitButton button)
        {
            var tag = button.Tag as Pair<bool, IEnumerable<int>>;
            // Once a Pair is in the Tag its First is returned as is, so later changes to the
            // drop-down items are not seen by this getter.
            if (tag != null) return tag.First;

            var checkedValue = false;
            for (var index = 0; index < button.DropDownItems.Count; index++)
            {
                // Every drop-down item must be a ToolStripMenuItem, or this cast throws
                // InvalidCastException.
                if (((ToolStripMenuItem)button.DropDownItems[index]).Checked)
                {
                    checkedValue = true;
                    break;
                }
            }
            tag = new Pair<bool, IEnumerable<int>>(checkedValue, null);
            button.Tag = tag;
            return checkedValue;
        }

        internal static void Checked(this ToolStripSplitButton button, bool value)
        {
            // Any Tag that is not such a Pair is replaced, so other data kept in Tag is lost; the
            // Second of a new Pair is null.
            button.Tag = button.Tag as Pair<bool, IEnumerable<int>> ?? new Pair<bool, IEnumerable<int>>(value, null);
            var tag = (Pair<bool, IEnumerable<int>>)button.Tag;
            tag.First = value;
            button.Tag = tag;
        }
    }
}
