/*
 * Tool bar panel that checks whether its last child carries the attached IsSearchControl flag. If
 * it does, the other children are laid out left to right at their desired widths and that last
 * child is pinned to the right edge. Otherwise the normal ToolBarPanel arrangement is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal class FilterToolBarPanel : ToolBarPanel
    {
        /// <summary>
        /// Registered with UIElement as owner and false as default. It is read through the
        /// DependencyObjectHelper overload, which also gives false for a null element value.
        /// </summary>
        public static readonly DependencyProperty IsSearchControlProperty =
            DependencyProperty.RegisterAttached("IsSearchControl", typeof(bool),
                typeof(UIElement), new FrameworkPropertyMetadata(false));

        public static void SetIsSearchControl(UIElement element, bool value)
        {
            element.SetValue(IsSearchControlProperty, value);
        }

        public static bool GetIsSearchControl(UIElement element)
        {
            return element.GetValue(IsSearchControlProperty, false);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var children = InternalChildren;
            var count = children.Count;
            if (count > 0)
            {
                var child = children[count - 1];
                if (!GetIsSearchControl(child))
                {
                    return base.ArrangeOverride(arrangeSize);
                }

                var rect = new Rect(arrangeSize);
                var width = 0d;
                // rect.X grows by the previous child's width before the new width is taken. For
                // example, widths 40 and 60 place the first two children at x=0 and x=40. The
                // height is the larger of the panel height and the child's desired height.
                for (var i = 0; i < count - 1; i++)
                {
                    child = children[i];
                    rect.X += width;
                    width = child.DesiredSize.Width;
                    rect.Width = width;
                    rect.Height = Math.Max(arrangeSize.Height, child.DesiredSize.Height);
                    child.Arrange(rect);
                }
                child = children[count - 1];
                width = child.DesiredSize.Width;
                // Counts from the right edge. For example, a panel width of 500 and a search width
                // of 120 start the search control at x=380.
                rect.X = arrangeSize.Width - width;
                rect.Width = width;
                rect.Height = Math.Max(arrangeSize.Height, child.DesiredSize.Height);
                child.Arrange(rect);
            }
            // The full arrange size is returned whatever the children need.
            return arrangeSize;
        }
    }
}
