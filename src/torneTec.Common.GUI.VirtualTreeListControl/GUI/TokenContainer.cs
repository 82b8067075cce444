using torneTec.Common.GUI.VirtualTreeListControl.Extensions;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Used to represent a TokenContainer
    /// </summary>
    public class TokenContainer : InlineUIContainer
    {
        /// <summary>
        /// Width in device-independent pixels at either edge of a token within which a click moves
        /// the caret beside the token instead of into it.
        /// </summary>
        private const double CaretThreshold = 6.0; // used for easier accessibility of token border

        /// <summary>
        /// Creates an instance of <see cref="TokenContainer"/>
        /// </summary>
        /// <param name="token">Token Object</param>
        /// <param name="tokenTemplate">Data Template for token</param>
        public TokenContainer(object token, DataTemplate tokenTemplate)
            : base(new ContentPresenter { Content = token, ContentTemplate = tokenTemplate })
        {
            // The token's string form is what PlainText and copying emit for this chip.
            Text = Convert.ToString(token);
            BaselineAlignment = System.Windows.BaselineAlignment.TextBottom;
            // AllowDrop = true has low impact only allows to be a drop target in the VisualTree (i.e. it is a container of dragdrop able objects)
            AllowDrop = true;
        }

        /// <summary>
        /// Creates an instance of <see cref="TokenContainer"/> at the specified insert position.
        /// </summary>
        /// <param name="token">Token Object</param>
        /// <param name="tokenTemplate">Data Template for token</param>
        /// <param name="pointer">TextPointer specifying the insert position</param>
        public TokenContainer(object token, DataTemplate tokenTemplate, TextPointer pointer)
            : base(new ContentPresenter { Content = token, ContentTemplate = tokenTemplate }, pointer)
        {
            Text = Convert.ToString(token);
            BaselineAlignment = System.Windows.BaselineAlignment.TextBottom;
            // AllowDrop = true has low impact only allows to be a drop target in the VisualTree (i.e. it is a container of dragdrop able objects)
            AllowDrop = true;
        }

        /// <summary>
        /// Retrieves the string of the encapsulated token.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Occurs when an unhandled <see cref="System.Windows.Input.Mouse.PreviewMouseDown"/>
        /// routed event reaches an element in its route than is derived from this class. Implement
        /// this method to add class handling for this event.
        /// </summary>
        /// <param name="e">
        /// The event data.
        /// </param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            TokenizedTextBox parentBox = Child.TryFindParent<TokenizedTextBox>();
            var templateContent = Child as ContentPresenter;
            TextPointer caretPos = null;

            if (parentBox != null && templateContent != null)
            {
                // use relative mouse position to test whether caret needs to be moved behind or before
                // current token (otherwise it is not possible to change the caret position visually if
                // the token is followed by whitespace or nothing)
                Point mouse = e.MouseDevice.GetPosition(parentBox);
                // Left edge of the token in text box coordinates; the right edge adds its
                // ActualWidth, e.g. left 40 and width 30 give an end of 70, so with threshold 6
                // the end zone starts at 64.
                Point point = templateContent.TransformToAncestor(parentBox).Transform(new Point(0, 0));
                var absPosMouseX = point.X;
                var absPosMouseXEnd = absPosMouseX + templateContent.ActualWidth;

                // With the mouse at x 44 and a left edge of 40, 44 - 6 <= 40 holds, so the click
                // counts as at the start of the token.
                if (mouse.X - CaretThreshold <= absPosMouseX) // test whether mouse is in threshold range at beginning
                {
                    // test whether the container is the first inline, because at beginning of TokenizedTextBox
                    // position is always OK, caret position cannot be changed in this case
                    if (PreviousInline != null)
                    {
                        // caret is moved before the token, text cursor is placed before token in case of keyboard input (left arrow)
                        caretPos = parentBox.GetPositionFromPoint(mouse, true);
                    }
                }
                // test whether mouse is in threshold range at end of token
                else if ((absPosMouseXEnd - CaretThreshold) <= mouse.X)
                {
                    // test whether the container is the last inline, because at the end of TokenizedTextBox position is always OK
                    if (NextInline != null)
                    {
                        // caret is moved behind the token, text cursor is placed behind token in case of keyboard input (right arrow)
                        caretPos = parentBox.GetPositionFromPoint(mouse, true);
                    }
                }

                if (caretPos != null)
                {
                    // Focus is taken first, otherwise the selection change below would not show a
                    // caret.
                    if(!parentBox.IsKeyboardFocused)
                    {
                        parentBox.Focus();
                        Keyboard.Focus(parentBox);
                    }

                    parentBox.Selection.Select(caretPos, caretPos);
                    // A right click handled here never reaches the box's own context-menu
                    // handling, so the menu is opened by hand.
                    if ((e.RightButton == MouseButtonState.Pressed) && (parentBox.ContextMenu != null))
                    {
                        parentBox.ContextMenu.IsOpen = true;
                        parentBox.ContextMenu.PlacementTarget = parentBox;
                    }

                    // event is handled and never reaches the contained content presenter
                    e.Handled = true;
                }
            }

            base.OnPreviewMouseDown(e);
        }

    }
}
