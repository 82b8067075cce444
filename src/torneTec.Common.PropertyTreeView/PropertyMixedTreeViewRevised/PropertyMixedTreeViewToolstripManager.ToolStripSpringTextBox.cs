/*
 * Lets a text box on a horizontal ToolStrip stretch over the width the other items leave free,
 * optionally capped at a maximum width. GetPreferredSize measures the owning strip each time
 * layout asks. It shares the free width among all such boxes on the strip and keeps the height the
 * base text box computes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;
using torneTec.Common.TreeView;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    internal partial class PropertyMixedTreeViewToolstripManager<T>
    {
        internal class ToolStripSpringTextBox : ToolStripTextBox
        {
            /// <summary>
            /// Upper bound for the preferred width; null means there is no cap. It is set by the
            /// second constructor or by MaxWidth.
            /// </summary>
            private int? wdthLimit;

            public ToolStripSpringTextBox() : base() { }

            public ToolStripSpringTextBox(int widthLimit)
            {
                this.wdthLimit = widthLimit;
            }
            /// <summary>
            /// Write-only: a later assignment replaces any limit given to the constructor.
            /// </summary>
            public int MaxWidth
            {
                set
                {
                    this.wdthLimit = value;
                }
            }
            #region Public override methods

            public override Size GetPreferredSize(Size constrainingSize)
            {
                // On the overflow menu or on a vertical strip there is no row to fill, so the
                // fixed default size is returned. Past this point Owner is read, so the box must
                // sit on a ToolStrip when layout runs.
                if (this.IsOnOverflow || this.Owner.Orientation == Orientation.Vertical)
                {
                    return DefaultSize;
                }

                var width = Owner.DisplayRectangle.Width;
                if (Owner.OverflowButton.Visible)
                {
                    // Take into account visible overflow button.
                    width = width - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;
                }

                var springs = 0;
                // Every item, this box included, is charged its horizontal margin. Only non-spring
                // items are also charged their width, because the spring boxes share what remains.
                foreach (ToolStripItem item in Owner.Items)
                {
                    // Ignore items on the overflow menu.
                    if (item.IsOnOverflow)
                    {
                        continue;
                    }

                    if (item is ToolStripSpringTextBox)
                    {
                        // Count the springs.
                        springs++;

                        // Subtract the space used by the item's margins.
                        width -= item.Margin.Horizontal;
                    }
                    else
                    {
                        // Subtract the space used by non-spring items.
                        width = width - item.Width - item.Margin.Horizontal;
                    }
                }

                // For example, 300 pixels left over and two spring boxes give 150 each; a single
                // spring takes all of it.
                if (springs > 1)
                {
                    // If there are multiple spring items, 
                    // divide the remaining width among them.
                    width = width / springs;
                }

                // Make sure the width is greater than or equal 
                // to the DefaultSize.
                if (width < DefaultSize.Width)
                {
                    width = DefaultSize.Width;
                }

                var preferredSize = base.GetPreferredSize(constrainingSize);
                // The cap is applied after the DefaultSize floor, so a limit below
                // DefaultSize.Width still wins. Example: a display width of 350, one 23-pixel
                // button with a 2-pixel margin, and this box with a 2-pixel margin leave 323; a
                // limit of 175 then yields 175.
                preferredSize.Width = wdthLimit == null ? width : Math.Min(width, wdthLimit.Value);
                return preferredSize;
            }

            #endregion
        }
    }
}
