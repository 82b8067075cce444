/*
 * Pins a GridView column's width to its FixedWidth value. Width is coerced to FixedWidth whatever
 * value is set, and changing FixedWidth runs that coercion again. The default NaN makes the column
 * auto-size, since GridViewColumn treats a NaN width as automatic.
 */
using System.Windows;
using System.Windows.Controls;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class GridViewColumnFixedWidth : GridViewColumn
    {
        public static readonly DependencyProperty FixedWidthProperty = DependencyProperty.Register
            (
                "FixedWidth", 
                typeof(double),
                typeof(GridViewColumnFixedWidth),
                new FrameworkPropertyMetadata(double.NaN, OnFixedWidthChanged)
            );

        static GridViewColumnFixedWidth()
        {
            // Registers only a coerce callback for Width on this type. Because the callback
            // ignores the base value, both a drag of the header gripper and an explicit Width
            // setting end up as FixedWidth.
            WidthProperty.OverrideMetadata
                (
                    typeof(GridViewColumnFixedWidth),
                    new FrameworkPropertyMetadata(null, OnCoerceWidth)
                );
        }

        public double FixedWidth
        {
            get { return (double)GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }
        }

        private static object OnCoerceWidth(DependencyObject o, object baseValue)
        {
            var columnHeader = o as GridViewColumnFixedWidth;

            if (columnHeader != null)
            {
                return columnHeader.FixedWidth;
            }

            return 0d;
        }

        private static void OnFixedWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var columnHeader = o as GridViewColumnFixedWidth;

            if (columnHeader != null)
            {
                // CoerceValue evaluates Width again through OnCoerceWidth, so a new FixedWidth
                // takes effect at once rather than at the next Width change.
                columnHeader.CoerceValue(WidthProperty);
            }
        }
    }
}
