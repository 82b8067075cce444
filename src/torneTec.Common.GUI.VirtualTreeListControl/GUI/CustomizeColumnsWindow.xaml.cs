/*
 * Dialog for reordering columns and switching their visibility, driven by a ListView bound to a
 * private copy of the caller's column list. Move buttons reorder only that copy, while Show and
 * Hide write IsVisible straight onto the shared IColumn objects as soon as they are clicked. Every
 * selection change refreshes the button states and moves keyboard focus into the row's
 * "TextBoxWidth" box. The OK and Cancel buttons only set DialogResult, so the caller reads Columns
 * afterwards to pick up the new order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public partial class CustomizeColumnsWindow : Window
    {
        #region Constants and Fields

        /// <summary>
        /// Filled from the constructor argument, so reordering changes this collection and not the
        /// caller's list.
        /// </summary>
        private readonly ObservableCollection<IColumn> columns = new ObservableCollection<IColumn>();
        /// <summary>
        /// Set only around the RemoveAt/Insert pair of a move, so the selection events that pair
        /// raises are ignored.
        /// </summary>
        private bool                                   preventUpdate;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The items are added before ItemsSource is set, so the ListView shows the full list from
        /// the start.
        /// </summary>
        public CustomizeColumnsWindow(List<IColumn> columnInfos)
        {
            this.InitializeComponent();

            foreach (var columnInfo in columnInfos)
            {
                this.Columns.Add(columnInfo);
            }

            this.ListColumns.ItemsSource = this.Columns;
        }

        #endregion

        #region Public Properties

        public ObservableCollection<IColumn> Columns
        {
            get
            {
                return this.columns;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Depth-first search of the visual tree for the first element whose runtime type equals
        /// type exactly (subclasses do not match) and whose Name equals name. It returns null when
        /// nothing matches.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type, string name)
        {
            if (element == null)
            {
                return null;
            }

            if (element.GetType() == type)
            {
                if (element is FrameworkElement fe && fe.Name == name)
                {
                    return fe;
                }
            }

            Visual foundElement = null;
            if (element is FrameworkElement feVisual)
            {
                // Applying the template first creates the template's children, so a row that has
                // not been rendered yet can still be searched.
                feVisual.ApplyTemplate();
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                foundElement = GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type, name);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Selecting row 0 on each activation raises SelectionChanged, which sets up the buttons
        /// and focuses the width box for the first column.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            this.ListColumns.SelectedIndex = 0;
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ButtonHideClick(object sender, RoutedEventArgs e)
        {
            // Every selected row is hidden, but the buttons are refreshed only from the row at
            // SelectedIndex.
            foreach (IColumn columnInfo in this.ListColumns.SelectedItems)
            {
                columnInfo.IsVisible = false;
            }

            if (this.ListColumns.SelectedIndex >= 0)
            {
                this.UpdateButtonStatus(this.Columns[this.ListColumns.SelectedIndex]);
            }
        }

        private void ButtonMoveDownClick(object sender, RoutedEventArgs e)
        {
            var selectionIndex = this.ListColumns.SelectedIndex;
            // The last column cannot move down, and nothing moves while no row is selected.
            if (selectionIndex >= 0 && selectionIndex + 1 < this.Columns.Count)
            {
                var column = this.Columns[selectionIndex];
                // RemoveAt drops the moved item from the selection. The flag stops the handler
                // from refreshing buttons or focus in that in-between state; the final
                // SelectedIndex assignment then raises a normal change. For example, with row 2 of
                // 5 selected, the column is re-inserted at 3 and row 3 becomes selected.
                this.preventUpdate = true;
                this.Columns.RemoveAt(selectionIndex);
                this.Columns.Insert(selectionIndex + 1, column);
                this.preventUpdate = false;
                this.ListColumns.SelectedIndex = selectionIndex + 1;
            }
        }

        private void ButtonMoveUpClick(object sender, RoutedEventArgs e)
        {
            var selectionIndex = this.ListColumns.SelectedIndex;
            // Row 0 has no row above it, and -1 (nothing selected) fails the test as well.
            if (selectionIndex > 0)
            {
                var column = this.Columns[selectionIndex];
                this.preventUpdate = true;
                this.Columns.RemoveAt(selectionIndex);
                this.Columns.Insert(selectionIndex - 1, column);
                this.preventUpdate = false;
                this.ListColumns.SelectedIndex = selectionIndex - 1;
            }
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void ButtonShowClick(object sender, RoutedEventArgs e)
        {
            foreach (IColumn columnInfo in this.ListColumns.SelectedItems)
            {
                columnInfo.IsVisible = true;
            }

            if (this.ListColumns.SelectedIndex >= 0)
            {
                this.UpdateButtonStatus(this.Columns[this.ListColumns.SelectedIndex]);
            }
        }

        private void ListColumns_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly added item is used when several rows change at once.
            if (!this.preventUpdate && e.AddedItems.Count > 0)
            {
                var newSelectedItem = (IColumn) e.AddedItems[0];
                this.UpdateButtonStatus(newSelectedItem);
                // The container can be null when the row has not been generated, and in that case
                // nothing is focused.
                if (this.ListColumns.ItemContainerGenerator.ContainerFromIndex(
                        this.ListColumns.SelectedIndex) is ListViewItem containerItem
                    && GetDescendantByType(
                           containerItem,
                           typeof(TextBox),
                           "TextBoxWidth") is TextBox textBox)
                {
                    FocusHelper.Focus(textBox);
                }
            }
        }

        /// <summary>
        /// The main column gets every button disabled. For other columns Show is enabled exactly
        /// when Hide is not, so a visible column can only be hidden and a hidden one only shown.
        /// </summary>
        private void UpdateButtonStatus(IColumn column)
        {
            this.ButtonMoveUp.IsEnabled   = !column.IsMainColumn && this.ListColumns.SelectedIndex > 1;
            this.ButtonMoveDown.IsEnabled = !column.IsMainColumn
                                            && this.ListColumns.SelectedIndex < this.ListColumns.Items.Count - 1;
            this.ButtonHide.IsEnabled = !column.IsMainColumn && column.IsVisible;
            this.ButtonShow.IsEnabled = !column.IsMainColumn && !this.ButtonHide.IsEnabled;
        }

        #endregion
    }
}
