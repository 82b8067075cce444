/*
 * Wraps a Tokenizer text box with a toggle button and a popup token list, and mirrors the
 * Tokenizer's text into the extender's Text, PlainText and DefaultText properties. MenuButton's
 * checked state drives PopupMenu.IsOpen, and ClosePopup unchecks the button instead of closing the
 * popup directly, so the two never disagree. Entries added to or removed from TokenItems, which is
 * the Tokenizer's own collection, are mirrored as menu items in SubMenuItem that raise
 * AddTokenCommand with the token value. Pressing Enter or Space, clicking in the popup list, or
 * running AddTokenCommand inserts the token value at the Tokenizer's caret.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Documents;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Interaktionslogik für TokenizedTextBoxExtender.xaml
    /// </summary>
    public partial class TokenizedTextBoxExtender
    {
        #region Dependency Properties

        /// <summary>
        /// Dependency property for plain text (without separators)
        /// </summary>
        public static readonly DependencyProperty PlainTextProperty =
            DependencyProperty.Register("PlainText", typeof(string), typeof(TokenizedTextBoxExtender));

        /// <summary>
        /// Dependency property for default text (without separators)
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(TokenizedTextBoxExtender));

        /// <summary>
        /// Dependency property for text (with separators)
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TokenizedTextBoxExtender));

        #endregion Dependency Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TokenizedTextBoxExtender()
        {
            // InitializeComponent creates the named parts, such as PopupMenu, MenuButton and
            // Tokenizer, so it must run before any of the subscriptions below use them.
            InitializeComponent();

            // Event handling
            PopupMenu.Opened += new EventHandler(PopupMenu_Opened);
            PopupMenu.LostKeyboardFocus += PopupMenuOnLostKeyboardFocus;
            // Tokens already in the collection before this subscription get no menu item, because
            // only later Add events create them.
            TokenItems.CollectionChanged += TokenItemsOnCollectionChanged;
            MenuButton.Checked += MenuButtonOnChecked;
            MenuButton.Unchecked += MenuButtonOnUnchecked;
        }

        #endregion Constructor

        #region Control events

        /// <summary>
        /// Close the popup when the focus gets lost to a none list item. This
        /// occurs when you switch between outside applications.
        /// </summary>
        private void PopupMenuOnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs keyboardFocusChangedEventArgs)
        {
            // Focus moving to any other element, such as a list item inside the popup, is left
            // alone.
            if ((keyboardFocusChangedEventArgs.NewFocus == null) || (keyboardFocusChangedEventArgs.NewFocus is AdornerDecorator))
            {
                Keyboard.Focus(Tokenizer);
            }
        }

        /// <summary>
        /// After opening the popup set the keyboard focus to the popup list box and select 
        /// the first element.
        /// </summary>
        private void PopupMenu_Opened(object sender, System.EventArgs e)
        {
            PopupListBox.Focus();
            // Clears the selection from an earlier opening, so a token is not added until the user
            // picks one again.
            PopupListBox.SelectedIndex = -1;
            if (PopupListBox.Items.Count > 0)
            {
                // The container is null if the first item has not been generated yet; in that case
                // only the list box keeps focus.
                var item = PopupListBox.ItemContainerGenerator.ContainerFromItem(PopupListBox.Items[0]) as ListBoxItem;
                if (item != null)
                {
                    item.Focus();
                    Keyboard.Focus(item);
                }
            }
        }

        /// <summary>
        /// PopupMenu follows the button's checked state in both directions, so closing code only
        /// needs to uncheck the button.
        /// </summary>
        private void MenuButtonOnUnchecked(object sender, RoutedEventArgs routedEventArgs)
        {
            PopupMenu.IsOpen = false;
        }

        private void MenuButtonOnChecked(object sender, RoutedEventArgs routedEventArgs)
        {
            PopupMenu.IsOpen = true;
        }

        private void TokenItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Only the first new item is read; ObservableCollection raises a separate Add event
            // for each inserted item.
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
            {
                var tokenItem = notifyCollectionChangedEventArgs.NewItems[0] as TokenItem;
                if (tokenItem != null)
                {
                    // The token value is stored as Tag, which is used to find the item again on
                    // removal, and as CommandParameter, which is read by
                    // AddTokenCommand_OnExecuted.
                    SubMenuItem.Items.Add(new MenuItem()
                    {
                        Header = tokenItem.DisplayText,
                        Tag = tokenItem.Value,
                        Focusable = true,
                        Command = TokenizedTextBoxExtenderCommands.AddTokenCommand,
                        CommandParameter = tokenItem.Value
                    });
                }
            }
            // Only Add and Remove actions change SubMenuItem.
            if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                TokenItem tokenItem = notifyCollectionChangedEventArgs.OldItems[0] as TokenItem;
                MenuItem menuItemToDelete = null;
                // The loop keeps running after a match, so if several menu items share a value,
                // the last one is removed. Only one item is removed per event. Tags are compared
                // as strings.
                foreach (MenuItem menuItem in SubMenuItem.Items)
                {
                    if (tokenItem != null && Convert.ToString(menuItem.Tag).Equals(tokenItem.Value))
                    {
                        menuItemToDelete = menuItem;
                    }
                }
                // The removal is done after the loop because changing Items while it is being
                // enumerated would throw.
                if (menuItemToDelete != null)
                {
                    SubMenuItem.Items.Remove(menuItemToDelete);
                }
            }
        }

        /// <summary>
        /// Gets or sets the plain text (without tokens)
        /// </summary>
        public string PlainText
        {
            get
            {
                return GetValue(PlainTextProperty) as string;
            }
            // Text is set first, which updates the Tokenizer. Bindings that set PlainTextProperty
            // directly skip this setter and leave Text unchanged.
            set
            {
                Text = value;
                SetValue(PlainTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the default text
        /// </summary>
        public string DefaultText
        {
            // The value is read from the Tokenizer, not from DefaultTextProperty, so the two
            // differ if the property is set without this setter.
            get
            {
                return Tokenizer.DefaultText;
            }
            set
            {
                Tokenizer.DefaultText = value;
                SetValue(DefaultTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text
        /// </summary>
        public string Text
        {
            // The value returned is the Tokenizer's plain text, not the stored TextProperty value.
            get
            {
                return Tokenizer.PlainText;
            }
            set
            {
                // TokenizerOnTextChanged calls this setter on every edit with Tokenizer.PlainText.
                // The values are then equal, so only TextProperty is updated and the Tokenizer
                // text is not written back to itself.
                string plainText = Tokenizer.PlainText;
                if (plainText != value)
                {
                    Tokenizer.Text = value;
                }
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// This is the Tokenizer's collection itself, so adding a TokenItem here also adds a menu
        /// entry through TokenItemsOnCollectionChanged.
        /// </summary>
        public ObservableCollection<TokenItem> TokenItems
        {
            get { return Tokenizer.TokenItems; }
        }

        private void DeleteCommand_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete is available only while the Tokenizer has a non-empty selection; executing it
            // replaces that selection with an empty string.
            e.CanExecute = !(Tokenizer.Selection.IsEmpty);
        }

        private void DeleteCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Tokenizer.Selection.Text = string.Empty;
        }

        /// <summary>
        /// Adds the currently selected token of the popup list box to the text
        /// </summary>
        private void AddSelectedToken()
        {
            // When nothing is selected (index -1), the key press adds nothing and the popup stays
            // open.
            if (PopupListBox.SelectedIndex > -1)
            {
                TokenItem tokenItem = PopupListBox.SelectedItem as TokenItem;
                if (tokenItem != null)
                {
                    Tokenizer.AddNewTokenAtCaretPosition(tokenItem.Value);
                }
                // The selection is cleared and the popup is closed even if the selected item is
                // not a TokenItem.
                PopupListBox.SelectedIndex = -1;
                ClosePopup();
            }
        }

        /// <summary>
        /// Only text can be added to the text box.
        /// </summary>
        private void Tokenizer_OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Format names are compared as literal strings. Any other format, such as rich text or
            // a file drop, cancels the whole paste.
            if ((e.FormatToApply != "Text") &&
                (e.FormatToApply != "UnicodeText"))
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Update the Text dependency property when the text changes
        /// </summary>
        private void TokenizerOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            // Writing the Tokenizer's own plain text through Text only refreshes TextProperty,
            // because of the equality check in the Text setter.
            string plainText = Tokenizer.PlainText;

            Text = plainText;
        }

        private void AddTokenCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Convert.ToString turns a null parameter into an empty string, so a command without a
            // parameter does nothing.
            string tokenValue = Convert.ToString(e.Parameter);
            if (!string.IsNullOrEmpty(tokenValue))
            {
                Tokenizer.AddNewTokenAtCaretPosition(tokenValue);
            }
        }

        private void ResetToDefaultCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Tokenizer.ResetToDefault();
        }

        /// <summary>
        /// Pressing ENTER in the popup list adds token to the text
        /// </summary>
        private void PopupListBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Return and Space both add the selected token, and Escape closes the popup without
            // adding one. Handled is not set, so every key keeps routing.
            switch (e.Key)
            {
                case Key.Return:
                case Key.Space:
                    // Take selected token and add it to the text
                    {
                        AddSelectedToken();
                        break;
                    }
                case Key.Escape:
                    {
                        ClosePopup();
                        break;
                    }
            }
        }

        /// <summary>
        /// Add the item as token when it has been clicked in the popup list box
        /// </summary>
        private void PopupListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing happens unless the sender is a ListBoxItem whose content is a TokenItem.
            ListBoxItem listBoxItem = sender as ListBoxItem;
            if (listBoxItem != null)
            {
                TokenItem tokenItem = listBoxItem.Content as TokenItem;
                if (tokenItem != null)
                {
                    // The popup is closed before the token is inserted, and the click is not
                    // marked handled.
                    ClosePopup();
                    Tokenizer.AddNewTokenAtCaretPosition(tokenItem.Value);
                }
            }
        }

        #endregion Control events

        #region Methods

        /// <summary>
        /// Closes the popup
        /// </summary>
        private void ClosePopup()
        {
            // Unchecking raises MenuButtonOnUnchecked, which sets PopupMenu.IsOpen to false.
            MenuButton.IsChecked = false;
        }

        #endregion Methods
    }

    /// <summary>
    /// These routed commands are handled by AddTokenCommand_OnExecuted and
    /// ResetToDefaultCommand_OnExecuted. AddTokenCommand is also attached to every generated
    /// SubMenuItem entry.
    /// </summary>
    public static class TokenizedTextBoxExtenderCommands
    {
        public static readonly RoutedUICommand ResetToDefaultCommand = new RoutedUICommand
            ("ResetToDefault",
             "ResetToDefault",
             typeof(TokenizedTextBoxExtenderCommands));
        public static readonly RoutedUICommand AddTokenCommand = new RoutedUICommand
            ("AddToken",
             "AddToken",
             typeof(TokenizedTextBoxExtenderCommands));
    }
}
