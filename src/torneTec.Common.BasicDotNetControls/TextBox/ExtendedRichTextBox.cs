/*
 * Extends RichTextBox with a context menu of standard edit actions, keyboard shortcuts, a hover
 * tooltip that shows the whole text when it does not fit, and search and replace driven by a
 * FindComponent. The StandardOptions flags and DisplayFindDialog decide which menu items
 * UpdateContextMenu places in a new strip and which shortcuts OnKeyDown acts on.
 * ContextMenuOpening then enables each item from the current text, selection, clipboard and undo
 * state. The find component raises search, replace and closed events, which flow into SearchText,
 * ReplaceText and UnInitalizeSearch. Between search calls, m_selStart and m_selLength remember the
 * last hit, so the next search continues after it (or before it when searching up) unless the
 * caret has moved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using torneTec.Common.BasicDotNetControls.Find;
using torneTec.Common.BasicDotNetControls.Properties;

namespace torneTec.Common.BasicDotNetControls.TextBox
{
    #region ExtendedRichTextBox

    /// <summary>
    /// The constructor builds the menu items but places them in no menu. A ContextMenuStrip exists
    /// only after the StandardOptions setter runs, or after the DisplayFindDialog setter runs with
    /// a changed value, because only those setters call UpdateContextMenu.
    /// </summary>
    [ToolboxBitmap(typeof(DSResourceFinder), "torneTec.Common.BasicDotNetControls.Resources.ExtendedRichTextBox.ico")]
    [Designer(typeof(DesignerExtendedRichTextBox))]
    [
    Description("Provides standard functions with context menu cut, copy, paste and support for the find dialog")
    ]
    public class ExtendedRichTextBox : RichTextBox
    {
        #region Enumerations

        /// <summary>
        /// Find mode of the control. nofindDialog keeps the Find item out of the menu and lets
        /// Ctrl+F, Ctrl+H and F3 reach the base key handler untouched. findDialog opens the dialog
        /// through Search with the selection. findAndReplaceDialog passes true as the second
        /// argument to Search, and it is the only mode in which Ctrl+H acts.
        /// </summary>
        public enum ExtendedRichTextBoxFind
        {
            nofindDialog = 0,
            findDialog,
            findAndReplaceDialog,
        }

        /// <summary>
        /// Bit flags combined with | and tested as (options &amp; flag) == flag. Each flag is its
        /// own bit, so any combination is valid. For example, CopyEnabled | PasteEnabled is 0x0009
        /// and adds Copy all and Paste to the menu. ToolTipEnabled has no menu item and only gates
        /// the hover tooltip. Ctrl+C and Ctrl+A are gated by CopyEnabled, not by
        /// CopySelectedEnabled.
        /// </summary>
        [Flags]
        public enum ExtendedRichTextBoxStandardFunctions
        {
            FunctionsDisabled = 0x0000,
            CopyEnabled = 0x0001,
            CopySelectedEnabled = 0x0002,
            CutEnabled = 0x0004,
            PasteEnabled = 0x0008,
            ClearEnabled = 0x0010,
            UndoRedoEnabled = 0x0020,
            ToolTipEnabled = 0x0040,
            WordWrapEnabled = 0x0080,
            AutoScrollEnabled = 0x0100,
            SaveAsEnabled = 0x0200
        }

        #endregion

        #region Private member variables

        /// <summary>
        /// Taken only in CopyAllClicked, around the read of SelectionStart and SelectionLength. No
        /// other code here takes this lock.
        /// </summary>
        private readonly object m_lockObject = new object();
        /// <summary>
        /// Culture used to look up the menu captions in the resources. It is read only while
        /// InitializeContextMenu runs in the constructor, so a later change of Culture reaches the
        /// find component but does not relabel the existing items.
        /// </summary>
        private CultureInfo m_Language;
        private torneTec.Common.BasicDotNetControls.Find.FindComponent m_FindDialog;
        /// <summary>
        /// Current find mode. UpdateContextMenu, FindClick and OnKeyDown compare against it.
        /// </summary>
        private ExtendedRichTextBoxFind m_FindOptions;
        /// <summary>
        /// The items are created once and reused: every strip built by UpdateContextMenu holds
        /// these same instances.
        /// </summary>
        private ToolStripMenuItem m_tCopySel;
        private ToolStripMenuItem m_tCopyAll;
        private ToolStripMenuItem m_tDeleteAll;
        private ToolStripMenuItem m_tPaste;
        private ToolStripMenuItem m_tFind;
        private ToolStripMenuItem m_tCut;
        private ToolStripMenuItem m_tUndo;
        private ToolStripMenuItem m_tRedo;
        private ToolStripMenuItem m_tWordWrap;
        private ToolStripMenuItem m_tAutoScroll;
        private ToolStripMenuItem m_tSaveAs;
        /// <summary>
        /// The ToolTip is created in the constructor and disposed in Dispose.
        /// </summary>
        private ToolTip m_extTooltip;
        private string m_extTooltipText;
        /// <summary>
        /// Limits the tooltip to one showing per hover. ShowToolTipExt sets it on the first hover,
        /// and only OnMouseLeave clears it.
        /// </summary>
        private bool m_extTooltipShown;
        private ExtendedRichTextBoxStandardFunctions m_StandardOptions;
        /// <summary>
        /// Starts true, so InitializeContextMenu always creates the items in the constructor. Later
        /// it only affects UpdateContextMenu, which then builds nothing, and ContextMenuOpening,
        /// which then cancels.
        /// </summary>
        private bool m_ContextMenu = true;
        /// <summary>
        /// The HideSelection value saved by InitializeSearch when a search session starts, written
        /// back by UnInitalizeSearch.
        /// </summary>
        private bool m_HideSelection;
        /// <summary>
        /// True from the first search of a dialog session until the dialog closes. It stops
        /// InitializeSearch from saving the false value it set itself over the user's original
        /// HideSelection.
        /// </summary>
        private bool m_SearchDialogOpen;
        /// <summary>
        /// Start of the last hit. The next search compares it with SelectionStart to tell whether
        /// the caret has moved since. UnInitalizeSearch resets it and m_selLength to 0.
        /// </summary>
        private int m_selStart;
        private int m_selLength;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// The menu items are created here, before any property setter can call UpdateContextMenu
        /// and put them in a strip. StandardOptions starts as FunctionsDisabled, so none of the
        /// flag-gated shortcuts in OnKeyDown act until the flags are set.
        /// </summary>
        public ExtendedRichTextBox()
        {
            m_Language = new CultureInfo("en-US");

            m_FindOptions = ExtendedRichTextBoxFind.findAndReplaceDialog;
            m_StandardOptions =
                ExtendedRichTextBoxStandardFunctions.FunctionsDisabled;

            // This control becomes the component's ParentControl. Replace all is offered in the
            // dialog.
            m_FindDialog = new FindComponent();
            m_FindDialog.ParentControl = this;
            m_FindDialog.AllowDisplayReplaceAll = true;

            InitializeContextMenu();
            InitializeComponent();

            this.ShortcutsEnabled = true;
            // The three find component events attached here are detached again in Dispose.
            m_FindDialog.TextSearchEventHandler +=
                new EventHandler<TextSearchEventArgs>(FindDialogTextSearchEventHandler);
            m_FindDialog.TextReplaceEventHandler +=
                new EventHandler<TextReplaceEventArgs>(FindDialogTextReplaceEventHandler);
            m_FindDialog.FindDialogClosedEvent +=
                new EventHandler(FindDialogClosedEvent);
            m_FindDialog.RegularExpressionMode = true;
            // With this set, a replace event that has ReplaceAll set is handled here by
            // ReplaceText, which calls SafeReplaceAll.
            m_FindDialog.ProvidesOwnReplaceAllMethod = true;

            m_extTooltip = new ToolTip();
            // ShowAlways lets the tooltip appear even when the form holding the control is not
            // active.
            m_extTooltip.ShowAlways = true;
            m_extTooltipText = "";
        }

        #endregion

        #region Private methods for tool tip

        /// <summary>
        /// Copies the whole text into the tooltip text, or an empty string when there is none. No
        /// line breaks are added to it.
        /// </summary>
        private void SetToolTipTextLineBreaksExt()
        {
            if (0 < this.Text.Length)
            {
                m_extTooltipText = this.Text;
            }
            else
            {
                m_extTooltipText = "";
            }
        }

        /// <summary>
        /// Shows the text only when it does not fit. That is the case when the position of the
        /// first character, or a point below the position after the last character, lies outside
        /// the client area. The display time is 40 ms per character, clamped to 1500..6000 ms. For
        /// example, 20 characters give 800, raised to 1500; 100 give 4000; 200 give 8000, cut to
        /// 6000.
        /// </summary>
        private void ShowToolTipExt()
        {
            if (!m_extTooltipShown)
            {
                Point startPoint = this.GetPositionFromCharIndex(0);
                Point endPoint = this.GetPositionFromCharIndex(this.Text.Length);
                // The font size in points is added as a pixel offset, so the test point lies near
                // the bottom of the last line rather than at its top.
                endPoint.Y += (int)this.Font.SizeInPoints;

                Rectangle rect = this.ClientRectangle;
                if (!rect.Contains(startPoint) || !rect.Contains(endPoint))
                {
                    this.SetToolTipTextLineBreaksExt();
                    // The point is relative to this control, so the tooltip appears at its top
                    // right corner.
                    Point toolTipPoint = new Point(this.Width, 0);
                    int duration = m_extTooltipText.Length * 40;
                    duration = (duration > 6000) ? 6000 : duration;
                    duration = (duration < 1500) ? 1500 : duration;
                    m_extTooltip.Show(m_extTooltipText, this, toolTipPoint, duration);
                }
                // Set even when the text fit and nothing was shown, so further hover events do
                // nothing until the mouse leaves.
                m_extTooltipShown = true;
            }
        }

        #endregion

        #region Private methods dealing with the context menu

        /// <summary>
        /// Creates the menu items with captions and images and wires their Click handlers, but adds
        /// them to no menu. Three image lists are used because the icons need different transparent
        /// colors: black, white and magenta. Each list is indexed in the order its images were
        /// added. The auto scroll TextChanged handler is attached here as well, so it exists only
        /// when the items do.
        /// </summary>
        private void InitializeContextMenu()
        {
            if (m_ContextMenu)
            {
                ImageList menuImages = new ImageList();
                menuImages.ImageSize = new Size(16, 16);
                menuImages.TransparentColor = System.Drawing.Color.Black;
                // Images are read by resource name and cast to Image. The indexes 0 to 4 used
                // below follow this add order.
                menuImages.Images.Add((Image)Resources.ResourceManager.GetObject("copySelectedToolStripMenuItem"));
                menuImages.Images.Add((Image)Resources.ResourceManager.GetObject("copyToolStripMenuItem"));
                menuImages.Images.Add((Image)Resources.ResourceManager.GetObject("pasteToolStripMenuItem"));
                menuImages.Images.Add((Image)Resources.ResourceManager.GetObject("findToolStripMenuItem"));
                menuImages.Images.Add((Image)Resources.ResourceManager.GetObject("cutToolStripMenuItem"));
                ImageList menuImagesWhite = new ImageList();
                menuImagesWhite.ImageSize = new Size(16, 16);
                menuImagesWhite.TransparentColor = System.Drawing.Color.White;
                menuImagesWhite.Images.Add((Image)Resources.ResourceManager.GetObject("deleteToolStripMenuItem"));
                ImageList menuImagesMagenta = new ImageList();
                menuImagesMagenta.ImageSize = new Size(16, 16);
                menuImagesMagenta.TransparentColor = System.Drawing.Color.Magenta;
                menuImagesMagenta.Images.Add((Image)Resources.ResourceManager.GetObject("EditUndo"));
                menuImagesMagenta.Images.Add((Image)Resources.ResourceManager.GetObject("EditRedo"));

                m_tCopySel = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuCopySelected",
                                                                                       m_Language));
                m_tCopySel.Name = "ContextMenuCopySelected";
                m_tCopySel.Image = menuImages.Images[0];

                m_tCopyAll = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuCopyAll",
                                                                                       m_Language));
                m_tCopyAll.Image = menuImages.Images[1];

                m_tDeleteAll = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuClear",
                                                                                         m_Language));
                m_tCopyAll.Name = "ContextMenuClear";
                m_tDeleteAll.Image = menuImagesWhite.Images[0];

                m_tPaste = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuPaste", m_Language));
                m_tPaste.Name = "ContextMenuPaste";
                m_tPaste.Image = menuImages.Images[2];

                m_tFind = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuFind", m_Language));
                m_tFind.Name = "ContextMenuFind";
                m_tFind.Image = menuImages.Images[3];

                m_tCut = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuCut", m_Language));
                m_tCut.Name = "ContextMenuCut";
                m_tCut.Image = menuImages.Images[4];

                m_tUndo = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuUndo", m_Language));
                m_tUndo.Name = "ContextMenuUndo";
                m_tUndo.Image = menuImagesMagenta.Images[0];

                m_tRedo = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuRedo", m_Language));
                m_tRedo.Name = "ContextMenuRedo";
                m_tRedo.Image = menuImagesMagenta.Images[1];

                m_tWordWrap = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuWordWrap",
                                                                                        m_Language));
                m_tWordWrap.Name = "ContextMenuWordWrap";

                m_tAutoScroll = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuAutoScroll",
                                                                                          m_Language));
                m_tAutoScroll.Name = "ContextMenuAutoScroll";

                m_tSaveAs = new ToolStripMenuItem(Resources.ResourceManager.GetString("ContextMenuSaveAs", m_Language));
                m_tSaveAs.Name = "ContextMenuSaveAs";

                m_tCopySel.Click += new System.EventHandler(CopySelectedClicked);
                m_tCopyAll.Click += new System.EventHandler(CopyAllClicked);
                m_tDeleteAll.Click += new System.EventHandler(DeleteAllClicked);
                m_tPaste.Click += new System.EventHandler(PasteClick);
                m_tCut.Click += new System.EventHandler(CutClick);
                m_tFind.Click += new System.EventHandler(FindClick);
                m_tUndo.Click += new System.EventHandler(UndoClick);
                m_tRedo.Click += new System.EventHandler(RedoClick);
                m_tWordWrap.Click += new System.EventHandler(WordWrapClick);
                m_tSaveAs.Click += new System.EventHandler(SaveAsClick);
                m_tAutoScroll.Click += new System.EventHandler(AutoScrollClick);
                // Attached to the control itself, not to a menu item, so it runs on every text
                // change.
                this.TextChanged += new System.EventHandler(AutoScrollTextChanged);
            }
        }

        /// <summary>
        /// Builds a new strip in a fixed order: copy selected, copy all, save as, clear, paste,
        /// cut, then undo and redo, find, word wrap and auto scroll. It then assigns the strip to
        /// ContextMenuStrip. A separator goes before the undo group and before Find only when items
        /// precede it, so the menu never starts with one. Find is always followed by a separator.
        /// Example: CopyEnabled | UndoRedoEnabled with findAndReplaceDialog gives Copy all,
        /// separator, Undo, Redo, separator, Find, separator.
        /// </summary>
        private void UpdateContextMenu()
        {
            if (m_ContextMenu)
            {
                ContextMenuStrip m_RTBContextMenu = new ContextMenuStrip();
                m_RTBContextMenu.Opening += ContextMenuOpening;

                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.CopySelectedEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.CopySelectedEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tCopySel);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.CopyEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.CopyEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tCopyAll);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.SaveAsEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.SaveAsEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tSaveAs);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.ClearEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.ClearEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tDeleteAll);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.PasteEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.PasteEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tPaste);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.CutEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.CutEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tCut);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled)
                {
                    if (m_RTBContextMenu.Items.Count > 0)
                    {
                        ToolStripSeparator m_separator = new ToolStripSeparator();
                        m_RTBContextMenu.Items.Add(m_separator);
                    }
                    m_RTBContextMenu.Items.Add(m_tUndo);
                    m_RTBContextMenu.Items.Add(m_tRedo);
                }
                if (m_FindOptions != ExtendedRichTextBoxFind.nofindDialog)
                {
                    if (m_RTBContextMenu.Items.Count > 0)
                    {
                        ToolStripSeparator m_separator = new ToolStripSeparator();
                        m_RTBContextMenu.Items.Add(m_separator);
                    }
                    m_RTBContextMenu.Items.Add(m_tFind);
                    ToolStripSeparator m_separator2 = new ToolStripSeparator();
                    m_RTBContextMenu.Items.Add(m_separator2);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.WordWrapEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.WordWrapEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tWordWrap);
                }
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.AutoScrollEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.AutoScrollEnabled)
                {
                    m_RTBContextMenu.Items.Add(m_tAutoScroll);
                }
                this.ContextMenuStrip = m_RTBContextMenu;
            }
        }

        /// <summary>
        /// Runs on every opening. All action items are disabled first and then enabled from the
        /// current state. Clear, copy all, find and save as need some text; copy selected and cut
        /// also need a selection. Paste needs text on the clipboard, and undo and redo follow
        /// CanUndo and CanRedo. Word wrap and auto scroll are always enabled.
        /// </summary>
        private void ContextMenuOpening(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This cancel is what keeps a strip built earlier from opening once ContextMenuEnabled
            // is set to false.
            if (!m_ContextMenu)
            {
                e.Cancel = true;
                return;
            }

            // Standard settings
            m_tCopyAll.Enabled = false;
            m_tCopySel.Enabled = false;
            m_tDeleteAll.Enabled = false;
            m_tPaste.Enabled = false;
            m_tCut.Enabled = false;
            m_tFind.Enabled = false;
            m_tRedo.Enabled = false;
            m_tUndo.Enabled = false;
            m_tWordWrap.Enabled = true;
            // The check mark is refreshed from WordWrap, so it matches even when WordWrap was set
            // by other code.
            m_tWordWrap.Checked = this.WordWrap;
            m_tAutoScroll.Enabled = true;
            m_tSaveAs.Enabled = false;

            // check conditions and set settings depending onto conditions
            if (this.TextLength > 0)
            {
                m_tDeleteAll.Enabled = true;
                m_tCopyAll.Enabled = true;
                m_tFind.Enabled = true;
                m_tSaveAs.Enabled = true;

                if (this.SelectionLength > 0)
                {
                    m_tCopySel.Enabled = true;
                    m_tCut.Enabled = true;
                }
            }

            // Only text counts. Clipboard.GetText returns an empty string when the clipboard holds
            // no text, so an image or file list leaves Paste disabled.
            if (Clipboard.GetText().Length > 0)
            {
                m_tPaste.Enabled = true;
            }
            if (this.CanUndo)
            {
                m_tUndo.Enabled = true;
            }
            if (this.CanRedo)
            {
                m_tRedo.Enabled = true;
            }
        }

        #endregion

        #region Fire events

        /// <summary>
        /// Seeds the dialog with the current selection. The two conditions exclude each other, and
        /// with nofindDialog neither branch runs.
        /// </summary>
        private void FindClick(Object sender, System.EventArgs e)
        {
            if (m_FindOptions == ExtendedRichTextBoxFind.findDialog)
            {
                m_FindDialog.Search(this.SelectedText);
            }
            if (m_FindOptions == ExtendedRichTextBoxFind.findAndReplaceDialog)
            {
                m_FindDialog.Search(this.SelectedText, true);
            }
        }

        private void RedoClick(Object sender, System.EventArgs e)
        {
            if (this.CanRedo)
            {
                this.Redo();
            }
        }

        private void UndoClick(Object sender, System.EventArgs e)
        {
            if (this.CanUndo)
            {
                this.Undo();
            }
        }

        /// <summary>
        /// The clipboard is checked again because its content may have changed after the menu
        /// opened.
        /// </summary>
        private void PasteClick(Object sender, System.EventArgs e)
        {
            if (Clipboard.GetText().Length > 0)
            {
                this.Paste();
            }
        }

        /// <summary>
        /// With undo/redo enabled, the text is selected and removed by a Delete key press sent
        /// through SendKeys, rather than by Clear. SendKeys needs a running message loop, which is
        /// why Application.MessageLoop is checked. Without a loop, or with undo/redo disabled,
        /// Clear empties the text.
        /// </summary>
        private void DeleteAllClicked(Object sender, System.EventArgs e)
        {
            if (Application.MessageLoop && 
            	(m_StandardOptions & ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled) ==
                ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled)
            {
                this.SelectAll();
                SendKeys.Send("{Del}");
            }
            else
            {
                this.Clear();
            }
        }

        /// <summary>
        /// Copies the whole text while keeping the user's selection: the selection is saved, all
        /// text is selected and copied, and the old selection is selected again. Example: with 3..7
        /// selected in a 20-character text, all 20 characters go to the clipboard and 3..7 is
        /// selected afterwards.
        /// </summary>
        private void CopyAllClicked(Object sender, System.EventArgs e)
        {
            int tmpStart;
            int tmpLength;
            lock (m_lockObject)
            {
                tmpStart = this.SelectionStart;
                tmpLength = this.SelectionLength;
            }
            this.SelectAll();
            this.Copy();
            this.DeselectAll();
            this.Select(tmpStart, tmpLength);
        }

        private void CopySelectedClicked(Object sender, System.EventArgs e)
        {
            this.Copy();
        }

        private void CutClick(Object sender, System.EventArgs e)
        {
            this.Cut();
        }

        /// <summary>
        /// The menu check mark, not WordWrap, is the state that is flipped here, and WordWrap is
        /// set to match. ContextMenuOpening syncs the mark from WordWrap before the menu shows.
        /// </summary>
        private void WordWrapClick(Object sender, System.EventArgs e)
        {
            if (!m_tWordWrap.Checked)
            {
                m_tWordWrap.Checked = true;
                this.WordWrap = true;
            }
            else
            {
                if (m_tWordWrap.Checked)
                {
                    m_tWordWrap.Checked = false;
                    this.WordWrap = false;
                }
            }
        }

        /// <summary>
        /// Writes the plain Text, without RTF formatting, to the chosen file. StreamWriter's
        /// default encoding is UTF-8. The default name is fixed and the filter string comes from
        /// the resources. FilterIndex is 1-based, so 2 preselects the second filter entry.
        /// </summary>
        private void SaveAsClick(Object sender, System.EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.FileName = "BuildOutput";
            saveDialog.Filter = Resources.ResourceManager.GetString("SaveFileDialogFilter");
            saveDialog.FilterIndex = 2;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                Stream fil;
                if ((fil = saveDialog.OpenFile()) != null)
                {
                    StreamWriter pw = new StreamWriter(fil);
                    pw.Write(this.Text);
                    // Closing the writer flushes the buffered text before the stream itself is
                    // closed.
                    pw.Close();
                    fil.Close();
                }
            }
        }

        /// <summary>
        /// Only flips the check mark. The mark itself is the auto scroll state that
        /// AutoScrollTextChanged reads.
        /// </summary>
        private void AutoScrollClick(Object sender, System.EventArgs e)
        {
            if (!m_tAutoScroll.Checked)
            {
                m_tAutoScroll.Checked = true;
            }
            else
            {
                if (m_tAutoScroll.Checked)
                {
                    m_tAutoScroll.Checked = false;
                }
            }
        }

        /// <summary>
        /// While auto scroll is checked, every text change moves the caret to the end of the text
        /// and scrolls it into view.
        /// </summary>
        private void AutoScrollTextChanged(Object sender, System.EventArgs e)
        {
            if (m_tAutoScroll.Checked)
            {
                this.SelectionStart = this.Text.Length;
                this.ScrollToCaret();
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Setting this always rebuilds the context menu, even when the value is unchanged. The
        /// getter returns the raw flags, including ToolTipEnabled.
        /// </summary>
        [
        Category("Standard functions"),
        DisplayName("Standard functions"),
        Description("Enables or disables standard functions, note: Undo will not work properly in managed / unmanaged mixed mode"),
        Editor(typeof (StandardFunctionsEditor), typeof (UITypeEditor))
        ]
        public ExtendedRichTextBoxStandardFunctions StandardOptions
        {
            get { return m_StandardOptions; }
            set
            {
                m_StandardOptions = value;
                UpdateContextMenu();
            }
        }

        /// <summary>
        /// Only stores the flag and rebuilds nothing. Turning it off makes ContextMenuOpening
        /// cancel the strip that is already assigned, and turning it back on lets that strip open
        /// again.
        /// </summary>
        [
        Category("Standard functions"),
        DisplayName("Context menu enabled"),
        Description("Enables or disables a context menu with the standard functions"),
        DefaultValue(true)
        ]
        public bool ContextMenuEnabled
        {
            get { return m_ContextMenu; }
            set { m_ContextMenu = value; }
        }

        /// <summary>
        /// A view of the ToolTipEnabled bit in m_StandardOptions. Setting it sets or clears that
        /// one bit and leaves the other flags alone. It does not rebuild the menu, which has no
        /// tooltip item.
        /// </summary>
        [
        Category("Standard functions"),
        DisplayName("Tool tip enabled"),
        Description("Enables or disables a simple tool tip for the text box"),
        DefaultValue(false)
        ]
        public bool ToolTipEnabled
        {
            get
            {
                return ((m_StandardOptions &
                         ExtendedRichTextBoxStandardFunctions.ToolTipEnabled) ==
                        ExtendedRichTextBoxStandardFunctions.ToolTipEnabled);
            }
            set
            {
                if (value)
                {
                    m_StandardOptions |= ExtendedRichTextBoxStandardFunctions.ToolTipEnabled;
                }
                else
                {
                    m_StandardOptions &= ~ExtendedRichTextBoxStandardFunctions.ToolTipEnabled;
                }
            }
        }

        /// <summary>
        /// Gives derived classes the concrete component, for use in overrides of SearchText or
        /// ReplaceText.
        /// </summary>
        protected Find.FindComponent FindDialog
        {
            get { return m_FindDialog; }
        }

        /// <summary>
        /// Forwards to the find component. Like the other find dialog properties below, it writes
        /// only when the value differs.
        /// </summary>
        [
        Category("Find Dialog"),
        DefaultValue(false),
        Description("Enabling disabling the MessageBox which shows the search result, useful for testing purpose")
        ]
        public bool SilenceOption
        {
            get { return m_FindDialog.SilenceOption; }
            set
            {
                if (m_FindDialog.SilenceOption != value)
                {
                    m_FindDialog.SilenceOption = value;
                }
            }
        }

        [
        Category("Find Dialog"),
        DisplayName("Replace all button"),
        Description("Find dialog should display a replace all button."),
        DefaultValue(true)
        ]
        public bool FindDialogAllowDisplayReplaceAll
        {
            get { return m_FindDialog.AllowDisplayReplaceAll; }
            set
            {
                if (m_FindDialog.AllowDisplayReplaceAll != value)
                {
                    m_FindDialog.AllowDisplayReplaceAll = value;
                }
            }
        }

        [
        Category("Find Dialog"),
        DisplayName("Toggle replace mode"),
        Description("User should be able to toggle between search and replace mode while dialog stays open."),
        DefaultValue(true)
        ]
        public bool FindDialogAllowToggleReplaceMode
        {
            get { return m_FindDialog.AllowToggleReplaceMode; }
            set
            {
                if (m_FindDialog.AllowToggleReplaceMode != value)
                {
                    m_FindDialog.AllowToggleReplaceMode = value;
                }
            }
        }

        /// <summary>
        /// Controls the component's RegularExpressionMode, which the constructor turns on. Whether
        /// SearchText matches by regex is decided by TextSearchEventArgs.RegularExpression, not by
        /// this property.
        /// </summary>
        [
        Category("Find Dialog"),
        DisplayName("Regular expression option"),
        Description("Find dialog displays a regular expression option check box."),
        DefaultValue(true)
        ]
        public bool RegularExpressionOption
        {
            get { return m_FindDialog.RegularExpressionMode; }
            set
            {
                if (m_FindDialog.RegularExpressionMode != value)
                {
                    m_FindDialog.RegularExpressionMode = value;
                }
            }
        }

        /// <summary>
        /// Rebuilds the context menu only when the value changes, so the Find item appears or
        /// disappears with it.
        /// </summary>
        [
        Category("Find Dialog"),
        DisplayName("Find options"),
        Description(
            "Specifies if a search dialog a search and replace dialog or none of them should be displayed."),
        DefaultValue(ExtendedRichTextBoxFind.findAndReplaceDialog)
        ]
        public ExtendedRichTextBoxFind DisplayFindDialog
        {
            get { return m_FindOptions; }
            set
            {
                if (m_FindOptions != value)
                {
                    m_FindOptions = value;
                    UpdateContextMenu();
                }
            }
        }

        /// <summary>
        /// Stored and passed on to the find component. The menu captions keep the culture that was
        /// in effect when the constructor read them.
        /// </summary>
        [
        Category("Culture information"),
        DefaultValue(typeof (CultureInfo), "en-US"),
        Description("Gets or sets the current culture for the extended rich text box")
        ]
        public CultureInfo Culture
        {
            get { return m_Language; }
            set
            {
                m_Language = value;
                if (m_FindDialog != null)
                {
                    m_FindDialog.Culture = value;
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid. It exposes the same component as FindDialog, through its
        /// interface.
        /// </summary>
        [
        Browsable(false)
        ]
        public IFindComponent FindDialogInterface
        {
            get { return m_FindDialog; }
        }

        #endregion

        #region Private routines dealing with the find, find replace dialog

        private void FindDialogTextSearchEventHandler(object sender, TextSearchEventArgs _eargs)
        {
            SearchText(_eargs);
        }

        private void FindDialogTextReplaceEventHandler(object sender, TextReplaceEventArgs _eargs)
        {
            ReplaceText(_eargs);
        }

        /// <summary>
        /// Closing the dialog ends the search session: HideSelection is written back and the
        /// remembered hit is cleared, so the next session starts at the caret.
        /// </summary>
        private void FindDialogClosedEvent(object sender, EventArgs _eargs)
        {
            UnInitalizeSearch();
        }

        /// <summary>
        /// HideSelection is turned off so the selected hit stays visible while focus is in the find
        /// dialog.
        /// </summary>
        private void InitializeSearch()
        {
            if (!m_SearchDialogOpen)
            {
                m_SearchDialogOpen = true;
                m_HideSelection = this.HideSelection;
                this.HideSelection = false;
            }
        }

        /// <summary>
        /// Runs on every close, even when no search started a session, and then writes back
        /// whatever m_HideSelection last held.
        /// </summary>
        private void UnInitalizeSearch()
        {
            this.HideSelection = m_HideSelection;
            m_SearchDialogOpen = false;
            m_selLength = 0;
            m_selStart = 0;
        }

        /// <summary>
        /// Performs one search step per dialog request. The first search of a session saves and
        /// turns off HideSelection. The search runs by regex, upward or downward and yields an
        /// index. A hit is remembered, selected and scrolled to. A miss sets SearchFinished.
        /// </summary>
        protected virtual void SearchText(TextSearchEventArgs _eargs)
        {
            if (_eargs.FirstSearch)
            {
                InitializeSearch();
            }
            // A caret moved since the last hit (a replace, a click) starts the search at the caret.
            if (this.SelectionStart != m_selStart)
            {
                m_selStart = this.SelectionStart;
                m_selLength = 0;
            }
            // check conditions
            if ((this.Text.Length > 0) && (_eargs.SearchText.Length > 0))
            {
                int index = -1;
                if (_eargs.RegularExpression)
                {
                    index = FindWithRegEx(_eargs);
                }
                else
                {
                    if ((_eargs.RichTextBoxFindOptions &
                         RichTextBoxFinds.Reverse) == RichTextBoxFinds.Reverse)
                    {
                        index = FindUp(_eargs);
                    }
                    else
                    {
                        index = FindDown(_eargs);
                    }
                }

                if (index >= 0)
                {
                    _eargs.SearchSucceeded = true;
                    // A regex hit's length was already stored by FindWithRegEx from the match,
                    // while a plain hit spans the search text. Example: "ab" found at 10 gives
                    // m_selStart 10 and m_selLength 2, so the next downward search starts at 12.
                    m_selLength = _eargs.RegularExpression ? m_selLength : _eargs.SearchText.Length;
                    m_selStart = index;

                    // The hit is selected here (a regex hit has no Find call, and Mono's Find
                    // selects nothing); with NoHighlight only the caret is moved to the hit.
                    if ((RichTextBoxFinds.NoHighlight & _eargs.RichTextBoxFindOptions) == RichTextBoxFinds.NoHighlight)
                    {
                        this.Select(index, 0);
                    }
                    else
                    {
                        this.Select(index, m_selLength);
                    }

                    try
                    {
                        // Any exception from ScrollToCaret is caught and discarded, so the hit
                        // stays selected and SearchSucceeded stays set.
                        this.ScrollToCaret();
                    }
                    catch (System.Exception )
                    {
                    }
                }
                else
                {
                    // A miss on the first search means nothing was found at all. A miss on a later
                    // search ends the session, but it still counts as succeeded because earlier
                    // searches found hits.
                    if (_eargs.FirstSearch)
                    {
                        _eargs.SearchSucceeded = false;
                    }
                    else
                    {
                        _eargs.SearchSucceeded = true;
                    }
                    _eargs.SearchFinished = true;
                }
            }
        }

        /// <summary>
        /// Ignores case unless MatchCase is set and runs right to left for Reverse. It matches from
        /// a start position derived from the last hit. It returns the match index and stores the
        /// match length in m_selLength, or returns -1. An invalid pattern shows the exception
        /// message in a message box and returns -1.
        /// </summary>
        private int FindWithRegEx(TextSearchEventArgs _eargs)
        {
            RegexOptions rop = RegexOptions.IgnoreCase;
            int index = -1;
            try
            {
                bool rightToLeft = false;
                if ((_eargs.RichTextBoxFindOptions & RichTextBoxFinds.Reverse) == RichTextBoxFinds.Reverse)
                {
                    rop |= RegexOptions.RightToLeft;
                    rightToLeft = true;
                }
                if ((_eargs.RichTextBoxFindOptions & RichTextBoxFinds.MatchCase) == RichTextBoxFinds.MatchCase)
                {
                    // IgnoreCase is always set at this point, so the exclusive or clears it.
                    rop ^= RegexOptions.IgnoreCase;
                }

                Regex rEx = new Regex(_eargs.SearchText, rop);
                int startPos = -1;
                // The first search starts at m_selStart, which SearchText has just moved to the
                // caret if the caret moved. Later downward searches start after the last hit,
                // clamped to the text length. Upward searches start at the hit's start, since a
                // right-to-left Regex looks only at text before its start position. Example: last
                // hit at 5 with length 3 gives 8 going down and 5 going up.
                if (_eargs.FirstSearch)
                {
                    startPos = m_selStart;
                }
                else
                {
                    if (rightToLeft)
                    {
                        startPos = m_selStart;
                    }
                    else
                    {
                        startPos = m_selStart + m_selLength;
                        startPos = (startPos > this.TextLength) ? this.TextLength : startPos;
                    }
                    startPos = (startPos < 0) ? 0 : startPos;
                }
                Match match = rEx.Match(this.Text, startPos);
                if (match.Success)
                {
                    index = match.Index;
                    m_selLength = match.Length;
                }
            }
            catch (ArgumentException aex)
            {
                MessageBox.Show(aex.Message);
            }
            return index;
        }

        /// <summary>
        /// Decides how many characters at the caret a single replace may overwrite. With a
        /// selection, the result is the selection length only when the selected text equals the
        /// search text, otherwise 0. The test uses string.CompareTo, which is culture-sensitive and
        /// case-sensitive. Without a selection, only NoHighlight mode, where hits are not selected,
        /// compares the m_selLength characters at the caret with the search text. A result of 0
        /// means nothing is replaced.
        /// </summary>
        private int GetReplaceStringLength(TextReplaceEventArgs _eargs)
        {
            bool no_highlight = ((_eargs.RichTextBoxFindOptions & RichTextBoxFinds.NoHighlight) ==
                                 RichTextBoxFinds.NoHighlight);
            if (this.SelectionLength > 0)
            {
                if (this.SelectedText.CompareTo(_eargs.SearchText) == 0)
                {
                    return this.SelectionLength;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                if (no_highlight)
                {
                    if (m_selLength > 0)
                    {
                        string tString = this.Text.Substring(this.SelectionStart, m_selLength);
                        if (_eargs.SearchText.CompareTo(tString) == 0)
                        {
                            return m_selLength;
                        }
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// A single replace overwrites the current hit at SelectionStart. A replace all goes to
        /// SafeReplaceAll.
        /// </summary>
        protected virtual void ReplaceText(TextReplaceEventArgs _eargs)
        {
            if (!_eargs.ReplaceAll)
            {
                int sLength = GetReplaceStringLength(_eargs);
                if (sLength > 0)
                {
                    ReplaceSubString(this.SelectionStart, sLength, _eargs.ReplaceText);
                }
            }
            else
            {
                SafeReplaceAll(_eargs);
            }
        }

        /// <summary>
        /// Assigning SelectedText leaves the caret just after the inserted text, with nothing
        /// selected.
        /// </summary>
        private void ReplaceSubString(int startPos, int length, string sreplace)
        {
            this.Select(startPos, length);
            this.SelectedText = sreplace;
        }

        /// <summary>
        /// A forward plain-text search. It starts just past the last hit when the caret is still at
        /// that hit, otherwise at the caret, clamped to the text length. At the end of the text, -1
        /// is returned without calling Find. Example: last hit at 4 with length 3 and the caret
        /// still at 4 gives a start of 7.
        /// </summary>
        private int FindDown(TextSearchEventArgs _eargs)
        {
            int startPos = 0;
            int endPos = this.Text.Length;
            if (this.SelectionStart == m_selStart)
            {
                startPos = m_selStart + m_selLength;
            }
            else
            {
                startPos = this.SelectionStart;
            }

            startPos = (startPos > this.Text.Length) ? this.Text.Length : startPos;

            int index = -1;
            if (startPos == endPos)
            {
                return index;
            }

            index = this.Find(_eargs.SearchText, startPos, _eargs.RichTextBoxFindOptions);
            return index;
        }

        /// <summary>
        /// Backward plain-text search over 0..startPos, the caret or the start of the last hit, so a
        /// hit that ends where the last one began is found. A start of 0 means there is nothing
        /// left to search, so -1 is returned.
        /// </summary>
        private int FindUp(TextSearchEventArgs _eargs)
        {
            int startPos = this.Text.Length;
            int endPos = 0;
            if (this.SelectionStart == m_selStart)
            {
                startPos = m_selStart;
            }
            else
            {
                startPos = this.SelectionStart;
            }

            startPos = Math.Max(endPos, startPos);

            int index = -1;
            if (startPos == endPos)
            {
                return index;
            }

            // Searches the range 0..startPos; with Reverse in the options, Find returns the last
            // hit in that range.
            index = this.Find(_eargs.SearchText, endPos, startPos, _eargs.RichTextBoxFindOptions);
            return index;
        }

        /// <summary>
        /// Replaces every hit from the caret onward or, with Reverse, back from the caret to the
        /// start, and reports the count in NumberOfReplaced. Each pass searches, replaces and moves
        /// the start; the loop ends when a search fails. Example: text "a-a-a", caret 0, "a" to
        /// "bb": hits are found at 0, 3 and 6 of the changing text, startPos becomes 2, 5 and 8,
        /// and the count is 3.
        /// </summary>
        private void SafeReplaceAll(TextReplaceEventArgs _eargs)
        {
            int index = -1;
            int startPos = this.SelectionStart;
            int endPos = this.Text.Length;
            int replaceCounter = 0;
            bool reverse = false;
            // Only the regex uses these options; the plain-text Find calls take their case rule
            // from the search options directly.
            RegexOptions rop = ((_eargs.RichTextBoxFindOptions & RichTextBoxFinds.MatchCase) ==
                                RichTextBoxFinds.MatchCase) ? RegexOptions.None : RegexOptions.IgnoreCase;
            if ((_eargs.RichTextBoxFindOptions & RichTextBoxFinds.Reverse) == RichTextBoxFinds.Reverse)
            {
                reverse = true;
                rop |= RegexOptions.RightToLeft;
                // Going up, endPos 0 is the low end of the range 0..startPos that the backward
                // Find covers.
                endPos = 0;
            }
            Regex rEx;
            try
            {
                rEx = _eargs.RegularExpression ? new Regex(_eargs.SearchText, rop) : null;
            }
            catch (ArgumentException aex)
            {
                // As FindWithRegEx: an invalid pattern is shown, nothing is replaced.
                MessageBox.Show(aex.Message);
                return;
            }
            // This length serves plain-text search; the regex branch overwrites it with each
            // match's length.
            int length = _eargs.SearchText.Length;
            do
            {
                if (_eargs.RegularExpression)
                {
                    Match match = rEx.Match(this.Text, startPos);
                    index = match.Success ? match.Index : -1;
                    length = match.Length;
                }
                else if (reverse)
                {
                    // The backward search covers 0..startPos.
                    index = this.Find(_eargs.SearchText, endPos, startPos, _eargs.RichTextBoxFindOptions);
                }
                else
                {
                    index = this.Find(_eargs.SearchText, startPos, _eargs.RichTextBoxFindOptions);
                }
                if (index > -1)
                {
                    // The replaced span is the search text, or the regex match.
                    ReplaceSubString(index, length, _eargs.ReplaceText);
                    replaceCounter++;
                    // The next search starts just past the replacement or, searching up, ends where it begins.
                    startPos = reverse ? index : index + _eargs.ReplaceText.Length;
                }
            } while (index > -1);
            // NumberOfReplaced is 0 when the first search already fails.
            _eargs.NumberOfReplaced = replaceCounter;
        }

        #endregion

        #region Overwriting protected methodes

        /// <summary>
        /// The base handler runs first. The tooltip shows only when the ToolTipEnabled bit is set,
        /// and only once per hover until the mouse leaves.
        /// </summary>
        protected override void OnMouseHover(System.EventArgs e)
        {
            base.OnMouseHover(e);

            if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.ToolTipEnabled) ==
                ExtendedRichTextBoxStandardFunctions.ToolTipEnabled)
            {
                ShowToolTipExt();
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            // Clearing the flag lets the next hover show the tooltip again.
            m_extTooltipShown = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// The find shortcuts need some text and a find mode that allows them, and they suppress
        /// the key press only when they act. F3 passes whether Shift is held to SearchNext. The
        /// copy, cut, paste, select-all, undo and redo shortcuts match only with Control as the
        /// sole modifier, and they suppress the key press whether or not their flag is set. When
        /// they act, they return without calling base.OnKeyDown.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool textPresent = (this.Text != null) && (this.Text.Length > 0);

            if (((e.KeyCode == Keys.F) && (e.Control)) && textPresent)
            {
                if (m_FindOptions != ExtendedRichTextBoxFind.nofindDialog)
                {
                    m_FindDialog.Search(this.SelectedText);
                    e.SuppressKeyPress = true;
                }
            }
            else if (((e.KeyCode == Keys.H) && (e.Control)) && textPresent)
            {
                if (m_FindOptions == ExtendedRichTextBoxFind.findAndReplaceDialog)
                {
                    m_FindDialog.Search(this.SelectedText, true);
                    e.SuppressKeyPress = true;
                }
            }
            else if (((e.KeyCode == Keys.F3) && textPresent))
            {
                if (m_FindOptions != ExtendedRichTextBoxFind.nofindDialog)
                {
                    m_FindDialog.SearchNext(e.Shift);
                    e.SuppressKeyPress = true;
                }
            }
            else if ((e.KeyCode == Keys.C) && (e.Modifiers == Keys.Control))
            {
                e.SuppressKeyPress = true;
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.CopyEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.CopyEnabled)
                {
                    this.Copy();
                    return;
                }
            }
            else if ((e.KeyCode == Keys.X) && (e.Modifiers == Keys.Control))
            {
                e.SuppressKeyPress = true;
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.CutEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.CutEnabled)
                {
                    this.Cut();
                    return;
                }
            }
            else if ((e.KeyCode == Keys.V) && (e.Modifiers == Keys.Control))
            {
                e.SuppressKeyPress = true;
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.PasteEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.PasteEnabled)
                {
                    base.Paste();
                    return;
                }
            }
            else if ((e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control))
            {
                e.SuppressKeyPress = true;
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.CopyEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.CopyEnabled)
                {
                    // Select all is gated by CopyEnabled, as there is no flag of its own for it.
                    this.SelectAll();
                    return;
                }
            }
            else if ((e.KeyCode == Keys.Z) && (e.Modifiers == Keys.Control))
            {
                e.SuppressKeyPress = true;
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled)
                {
                    if (this.CanUndo)
                    {
                        this.Undo();
                        return;
                    }
                }
            }
            else if ((e.KeyCode == Keys.Y) && (e.Modifiers == Keys.Control))
            {
                e.SuppressKeyPress = true;
                if ((m_StandardOptions & ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled) ==
                    ExtendedRichTextBoxStandardFunctions.UndoRedoEnabled)
                {
                    if (this.CanRedo)
                    {
                        this.Redo();
                    }
                }
            }
            // Reached by any key not handled and returned above, including Ctrl+Y after a redo and
            // Ctrl+Z when nothing can be undone.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Detaches the three find component events. It disposes the copy selected, copy all,
        /// clear, paste, cut and find items, the tooltip and the designer container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_FindDialog != null)
                {
                    m_FindDialog.TextSearchEventHandler -= FindDialogTextSearchEventHandler;
                    m_FindDialog.TextReplaceEventHandler -= FindDialogTextReplaceEventHandler;
                    m_FindDialog.FindDialogClosedEvent -= FindDialogClosedEvent;
                }

                // Removing a newly created delegate works because delegates for the same method
                // and target compare equal.
                m_tCopySel.Click -= new System.EventHandler(CopySelectedClicked);
                m_tCopySel.Dispose();
                m_tCopyAll.Click -= new System.EventHandler(CopyAllClicked);
                m_tCopyAll.Dispose();
                m_tDeleteAll.Click -= new System.EventHandler(DeleteAllClicked);
                m_tDeleteAll.Dispose();
                m_tPaste.Click -= new System.EventHandler(PasteClick);
                m_tPaste.Dispose();
                m_tCut.Click -= new System.EventHandler(CutClick);
                m_tCut.Dispose();
                m_tFind.Click -= new System.EventHandler(FindClick);
                m_tFind.Dispose();

                if (m_extTooltip != null)
                {
                    m_extTooltip.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }

    #endregion
}
