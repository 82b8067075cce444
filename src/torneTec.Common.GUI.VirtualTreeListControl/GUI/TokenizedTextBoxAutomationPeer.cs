/*
 * Exposes the tokenized box to UI Automation as one plain string: it offers no text pattern, acts
 * as its own value provider, and reads and writes through the owning TokenizedTextBox, whose
 * text-change handling turns delimited parts of a set value back into token containers.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    internal class TokenizedTextBoxAutomationPeer :
        RichTextBoxAutomationPeer,
        IValueProvider
    {
        internal TokenizedTextBoxAutomationPeer(RichTextBox owner) : base(owner)
        {
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Returning null offers no text pattern, so the token content is exposed only through
            // Value.
            if (patternInterface == PatternInterface.Text)
            {
                // We don't want to support this - the current implementation relies on using a
                // flow document, which is quite hard to map to this
                return null;
            }

            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        public void SetValue(string value)
        {
            var sibling = Owner as TokenizedTextBox;

            if (sibling != null)
            {
                // Only the paragraph holding the caret is cleared; without such a paragraph, or
                // with another owner type, nothing changes.
                var paragraph = sibling.CaretPosition.Paragraph;

                if (paragraph != null)
                {
                    // remove all content
                    paragraph.Inlines.Clear();
                    sibling.AddNewTokenAtCaretPosition(value);
                }
            }
        }

        public string Value
        {
            get
            {
                var sibling = Owner as TokenizedTextBox;
                // Text is refreshed from PlainText on each text change, so tokens appear as their
                // raw delimited text.
                return sibling != null ? sibling.Text : string.Empty;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                var sibling = Owner as TokenizedTextBox;
                // An owner that is not a TokenizedTextBox reports read-only, matching SetValue
                // doing nothing there.
                return sibling == null || sibling.IsReadOnly;
            }
        }
    }
}
