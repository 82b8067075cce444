/*
 * Hyperlink around a Run that passes its link text to the dialog service when clicked. When
 * selectListViewItem is set, a left mouse press first selects the ListView row containing the link
 * before normal hyperlink handling continues. The row is found by walking up Parent and
 * TemplatedParent links from the hyperlink.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal class MessageParameterLink : Hyperlink
    {
        private readonly ManageMessageDialogService dialogService;
        private readonly string linkInfo;
        private readonly bool selectListViewItem;

        private static T GetAncestor<T>(DependencyObject obj) where T : class
        {
            // Checks parents only, never obj itself, and returns null when the chain ends without
            // a match.
            while (obj != null)
            {
                var p = GetParent(obj);
                if (p is T result)
                {
                    return result;
                }
                obj = p;
            }

            return default;
        }

        private static DependencyObject GetParent(DependencyObject current)
        {
            if (current != null)
            {
                if (current is FrameworkElement fe)
                {
                    // Falls back to TemplatedParent, which links an element inside a template to
                    // the control that uses it. An object that is neither kind of framework
                    // element ends the search.
                    return fe.Parent ?? fe.TemplatedParent;
                }

                if (current is FrameworkContentElement fce)
                {
                    return fce.Parent ?? fce.TemplatedParent;
                }
            }

            return null;
        }

        internal MessageParameterLink(Run run, ManageMessageDialogService dialogService, string linkInfo, bool selectListViewItem)
            : base(run)
        {
            IsEnabled = true;
            this.dialogService = dialogService;
            this.linkInfo = linkInfo;
            this.selectListViewItem = selectListViewItem;
        }

        internal string LinkInfo => linkInfo;

        protected override void OnClick()
        {
            base.OnClick();
            // With empty LinkInfo, a click only does the base hyperlink behaviour.
            if (!string.IsNullOrEmpty(LinkInfo))
            {
                dialogService.OnLinkClicked(LinkInfo);
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (selectListViewItem)
            {
                var item = GetAncestor<ListViewItem>(this);
                // A row without data is skipped. If the row belongs to an ItemsControl that is not
                // a ListView, nothing is selected.
                if (item != null && item.DataContext != null)
                {
                    var lst = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
                    if (lst != null)
                    {
                        lst.SelectedItem = item.DataContext;
                    }
                }
            }

            // Selection happens before base handling, so the row is selected even when the press
            // does not go on to activate the link.
            base.OnMouseLeftButtonDown(e);
        }
    }
}
