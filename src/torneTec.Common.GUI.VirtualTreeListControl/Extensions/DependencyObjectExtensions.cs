using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace torneTec.Common.GUI.VirtualTreeListControl.Extensions
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// The element itself or its nearest parent of a type, through the visual tree and, for
        /// content elements such as a Run, the logical tree; null when there is none.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            var current = child;
            while (current != null && !(current is T))
            {
                current = GetParent(current);
            }
            return current as T;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            if (child is Visual || child is Visual3D)
            {
                return VisualTreeHelper.GetParent(child) ?? LogicalTreeHelper.GetParent(child);
            }
            if (child is ContentElement contentElement)
            {
                return ContentOperations.GetParent(contentElement) ?? LogicalTreeHelper.GetParent(child);
            }
            return LogicalTreeHelper.GetParent(child);
        }
    }
}
