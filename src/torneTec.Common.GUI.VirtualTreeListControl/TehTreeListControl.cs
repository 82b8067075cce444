/*
 * A base ListView for a tree-list control that subclasses complete. Its constructor is protected,
 * and its virtual members return neutral defaults until they are overridden: no image, normal
 * font, an empty automation name, never grayed out, and a ClearSelection that does nothing. It
 * registers the filter, data-access and editing flags as dependency properties so that styles and
 * bindings can use them, and it offers a generic search of the visual tree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class TehTreeListControl : ListView
    {
        public enum FindDirection
        {
            Next,
            Previous
        }

        public enum IncrementalSearchPopupMode
        {
            AlwaysShow,
            ShowOnlyOnChangeAndNavigation,
            NeverShow
        }

        public enum SearchMode
        {
            Incremental,
            Normal
        }

        /// <summary>
        /// Registered as attached, so it can be set on any element, while the IsFiltered property
        /// below reads and writes it on the control itself; the default is false.
        /// </summary>
        public static readonly DependencyProperty IsFilteredProperty = DependencyProperty.RegisterAttached
            (
                "IsFiltered",
                typeof(bool), typeof(TehTreeListControl), 
                new UIPropertyMetadata(false)
            );

        /// <summary>
        /// Attached like IsFiltered; data access counts as allowed unless this is set to false.
        /// </summary>
        public static readonly DependencyProperty AllowDataAccessProperty = DependencyProperty.RegisterAttached
            (
                "AllowDataAccess",
                typeof(bool),
                typeof(TehTreeListControl),
                new UIPropertyMetadata(true)
            );

        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register
            (
                "IsEditing",
                typeof(bool),
                typeof(TehTreeListControl),
                new FrameworkPropertyMetadata(false)
            );

        static TehTreeListControl()
        {
            // Points the default style lookup for this class at the TehTreeListControl type key;
            // the constructor handles subclasses.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata
                (
                    typeof(TehTreeListControl), 
                    new FrameworkPropertyMetadata(typeof(TehTreeListControl))
                );
        }

        private System.IntPtr windowOwnerHandle;

        protected TehTreeListControl()
        {
            // Builds a style for the runtime subclass that is based on the TehTreeListControl
            // resource, so derived controls inherit that style without declaring one of their own.
            // FindResource throws if no such resource can be reached.
            Style = new Style(GetType(), FindResource(typeof(TehTreeListControl)) as Style);
        }

        public bool IsFiltered
        {
            set { SetValue(IsFilteredProperty, value); }
            get { return (bool)GetValue(IsFilteredProperty); }
        }

        /// <summary>
        /// Walks the visual tree depth-first, yielding each match before its descendants and still
        /// descending below matches. For A with children B and C, where B has child D, the order
        /// tested is B, D, C. The walk is lazy, so the tree is read only as the caller iterates.
        /// </summary>
        public static IEnumerable<C> GetObjectOfTypeInVisualTree<C>(DependencyObject dpob) where C : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(dpob);

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(dpob, i);

                C child2 = child as C;

                if (child2 != null)
                {
                    yield return child2;
                }

                var children = GetObjectOfTypeInVisualTree<C>(child);

                if (children != null)
                {
                    foreach (var item in children)
                    {
                        yield return item;
                    }
                }
            }
        }

        public virtual BitmapImage GetImageByName(string iconName)
        {
            return null;
        }

        public SolidColorBrush AlternationRowColor1Brush { get; set; }

        public SolidColorBrush AlternationRowColor2Brush { get; set; }

        public System.IntPtr WindowOwnerHandle
        {
            get { return windowOwnerHandle; }
            set { windowOwnerHandle = value; }
        }

        public bool AllowDataAccess
        {
            set { SetValue(AllowDataAccessProperty, value); }
            get { return (bool)GetValue(AllowDataAccessProperty); }
        }

        public bool IsEditing
        {
            set { SetValue(IsEditingProperty, value); }
            get { return (bool)GetValue(IsEditingProperty); }
        }

        public virtual void ClearSelection()
        { }

        public virtual FontStyle GetFontStyle(object node)
        {
            return FontStyles.Normal;
        }

        public virtual string GetAutomationName(object node)
        {
            return string.Empty;
        }

        public virtual bool IsGrayedOut(INodeInfo node)
        {
            return false;
        }
    }
}
