/*
 * After every arrange pass, links each cell presenter in a GridView row to its column. The
 * presenter's Tag is set to the column, and for GridViewColumnInfo columns the cell's UI
 * Automation name becomes the column's UniqueId. The non-public InternalChildren and ActualIndex
 * properties are reached by reflection through GetPropertyValue.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class MyGridViewRowPresenter : GridViewRowPresenter
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            System.Windows.Size result = base.ArrangeOverride(arrangeSize);
            // This runs after the base arrange, so cells that were created or reordered during the
            // pass are tagged before the row is rendered.
            UpdateColumns();
            return result;
        }

        public void UpdateColumns()
        {
            GridViewColumnCollection columns = this.Columns;
            if (columns != null)
            {
                var list = GetPropertyValue(this, "InternalChildren") as UIElementCollection;
                if (list != null)
                {
                    foreach (GridViewColumn item in columns)
                    {
                        // ActualIndex gives the position of this column's cell among the
                        // presenter's children; cells that aren't ContentPresenters are skipped.
                        int index = Convert.ToInt32(GetPropertyValue(item, "ActualIndex"));
                        var contentPresenter = list[index] as ContentPresenter;
                        if (contentPresenter != null)
                        {
                            contentPresenter.Tag = item;
                            GridViewColumnInfo columnInfo = contentPresenter.Tag as GridViewColumnInfo;
                            if (columnInfo != null)
                            {
                                AutomationProperties.SetName(contentPresenter, columnInfo.ColumnInfo.UniqueId);
                            }
                        }
                    }
                }
            }
        }

        private static object GetPropertyValue(object obj, string propertyName)
        {
            // Reads an instance property of any visibility, by name, from the object's runtime
            // type.
            return obj.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(obj, null);
        }

        private static void SetPropertyValue(object obj, string propertyName, object value)
        {
            obj.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(obj, value, null);
        }
    }
}
