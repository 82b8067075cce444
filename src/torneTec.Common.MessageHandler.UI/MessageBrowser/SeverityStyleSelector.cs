namespace torneTec.Common.MessageHandler.MessageBrowser
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Selects the item style for tree view or list view display.
    /// </summary>
    class SeverityStyleSelector : StyleSelector
    {
        public Style TreeStyle { get; set; }

        public Style ListStyle { get; set; }

        /// <summary>
        /// The choice is made per item from the message's own TreeViewStyle flag, not from the
        /// browser setting.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            return (item is MessageViewModel msg && msg.TreeViewStyle) ? TreeStyle : ListStyle;
        }
    }
}
