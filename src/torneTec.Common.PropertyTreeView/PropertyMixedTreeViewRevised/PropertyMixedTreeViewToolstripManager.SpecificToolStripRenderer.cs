/*
 * Paints split buttons so that one whose drop-down options are checked looks pressed, and works
 * out that checked state from the button's Tag or from its menu items.
 * OnRenderSplitButtonBackground fills the item, draws the divider in front of the arrow part and a
 * border, and then lets the base renderer paint. The Checked method caches the result of its scan
 * in the Tag as a Pair whose second element is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;
using torneTec.Common.TreeView;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    internal partial class PropertyMixedTreeViewToolstripManager<T>
    {
        #region Nested Type: SpecificToolStripRenderer

        /// <summary>
        ///     This class is used to set the correct checking appearance for toggle buttons which have a drop down menu.
        /// </summary>
        internal sealed class SpecificToolStripRenderer : ToolStripProfessionalRenderer
        {
            #region Protected overridden methods

            /// <inheritdoc />
            protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
            {
                // Items that are not split buttons get only the base rendering.
                var button = e.Item as ToolStripSplitButton;
                if (button != null)
                {
                    // The state comes from a Checked() extension call on the button, not from the
                    // Checked method below. It picks the pressed colors, or
                    // Control.DefaultBackColor, for both the fill and the lines.
                    var isChecked = button.Checked();

                    using (var brush = new SolidBrush(isChecked ? ColorTable.ButtonPressedHighlight : DefaultBackColor))
                    {
                        // Coordinates are relative to the item, so the fill starts at the origin
                        // and covers the whole item.
                        var rect = new Rectangle(Point.Empty, e.Item.Size);
                        e.Graphics.FillRectangle(brush, rect);
                    }

                    using (var pen = new Pen(isChecked ? ColorTable.ButtonPressedBorder : DefaultBackColor))
                    {
                        // x is the divider column just left of the arrow area. For example, a
                        // width of 32 with a DropDownButtonWidth of 11 gives x = 20.
                        var x = e.Item.Size.Width - button.DropDownButtonWidth - 1;
                        e.Graphics.DrawLine(pen, x, 0, x, e.Item.Size.Height);
                        // Width and height are reduced by one because DrawRectangle covers one
                        // pixel more than its size; this keeps the border inside the item.
                        e.Graphics.DrawRectangle(pen, 0, 0, e.Item.Size.Width - 1, e.Item.Size.Height - 1);
                    }
                }

                // The base renderer runs after the custom painting, so whatever it draws lands on
                // top.
                base.OnRenderSplitButtonBackground(e);
            }

            #endregion

            #region Internal methods

            /// <summary>
            ///     Determines if a split button is checked.
            /// </summary>
            /// <param name="button">
            ///     The split button.
            /// </param>
            /// <returns>
            ///     True if any drop down item (button) is checked, else false.
            /// </returns>
            /// <remarks>
            ///     Buttons without drop down items will always pass back false.
            /// </remarks>
            internal bool Checked(ToolStripSplitButton button)
            {
                // A Pair found in Tag is treated as the answer, and its First is returned without
                // looking at the items.
                var tag = button.Tag as Pair<bool, IEnumerable<int>>;
                if (tag != null)
                {
                    return tag.First;
                }

                var isChecked = false;
                for (var i = 0; i < button.DropDownItems.Count; i++)
                {
                    // Every drop-down item must be a ToolStripMenuItem; any other item type makes
                    // this cast throw.
                    var menuItem = (ToolStripMenuItem)button.DropDownItems[i];
                    if (menuItem.Checked)
                    {
                        isChecked = true;
                        break;
                    }
                }

                // The result is stored with a null second element, and later calls return it until
                // Tag is replaced.
                tag = new Pair<bool, IEnumerable<int>>(isChecked, null);
                button.Tag = tag;

                return isChecked;
            }

            #endregion
        }

        #endregion
    }
}
