/*
 * Paragraph whose inline content is set through the bindable MessageInlines property. Each new
 * value replaces every current inline, and a null value leaves the paragraph empty. The getter
 * returns the list last set, not the paragraph's live Inlines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace torneTec.Common.MessageHandler.Utilities
{
    internal class MessageParagraph : Paragraph
    {
        public static readonly DependencyProperty MessageInlinesProperty =
            DependencyProperty.Register(nameof(MessageInlines), typeof(IList<Inline>), typeof(MessageParagraph),
                new PropertyMetadata(MessageInlinesChanged));

        /// <summary>
        /// Runs only when the property value changes, so setting the same list instance again does
        /// not rebuild the paragraph.
        /// </summary>
        private static void MessageInlinesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var paragraph = (MessageParagraph)obj;
            paragraph.Inlines.Clear();
            // A null new value leaves the paragraph empty, since AddRange needs a collection.
            if (e.NewValue != null)
                paragraph.Inlines.AddRange((IList<Inline>)e.NewValue);
        }

        public IList<Inline> MessageInlines { get => GetValue(MessageInlinesProperty) as IList<Inline>; set => SetValue(MessageInlinesProperty, value); }
    }
}
