using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;


namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Extension methods for the root should be in the same namespace.
    /// Furthermore this seems to be the only place that works 
    /// as placing these methods in the model renders automatic extension type
    /// conversion not possible.
    /// </summary>
    public static class TreeListItemFinder
    {
        /// <summary>
        /// Searches depth first and returns the first match, looking at each child before its
        /// descendants; returns null if nothing matches.
        /// </summary>
        public static T FindVisualChild<T>(this Visual visual) where T : Visual
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
                if (child == null)
                    continue;

                T correctlyTyped = child as T;
                // A match is returned as it is, without searching below it.
                if (correctlyTyped != null)
                    return correctlyTyped;

                T descendent = FindVisualChild<T>(child);
                if (descendent != null)
                    return descendent;
            }

            return null;
        }

        public static List<T> FindVisualChilds<T>(this Visual visual) where T : Visual
        {
            // Never null; it is empty when nothing matches.
            List<T> result = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual child = VisualTreeHelper.GetChild(visual, i) as Visual;
                if (child == null)
                    continue;

                T correctlyTyped = child as T;
                if (correctlyTyped != null)
                    result.Add(correctlyTyped);

                result.AddRange(FindVisualChilds<T>(child));
            }

            return result;
        }
    }
}
