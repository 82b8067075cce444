using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Documents;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Represents a rich text box control that supports the insertion and management of tokens within the text.
    /// </summary>
    public class TokenizedTextBox : RichTextBox, INotifyPropertyChanged
    {
        /// <summary>
        /// Dependency property for set the TokenizedTextBox begin characters in your XAML
        /// </summary>
        public static readonly DependencyProperty TokenBeginProperty =
            DependencyProperty.Register("TokenBegin", typeof(string), typeof(TokenizedTextBox),
            new FrameworkPropertyMetadata("{%"));

        /// <summary>
        /// Dependency property for set the TokenizedTextBox end characters in your XAML
        /// </summary>
        public static readonly DependencyProperty TokenEndProperty =
                                                        DependencyProperty.Register("TokenEnd", typeof(string), typeof(TokenizedTextBox),
                                                        new FrameworkPropertyMetadata("%}"));

        /// <summary>
        /// Identifies the <see cref="torneTec.Common.GUI.VirtualTreeListControl.GUI.TokenizedTextBox.TokenTemplateProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TokenTemplateProperty =
            DependencyProperty.Register("TokenTemplate", typeof(DataTemplate), typeof(TokenizedTextBox));

        /// <summary>
        /// Used to set the Error Token Template
        /// </summary>
        public static readonly DependencyProperty ErrorTokenTemplateProperty =
                    DependencyProperty.Register("ErrorTokenTemplate", typeof(DataTemplate), typeof(TokenizedTextBox));

        /// <summary>
        /// Dependency property for setting/getting DefaultTextProperty
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(TokenizedTextBox));


        /// <summary>
        /// Dependency property for setting/getting TextProperty
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TokenizedTextBox),
                new FrameworkPropertyMetadata("", MyTextChanged));

        /// <summary>
        /// Last text loaded through the Text property or written back from the document; used to
        /// skip reloading the document when the new value is the same text.
        /// </summary>
        internal string oldText;

        private static void MyTextChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var myTextBox = source as TokenizedTextBox;
            if (myTextBox != null)
            {
                // AllowUpdate is cleared while OnTextChanged writes Text back from the document,
                // preventing that write from reloading the document it came from.
                if (myTextBox.AllowUpdate == false)
                {
                    return;
                }
                var newStr = Convert.ToString(e.NewValue);
                if (string.Compare(myTextBox.oldText, newStr, StringComparison.Ordinal) != 0)
                {
                    // Line breaks are stripped because the box holds a single paragraph and does
                    // not accept returns.
                    var str = newStr.Replace("\r", "").Replace("\n", "");

                    MemoryStream stream = new
                        MemoryStream(Encoding.UTF8.GetBytes(str));

                    TextRange range = new TextRange(myTextBox.Document.ContentStart,
                        myTextBox.Document.ContentEnd);

                    // Replaces the content of the first block only; the load goes into that range,
                    // not into the user's selection.
                    range.Select(myTextBox.Document.Blocks.FirstBlock.ContentStart,
                        myTextBox.Document.Blocks.FirstBlock.ContentEnd);
                    range.Load(stream, DataFormats.Text);
                    myTextBox.oldText = newStr;
                }
            }
        }

        /// <summary>
        /// Retrieves the current text.
        /// </summary>
        public string Text
        {
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }
        private bool updateAllowed = true;

        /// <summary>
        /// Known token items used to decide whether a token is valid.
        /// </summary>
        public ObservableCollection<TokenItem> TokenItems { get; } =
            new ObservableCollection<TokenItem>();

        /// <summary>
        /// Flag which indicates if updates are allowed or not.
        /// </summary>
        public bool AllowUpdate { get; set; } = true;

        /// <summary>
        /// Tokenized Textbox content control constructor
        /// </summary>
        public TokenizedTextBox() : base()
        {
            AcceptsReturn = false;
            AcceptsTab = false;
            IsDocumentEnabled = true;

            AllowDrop = true;

            // Registering events which add custom handling of text data, i.e. handling tokens
            DataObject.AddCopyingHandler(this, CopyingHandler);
            DataObject.AddPastingHandler(this, PastingHandler);
        }

        /// <summary>
        /// Gets or sets the default text
        /// </summary>
        public string DefaultText
        {
            get { return GetValue(DefaultTextProperty) as string; }
            set { SetValue(DefaultTextProperty, value); }
        }

        /// <summary>
        /// Behaviour: used to set TextBox content to default value after menu entry has been selected
        /// </summary>
        public void ResetToDefault()
        {
            // The content of the caret's paragraph is replaced; if the caret has no paragraph,
            // nothing changes.
            Paragraph paragraph = CaretPosition.Paragraph;
            if (paragraph != null)
            {
                // remove all content
                paragraph.Inlines.Clear();
                AddNewTokenAtCaretPosition(DefaultText);
            }
        }

        /// <summary>
        /// Getting the textbox content as plain text
        /// </summary>
        public string PlainText
        {
            get
            {
                // Only the caret's paragraph is read, which is the whole content while the box
                // holds a single paragraph; inlines that are neither Run nor TokenContainer add
                // nothing.
                Paragraph paragraph = CaretPosition.Paragraph;

                var sb = new StringBuilder();
                if (paragraph != null)
                {
                    foreach (Inline inline in paragraph.Inlines)
                    {
                        Run run = inline as Run;
                        if (run != null)
                        {
                            sb.Append(run.Text);
                        }
                        else
                        {
                            TokenContainer tokenContainer = inline as TokenContainer;
                            if (tokenContainer != null)
                            {
                                sb.Append(tokenContainer.Text);
                            }
                        }
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Get/Set the "tokenBegin" property for the TokenizedTextBox in your XAML
        /// </summary>
        public string TokenBegin
        {
            get { return (string)GetValue(TokenBeginProperty); }
            set { SetValue(TokenBeginProperty, value); }
        }

        /// <summary>
        /// Get/Set the "tokenEnd" property for the TokenizedTextBox in your XAML
        /// </summary>
        public string TokenEnd
        {
            get { return (string)GetValue(TokenEndProperty); }
            set { SetValue(TokenEndProperty, value); }
        }
        /// <summary>
        /// Gets or sets token template for <see cref="TokenContainer"/>
        /// </summary>
        public DataTemplate TokenTemplate
        {
            get
            {
                DataTemplate template = (DataTemplate)GetValue(TokenTemplateProperty);
                return template;
            }

            set
            {
                SetValue(TokenTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the template used for unknown tokens
        /// </summary>
        public DataTemplate ErrorTokenTemplate
        {
            get
            {
                DataTemplate template = (DataTemplate)GetValue(ErrorTokenTemplateProperty);
                return template;
            }

            set
            {
                SetValue(ErrorTokenTemplateProperty, value);
            }
        }

        /// <summary>
        /// Inserts the given text at the caret position
        /// </summary>
        /// <param name="token"></param>
        public void AddNewTokenAtCaretPosition(string token)
        {
            MemoryStream tokenStream = new
                MemoryStream(Encoding.UTF8.GetBytes(token));
            Selection.Load(tokenStream, DataFormats.Text);
        }

        /// <summary>
        /// Determines if the inserted text has BeginToken and and the EndToken
        /// </summary>
        /// <returns>True, if the BeginToken and EndToken both exists</returns>
        private bool IsNewTokenPresent()
        {
            bool isNewToken = false;
            Paragraph paragraph = CaretPosition.Paragraph;
            string escapedBegin = Regex.Escape(TokenBegin);
            string escapedEnd = Regex.Escape(TokenEnd);

            if (paragraph != null)
            {
                Run lastRun = null;
                foreach (var ninline in paragraph.Inlines)
                {
                    Run currentRun = ninline as Run;
                    if (currentRun != null)
                    {
                        string currText = currentRun.Text;
                        if (lastRun != null)
                        {
                            // A token can be split across two adjacent runs after editing, so each
                            // run is tested joined to the run before it.
                            currText = lastRun.Text + currentRun.Text;
                        }
                        // The pattern takes the begin marker, one or more characters that are none
                        // of the end marker's characters, then the end marker; with the defaults
                        // "{%a%}" matches but "{%%}" does not.
                        if (Regex.Matches(currText, escapedBegin + "([^" + escapedEnd + "]+)" + escapedEnd,
                            RegexOptions.IgnoreCase).Count > 0)
                        {
                            isNewToken = true;
                        }
                    }
                    lastRun = currentRun;
                }
            }

            return isNewToken;
        }

        /// <summary>
        /// Enables all tokens to be formatted into defined token template
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Rebuilding is skipped while the rebuild itself edits the document and when no
            // complete token is present.
            if (updateAllowed && IsNewTokenPresent())
            {
                TextPointer tp = null;
                string escapedBegin = Regex.Escape(TokenBegin);
                string escapedEnd = Regex.Escape(TokenEnd);
                Paragraph paragraph = CaretPosition.Paragraph;
                List<Inline> normalInlines = new List<Inline>();
                // The caret is saved as a symbol offset so it can be restored once the inlines
                // have been replaced.
                int offset = Document.ContentStart.GetOffsetToPosition(CaretPosition);
                int posModif = -1;

                if (paragraph != null)
                {
                    updateAllowed = false;
                    Run lastRun = null;
                    try
                    {
                        foreach (var ninline in paragraph.Inlines)
                        {
                            Run currentRun = ninline as Run;
                            if (currentRun == null)
                            {
                                normalInlines.Add(ninline);
                            }
                            else
                            {
                                string currText = currentRun.Text;
                                // A previous run that was added as a plain inline is removed
                                // because its text is reprocessed here joined to the current run,
                                // and put back below when no token is found; a previous run whose
                                // tokens were already taken out is not joined again.
                                bool lastRunRemoved = lastRun != null && normalInlines.Remove(lastRun);
                                if (lastRunRemoved)
                                {
                                    currText = lastRun.Text + currentRun.Text;
                                }

                                MatchCollection res = Regex.Matches(currText, escapedBegin + "([^" + escapedEnd + "]+)" + escapedEnd,
                                    RegexOptions.IgnoreCase);

                                int previousMatchEndIndex = 0;
                                for (int resIndex = 0; resIndex < res.Count; resIndex++)
                                {
                                    string matchedToken = res[resIndex].Value;
                                    // Searching from the end of the previous match keeps repeated
                                    // identical tokens mapped to their own positions.
                                    int matchIndex = currText.IndexOf(matchedToken, previousMatchEndIndex, StringComparison.Ordinal);

                                    if (matchIndex != previousMatchEndIndex)
                                    {
                                        string nonMatchingText = currText.Substring(previousMatchEndIndex, matchIndex - previousMatchEndIndex);
                                        normalInlines.Add(new Run(nonMatchingText));
                                    }

                                    // A token is known when it equals a TokenItem's Value ignoring
                                    // case; otherwise it gets ErrorTokenTemplate.
                                    bool isValidToken = TokenItems.Any(c => string.Compare(c.Value, matchedToken,
                                        StringComparison.CurrentCultureIgnoreCase) == 0);

                                    normalInlines.Add(new TokenContainer(matchedToken,
                                            isValidToken ? TokenTemplate : ErrorTokenTemplate));

                                    previousMatchEndIndex = matchIndex + matchedToken.Length;
                                }

                                // Text after the last token becomes a trailing run; e.g. "a{%x%}b"
                                // has length 7 and the match ends at 6, so "b" is kept.
                                if (res.Count > 0 && (previousMatchEndIndex + 1) <= currText.Length)
                                {
                                    normalInlines.Add(new Run(currText.Substring(previousMatchEndIndex)));
                                }

                                if (res.Count > 0 && normalInlines.Count > 0)
                                {
                                    // Records the inline count so the caret can later be placed
                                    // after the last inline added so far.
                                    posModif = normalInlines.Count;
                                }

                                if (res.Count == 0)
                                {
                                    if (lastRunRemoved)
                                    {
                                        normalInlines.Add(lastRun);
                                    }
                                    normalInlines.Add(ninline);
                                }
                            }
                            lastRun = currentRun; // Set run as current run for next iteration
                        }
                    }
                    finally
                    {
                        if (normalInlines.Count > 0)
                        {
                            // The inlines are copied to a list first because the collection cannot
                            // be changed while it is enumerated.
                            foreach (var ninline in new List<Inline>(paragraph.Inlines))
                            {
                                paragraph.Inlines.Remove(ninline);
                            }

                            foreach (var ninline in normalInlines)
                            {
                                paragraph.Inlines.Add(ninline);
                            }

                            try
                            {
                                if (posModif > -1)
                                {
                                    // The caret goes to the end of the inline recorded above,
                                    // usually just after the newly built token.
                                    int newOffset = Document.ContentStart.GetOffsetToPosition(normalInlines[posModif - 1].ContentEnd);
                                    tp = Document.ContentStart.GetPositionAtOffset(newOffset);
                                }
                                else
                                {
                                    // Offsets can point outside the rebuilt document; failures
                                    // leave tp null and the caret where it is.
                                    tp = Document.ContentStart.GetPositionAtOffset(offset);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        updateAllowed = true;
                    }
                }

                if (tp != null)
                {
                    CaretPosition = tp;
                }
            }

            // Pushes the document text back to Text without reloading the document, even when no
            // token was rebuilt.
            AllowUpdate = false;
            Text = PlainText;
            oldText = Text;
            AllowUpdate = true;
        }

        private void CopyingHandler(object sender, DataObjectCopyingEventArgs e)
        {
            // Copying puts token strings on the clipboard instead of the chips, so a paste turns
            // them back into tokens.
            List<string> selectedText = GetSelectedText();

            if (selectedText.Any())
            {
                e.DataObject.SetData(DataFormats.Text, string.Join("", selectedText));
                e.DataObject.SetData(DataFormats.UnicodeText, string.Join("", selectedText));
                e.Handled = true;
            }
        }

        internal List<string> GetSelectedText()
        {
            var selectedText = new List<string>();

            foreach (Block block in Document.Blocks)
            {
                Paragraph paragraph = block as Paragraph;

                if (paragraph != null)
                {
                    foreach (Inline inline in paragraph.Inlines)
                    {
                        TokenContainer container = inline as TokenContainer;

                        if (container != null)
                        {
                            // A token is copied only when it lies wholly inside the selection.
                            if (Selection.Contains(container.ContentStart) &&
                                Selection.Contains(container.ContentEnd))
                            {
                                selectedText.Add(container.Text);
                            }
                        }
                        else
                        {
                            Run run = inline as Run;

                            if (run != null)
                            {
                                // A run is copied as far as it lies inside the selection, so a partly
                                // selected run gives its selected part.
                                TextPointer start = Selection.Start.CompareTo(run.ContentStart) > 0 ? Selection.Start : run.ContentStart;
                                TextPointer end = Selection.End.CompareTo(run.ContentEnd) < 0 ? Selection.End : run.ContentEnd;
                                if (start.CompareTo(end) < 0)
                                {
                                    selectedText.Add(new TextRange(start, end).Text);
                                }
                            }
                        }
                    }
                }
            }
            return selectedText;
        }

        private void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(DataFormats.UnicodeText))
            {
                string pastedText = (e.DataObject.GetData(DataFormats.UnicodeText) as string);

                if (pastedText != null)
                {
                    // Pasted line breaks are stripped so a paste never adds a second paragraph.
                    pastedText = pastedText.Replace("\r", "").Replace("\n", "");
                    MemoryStream stream = new
                            MemoryStream(Encoding.UTF8.GetBytes(pastedText));
                    Selection.Load(stream, DataFormats.Text);
                    // The default paste is cancelled because the text has already been inserted
                    // through the load above.
                    e.CancelCommand();
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// called when the TokenizedTextBox property changes
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new TokenizedTextBoxAutomationPeer(this);
        }
    }
}
