using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.Common.MessageHandler.LogFileView
{
    /// <summary>
    /// XAML custom DependencyProperty implementation
    /// </summary>
    internal class DetailsTabularPanel : Panel
    {
        public static readonly DependencyProperty ValueWidthProperty = DependencyProperty.Register(
            nameof(ValueWidth),
            typeof(double),
            typeof(DetailsTabularPanel),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsMeasure), new ValidateValueCallback(IsWidthValid));

        /// <summary>
        /// Accepts NaN, meaning the width is taken from the measured values, or a finite width of
        /// zero or more. Both infinities and negative values are rejected.
        /// </summary>
        private static bool IsWidthValid(object value)
        {
            double width = (double) value;
            return double.IsNaN(width) || (width >= 0) && !double.IsPositiveInfinity(width);
        }

        [TypeConverter(typeof(System.Windows.LengthConverter))]
        public double ValueWidth
        {
            get { return torneTec.Common.MessageHandler.Utilities.DependencyObjectHelper.GetValue(this,ValueWidthProperty,0); }
            set { SetValue(ValueWidthProperty, value); }
        }

        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            UIElementCollection children = InternalChildren;
            int count = children.Count;

            // If we didn't receive children, we have nothing to measure.
            if (count == 0)
            {
                return new Size(0, 0);
            }

            // Width of a label-/value pair (column) restricted by its minimal value but if NaN the constraint.
            double columnWidth = ValueWidth;
            if (double.IsNaN(columnWidth))
            {
                // With no fixed width, a value gets the full available width, which may be
                // positive infinity.
                columnWidth = constraint.Width;
            }
            else if (!double.IsNaN(constraint.Width))
            {
                // A fixed width is capped at the available width so a value is never measured
                // wider than the panel.
                columnWidth = Math.Min(columnWidth, constraint.Width);
            }

            Size columnConstraint = new Size(columnWidth, constraint.Height);

            // Measure the UI-Elements based on the calculated constraints.
            for (int i = 0; i < count; i++)
            {
                // Children are taken in pairs and the loop advances two per pass. Labels are
                // measured against the whole constraint, values only against the column width. An
                // odd last child is a label without a value.
                children[i]?.Measure(constraint);
                i++;

                if (i < count)
                {
                    children[i]?.Measure(columnConstraint);
                }
            }

            // Find out how many columns can be placed next to each other.
            // Rebuild the size of a column by the determined sizes of the UI-Elements.
            GetItemSize(out double labelWidth, out double valueWidth, out double itemHeight);

            // This is the number of label/value pairs, rounded up, e.g. 5 children give 3 pairs.
            int columns = (count + 1) / 2;
            double colWidth = labelWidth + valueWidth;
            double colsPerRow = columns;

            // Adjust the columns per row if the rows required are greater than the available control height.
            if (!double.IsNaN(constraint.Height) && itemHeight * columns > constraint.Height)
            {
                // This is only reached when itemHeight is above zero, because the product exceeds
                // a non-negative finite height, so the division is defined. With infinite height
                // all pairs stay in one column. Max keeps at least one pair per column. For
                // example, 5 pairs of height 20 in height 50 give 2 per column, so the desired
                // size is 3 column widths by 40.
                colsPerRow = Math.Max(Math.Floor(constraint.Height / itemHeight), 1);
            }

            // Return the total size of the control half the item height determined above.
            return new Size(colWidth * Math.Ceiling(columns / colsPerRow), itemHeight * colsPerRow);
        }

        // This helper method returns the maximum values for the width of the label and the value as well as the height
        // of a cell with respect to both, the label and the value as property.
        private void GetItemSize(out double labelWidth, out double valueWidth, out double itemHeight)
        {
            // Starting at zero makes a panel whose children are all null report a zero item size.
            itemHeight = 0;
            labelWidth = 0;
            valueWidth = 0;

            UIElementCollection children = InternalChildren;
            int count = children.Count;

            for (int i = 0; i < count; i++)
            {
                // Even-indexed elements are treated as label and odd-indexed ones as their respective value.
                UIElement element = children[i];
                // A null child adds nothing to the maxima but still uses its slot in the pair
                // order.
                if (element != null)
                {
                    labelWidth = Math.Max(labelWidth, element.DesiredSize.Width);
                    itemHeight = Math.Max(itemHeight, element.DesiredSize.Height);
                }

                i++;
                if (i < count)
                {
                    UIElement uiElement = children[i];
                    if (uiElement != null)
                    {
                        valueWidth = Math.Max(valueWidth, uiElement.DesiredSize.Width);
                        itemHeight = Math.Max(itemHeight, uiElement.DesiredSize.Height);
                    }
                }
            }

            // If fixed, the value width is provided.
            double width  = ValueWidth;
            // A fixed ValueWidth replaces the measured maximum, so every value cell gets exactly
            // that width.
            if (!double.IsNaN(width))
            {
                valueWidth = width;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            UIElementCollection children = InternalChildren;
            int count = children.Count;

            // If we didn't receive children, we can't align anything.
            if (count == 0)
            {
                return finalSize;
            }

            // Determine the the size of a label, value and a row plus the total width by analyzing
            // the width and height of the all items,  even/odd-indexed UI-Elements represent
            // label and value respectively.
            GetItemSize(out double labelWidth, out double valueWidth, out double itemHeight);

            // Left and right corner of a column determined by the label and value widths.
            double colWidth = labelWidth + valueWidth;

            // Left and right corner of a row determined by the label and/or value widths.
            Rect rcLabel = new Rect(new Point(0, 0), new Size(labelWidth, itemHeight));
            Rect rcValue = new Rect(new Point(labelWidth, 0), new Size(valueWidth, itemHeight));

            // Item arrangement, a UI-Element is a label or a value based on its index (even or odd value),
            // labels are right aligned and values are left aligned.
            for (int i = 0; i < count; i++)
            {
                // Even-indexed elements are treated as label.
                UIElement element = children[i];
                if (element != null)
                {
                    // Overall label arrangement, the width of the label must always match the designated label
                    // width whereas all other UI-Elements don't and thus must be aligned.
                    double dx = labelWidth - element.DesiredSize.Width;
                    // A label narrower than the label column is shifted right so its right edge
                    // meets the value cell. The shift is undone afterwards so the next row starts
                    // at the column's left edge.
                    if (dx > 0)
                    {
                        // Move the row's UI-Element to the right by the delta difference gained.
                        rcLabel.Offset(dx, 0);
                        element.Arrange(rcLabel);

                        // Restore the row's UI-Element to the original position.
                        rcLabel.Offset(-dx, 0);
                    }
                    else
                    {
                        element.Arrange(rcLabel);
                    }
                }

                // Odd-indexed elements are treated as their respective values.
                i++;
                if (i < count)
                {
                    // The value is placed even when its label is null, so pairs keep their rows.
                    children[i]?.Arrange(rcValue);
                }

                // Shift the row (label and value) down to the next line, or start a new column at the top
                // if the next line would exceed the available height.
                if (rcLabel.Bottom + itemHeight <= finalSize.Height)
                {
                    // The first pair of each column is always placed, even when it is taller than
                    // finalSize.
                    rcLabel.Offset(0, itemHeight);
                    rcValue.Offset(0, itemHeight);
                }
                else
                {
                    // Move columns to the right by the total width which is the sum of an item's label and value width.
                    rcLabel.Offset(colWidth, -rcLabel.Top);
                    // Subtracting Top sends the next pair back to y = 0 at the top of the next
                    // column.
                    rcValue.Offset(colWidth, -rcValue.Top);
                }
            }

            return finalSize;
        }
    }
}
