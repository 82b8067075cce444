/*
 * Paints a tab strip by hand on top of the WinForms TabControl, and adds mnemonic handling and a
 * native font update. OnPaint calls DrawControl, which fills the background and draws the top
 * border of the page area. It then calls DrawTab for each tab inside a clip, and finally covers
 * the page border in the selected tab's back color. DrawTab finds each tab's image by index or
 * key, loading a missing keyed image through Localization into the ImageList on first paint. On
 * Mono, focus lookup and font setting take managed paths instead of user32.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Drawing.Text;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// Owner-drawn tab control; its look comes from OnPaint, which depends on the UserPaint style
    /// set in the constructor.
    /// </summary>
    class CustomTabControl : TabControl
    {

        /// <summary>
        /// Sets the control styles so that the control and its tabs are drawn by this class.
        /// </summary>
        internal CustomTabControl()
        {

            // Enable user painting.
            SetStyle(ControlStyles.UserPaint, true);

            // Enable double buffering to improve drawing performance.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            // Repaint the control when resizing.
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Tab padding of 4 pixels left and right and none above or below sets the spacing
            // around each tab's text and image.
            this.Padding = new Point(4, 0);
            // Mono's tab page looks its image key up in the image list at once, so the list must
            // exist before the first page gets a key.
            if (Type.GetType("Mono.Runtime") != null)
            {
                this.ImageList = new System.Windows.Forms.ImageList();
            }
        }
        internal void DrawControl(Graphics g)
        {
            // An invisible control draws nothing and leaves the graphics untouched.
            if (!Visible)
                return;

            // ClientRectangle covers the whole control including the tab strip, while
            // DisplayRectangle is only the page area below the tabs.
            Rectangle tabControlArea = ClientRectangle;
            Rectangle tabArea = DisplayRectangle;

            //draw bar
            Brush backgroundBrush = new SolidBrush(SystemColors.Control);
            g.FillRectangle(backgroundBrush, tabControlArea);
            backgroundBrush.Dispose();

            // The page rectangle is grown by the 3D border width on every side, so the top line
            // sits on the page's outer edge; the line starts 2 pixels further left than the grown
            // rectangle.
            int thickness = SystemInformation.Border3DSize.Width;
            Pen border = new Pen(SystemColors.ControlDark);
            tabArea.Inflate(thickness, thickness);
            var source = new Point[7];
            source[0] = new Point(tabArea.Left - 2, tabArea.Top);
            source[1] = new Point(tabArea.Right, tabArea.Top);
            g.DrawLine(border, source[0], source[1]);
            border.Dispose();

            //clip region so that we don't overdraw the actual TabPage
            Region oldRegion = g.Clip;
            // With the offset at zero, the clip spans exactly the grown page width and the full
            // control height, so tab drawing is cut at the page's left and right edges.
            int offsetWidth = 0;
            Rectangle newClipRect = new Rectangle(tabArea.Left, tabControlArea.Top, tabArea.Width + offsetWidth, tabControlArea.Height);
            g.SetClip(newClipRect);
            for (int i = 0; i < TabCount; i++)
            {
                // Tabs are drawn after the top line, so the selected tab's bottom lines in DrawTab
                // paint over it.
                DrawTab(g, TabPages[i], i);
            }

            // Restoring the saved clip lets the following page-border strokes reach outside the
            // tab area.
            g.Clip = oldRegion;

            if (this.SelectedTab != null)
            {
                //overdraw the page border with the background color of the selected tab
                border = new Pen(this.SelectedTab.BackColor);
                // Two rectangles one pixel apart, in the selected page's back color, cover the
                // inner edge of the page border. For a grown area at (0, 20) sized 100 by 80, the
                // first is at (1, 21) sized 98 by 78 and the second 97 by 77.
                tabArea.Offset(1, 1);
                tabArea.Width -= 2;
                tabArea.Height -= 2;
                g.DrawRectangle(border, tabArea);
                tabArea.Width -= 1;
                tabArea.Height -= 1;
                g.DrawRectangle(border, tabArea);
                border.Dispose();
            }

        }


        internal void DrawTab(Graphics g, TabPage tabPage, int index)
        {
            // The same tab rectangle is held twice: tabBounds for the shape, and a float copy that
            // the image step narrows for the text.
            Rectangle tabBounds = GetTabRect(index);
            RectangleF tabTextArea = GetTabRect(index);
            bool isSelected = (this.SelectedIndex == index);
            bool isLast = index == this.TabCount - 1;

            #region draw tab shape
            // Seven points trace the tab outline: up the left side, a 2 pixel bevel at each top
            // corner, down the right side and back to the start.
            Point[] points = new Point[7];
            points[0] = new Point(tabBounds.Left, tabBounds.Bottom);
            points[1] = new Point(tabBounds.Left, tabBounds.Top + 2);
            points[2] = new Point(tabBounds.Left + 2, tabBounds.Top);
            points[3] = new Point(tabBounds.Right - 2, tabBounds.Top);
            points[4] = new Point(tabBounds.Right, tabBounds.Top + 2);
            points[5] = new Point(tabBounds.Right, tabBounds.Bottom);
            points[6] = new Point(tabBounds.Left, tabBounds.Bottom);


            if (isSelected)
                g.FillPolygon(new SolidBrush(SystemColors.ControlLightLight), points);


            // Only the selected tab gets a full outline. Other tabs get a short divider at their
            // right edge, inset 3 pixels at top and bottom, and the last tab gets none.
            if (isSelected)
                g.DrawPolygon(SystemPens.ControlDark, points);
            else if (!isLast)
            {
                points = new Point[2];
                points[0] = new Point(tabBounds.Right, tabBounds.Top + 3);
                points[1] = new Point(tabBounds.Right, tabBounds.Bottom - 3);
                g.DrawPolygon(SystemPens.ControlDark, points);
            }
            #endregion
            #region draw bottom line
            // The selected tab's bottom edge and the pixel row below it are redrawn in its page's
            // back color, which erases the top border line from DrawControl beneath it, so the tab
            // opens into its page.
            if (isSelected)
            {
                Pen finisher = new Pen(tabPage.BackColor);
                g.DrawLine(finisher, tabBounds.Left + 1, tabBounds.Bottom, tabBounds.Right - 1, tabBounds.Bottom);
                g.DrawLine(finisher, tabBounds.Left + 1, tabBounds.Bottom + 1, tabBounds.Right - 1, tabBounds.Bottom + 1);
                finisher.Dispose();
            }
            #endregion

            #region draw image

            // A tab has an image when it sets an index or a key; the ImageList is created on
            // demand so that a keyed image can be added to it.
            if (tabPage.ImageIndex >= 0 || !string.IsNullOrEmpty(tabPage.ImageKey))
            {
                if (this.ImageList == null)
                {
                    this.ImageList = new System.Windows.Forms.ImageList();
                }

                int imageIndex = tabPage.ImageIndex;

                // A key overrides the index. When the key is not yet in the list, the image is
                // fetched through Localization under ("Substructure", key) as an "Icon" resource
                // and stored under that key, so later paints find it directly.
                if (!string.IsNullOrEmpty(tabPage.ImageKey))
                {
                    if (this.ImageList == null)
                    {
                        this.ImageList = new System.Windows.Forms.ImageList();
                    }

                    imageIndex = this.ImageList.Images.IndexOfKey(tabPage.ImageKey);
                    if (imageIndex < 0)
                    {
                        Image image = Localization.Localize(NTuple<string>.Create("Substructure", tabPage.ImageKey), StaticEnv, null, "Icon") as Image;
                        if (image != null)
                        {
                            this.ImageList.Images.Add(tabPage.ImageKey, image);
                            imageIndex = this.ImageList.Images.IndexOfKey(tabPage.ImageKey);
                            tabPage.Text += "";
                        }
                    }
                }

                try
                {
                    // If no image was found, the index stays -1 and the list indexer throws; the
                    // empty catch then skips the image and leaves the text area at full tab width.
                    Image tabPageImage = this.ImageList.Images[imageIndex];
                    // The image sits 4 pixels in from the tab's left and is centered vertically:
                    // with a 19 pixel tab and a 16 pixel image, Y becomes top + 1 + 1 = top + 2.
                    // The text area then starts one image width further right.
                    Rectangle imageBounds = new Rectangle(tabBounds.X + 4, tabBounds.Y + 1, tabPageImage.Width, tabPageImage.Height);
                    int offset = tabPageImage.Width;
                    imageBounds.Y += (tabBounds.Height - tabPageImage.Height) / 2;
                    tabTextArea.X += offset;
                    tabTextArea.Width -= offset;
                    g.DrawImage(tabPageImage, imageBounds);
                }
                catch (Exception)
                {
                }
            }
            #endregion

            #region draw text
            // Text is centered both ways and cut with an ellipsis when too wide. An ampersand in
            // the text is shown as an underlined mnemonic, which ProcessMnemonic matches against.
            StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.Show
            };

            // Selected tabs use their page's fore color, and all others the system gray text
            // color.
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.DrawString(tabPage.Text, SystemFonts.MenuFont, 
                new SolidBrush(isSelected ? tabPage.ForeColor : SystemColors.GrayText), tabTextArea, stringFormat);
            #endregion
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting runs first, then DrawControl paints over the whole client area.
            base.OnPaint(e);
            DrawControl(e.Graphics);
        }

        #region implementation for mnemonics

        /// <summary>Processes a mnemonic character by selecting the tab page it belongs to.</summary>
        /// <param name="charCode">The character that is the mnemonic.</param>
        protected override bool ProcessMnemonic(char charCode)
        {
            // If we don't have a parent, we could not possibly have focus.
            // This keeps us from crashing trying to call GetFocusedControl.
            if (Parent == null)
                return base.ProcessMnemonic(charCode);

            // Focus is looked up from the native focus window, or on Mono by searching the
            // window's controls.
            Control focused = GetFocusedControl();
            // Mnemonics are handled only when focus is on this control, a sibling, or a control
            // two levels down. Missing parents are skipped.
            if (focused == null ||
                !(focused.Equals(this) || (focused.Parent != null && (focused.Parent.Controls.Contains(this) ||
                    (focused.Parent.Parent != null && focused.Parent.Parent.Controls.Contains(this))))))
            {
                return base.ProcessMnemonic(charCode);
            }

            // The character is tried as given and in upper case. The first page whose text marks
            // it as mnemonic is selected and the key counts as handled.
            foreach (TabPage page in TabPages)
            {
                if (IsMnemonic(charCode, page.Text) ||
                    IsMnemonic(char.ToUpper(charCode), page.Text))
                {
                    SelectedTab = page;
                    return true;
                }
            }

            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Returns the managed control owning the native focus window, or null when no window has
        /// focus or the handle belongs to no WinForms control.
        /// </summary>
        Control GetFocusedControl()
        {
            Control control = null;
            IntPtr focused;
            try
            {
                focused = GetFocus();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                // Without user32 (Mono) the answer is the focused control of this control's window.
                return FocusedIn(TopLevelControl);
            }
            if (focused != IntPtr.Zero)
            {
                control = Control.FromHandle(focused);
            }

            return control;
        }

        /// <summary>
        /// Depth-first search: returns c when it has focus, otherwise the first focused control
        /// among its descendants in Controls order, or null if none has focus.
        /// </summary>
        static Control FocusedIn(Control c)
        {
            return c == null || c.Focused ? c : c.Controls.Cast<Control>().Select(FocusedIn).FirstOrDefault(f => f != null);
        }

        #region Win32 API methods and listings

        /// <summary>
        /// Native user32 entry points. Calling them where user32 is absent raises
        /// DllNotFoundException or EntryPointNotFoundException, which GetFocusedControl catches.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Window message numbers for setting a control's font and for announcing a font change.
        /// </summary>
        private const int WM_SETFONT = 0x30;
        private const int WM_FONTCHANGE = 0x1d;

        #endregion
        #endregion

        #region implementation to apply the tab font
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Fonts are applied through window messages, so the font is sent once more after the
            // control is created and has a handle.
            OnFontChanged(EventArgs.Empty);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Mono has no user32: its tab control takes the font as it is.
            if (Type.GetType("Mono.Runtime") != null)
            {
                return;
            }

            // The managed font is turned into a GDI font handle and sent with WM_SETFONT; the
            // nonzero last argument asks the control to redraw. UpdateStyles then reapplies the
            // window styles.
            IntPtr hFont = this.Font.ToHfont();
            SendMessage(this.Handle, WM_SETFONT, hFont, new IntPtr(-1));
            SendMessage(this.Handle, WM_FONTCHANGE, IntPtr.Zero, IntPtr.Zero);
            this.UpdateStyles();
        }
        #endregion
        /// <summary>
        /// Localization environment used for the tab icon lookup in DrawTab.
        /// </summary>
        private const string StaticEnv = "torneTec.Common.PropertyTreeView.ControlSelector.EnhancedControlSelector.DropDown";
    }
}
