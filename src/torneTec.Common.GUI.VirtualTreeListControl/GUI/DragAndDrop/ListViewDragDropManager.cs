using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using torneTec.Common.GUI.VirtualTreeListControl.Extensions;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI.DragAndDrop
{
    /// <summary>
    /// Starts a drag from the rows of a list view: a press on a row and a move beyond the system's
    /// drag distance ask <see cref="PrepareDragAndDropData"/> for the data and its effects.
    /// </summary>
    public class ListViewDragDropManager
    {
        private readonly ListView listView;
        private Point? startPoint;

        public ListViewDragDropManager(ListView listView)
        {
            this.listView = listView;
            listView.PreviewMouseLeftButtonDown += ListViewOnPreviewMouseLeftButtonDown;
            listView.PreviewMouseMove += ListViewOnPreviewMouseMove;
            listView.PreviewMouseLeftButtonUp += (sender, e) => startPoint = null;
        }

        public event Func<object, DragInfoObject> PrepareDragAndDropData;

        /// <summary>
        /// The drag shows no adorner of the dragged rows; the system's drag cursor only.
        /// </summary>
        public bool ShowDragAdorner { get; set; }

        /// <summary>
        /// The first element below parent, depth first, of a type and with a name.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            if (parent == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && element.Name == childName)
                {
                    return element;
                }
                var found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private void ListViewOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            bool onRow = source.TryFindParent<ListViewItem>() != null;
            startPoint = onRow && source.TryFindParent<TextBox>() == null ? e.GetPosition(listView) : (Point?)null;
        }

        private void ListViewOnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (startPoint == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            var distance = e.GetPosition(listView) - startPoint.Value;
            if (Math.Abs(distance.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(distance.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            startPoint = null;
            var dragInfo = PrepareDragAndDropData?.Invoke(this);
            if (dragInfo?.DragData != null)
            {
                DragDrop.DoDragDrop(listView, dragInfo.DragData, (DragDropEffects)dragInfo.AllowedEffects);
            }
        }
    }
}
