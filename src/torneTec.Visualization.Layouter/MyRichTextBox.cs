/*
 * Single-line inline editor used while a toolbox node is renamed. It is parented to the toolbox
 * and stays hidden until shown, and it closes itself on Escape, on a successful Enter, or when it
 * loses focus. Closing hides it, raises Closed once and disposes it, so each instance serves a
 * single rename. When its content resizes, it suspends native redraw and sizes itself to fit the
 * text. When it shrinks, it also repaints the owning node and the toolbox.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace torneTec.Visualization.Layouter
{
    internal class MyRichTextBox : RichTextBox
    {
        public event EventHandler Closed;

        private ToolBoxNodeText TextNode;

        private const Int32 WM_USER = 0x400;
        private const Int32 WM_SETREDRAW = 0x000B;
        private const Int32 EM_GETEVENTMASK = (WM_USER + 59);
        private const Int32 EM_SETEVENTMASK = (WM_USER + 69);
        /// <summary>
        /// Set by the first Close call, so any later call, such as one from OnLostFocus during
        /// closing, does nothing.
        /// </summary>
        private bool IsClosing;
        // user32 does not load under Mono: the redraw and event mask messages are skipped there.
        private static readonly bool NativeMessages = Type.GetType("Mono.Runtime") == null;

        [DllImport("user32", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, IntPtr lParam);

        public MyRichTextBox(ToolBoxNodeText text)
        {
            this.Visible = false;
            this.Multiline = false;
            this.DoubleBuffered = true;
            // Parenting to the toolbox makes Location relative to the toolbox client area.
            this.Parent = text.m_Owner.ToolBox;
            this.BackColor = text.m_Owner.ToolBox.BackColor;
            this.BorderStyle = BorderStyle.None;
            TextNode = text;
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Keys are handled here only when no Ctrl, Shift or Alt is held; every other
            // combination goes to the base class.
            if (ModifierKeys == 0)
            {
                if (keyData == Keys.Escape)
                {
                    Close();
                    return true;
                }
                else if (keyData == Keys.Enter)
                {
                    // Enter asks the owning node to rename. The box closes only when Rename
                    // returns true and otherwise stays open for correction. Enter is consumed
                    // either way.
                    if (TextNode.m_Owner != null)
                    {
                        if (TextNode.m_Owner.Rename(this.Text))
                        {
                            Close();
                        }
                    }
                    return true;
                }
                else if (keyData == Keys.Space)
                {
                    // The space replaces the selection by hand. With text "abcd", "c" selected and
                    // n = 2, the removal gives "abd", the insertion gives "ab d", and the caret
                    // lands at 3.
                    int n = this.SelectionStart;
                    this.Text = this.Text.Remove(n, this.SelectedText.Length);
                    this.Text = this.Text.Insert(n, " ");
                    this.SelectionStart = n + 1;
                    this.Invalidate();
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        protected override void OnContentsResized(ContentsResizedEventArgs e)
        {
            IntPtr savedEventMask = IntPtr.Zero;

            try
            {
                if (NativeMessages)
                {
                    // Redraw is switched off and the event mask saved before resizing; the finally
                    // block restores both even if the resize throws.
                    SendMessage(this.Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                    savedEventMask = SendMessage(this.Handle, EM_GETEVENTMASK, 0, IntPtr.Zero);
                }

                // Width is the content width plus one pixel plus the font size in points, e.g. 50
                // + 1 + 9 = 60.
                int width = e.NewRectangle.Width + 1 + (int)this.Font.Size;
                // When the box shrinks, the node and the toolbox are repainted first, so the strip
                // the box no longer covers is redrawn.
                if (width < this.Width)
                {
                    if (TextNode.m_Owner != null)
                    {
                        TextNode.m_Owner.Invalidate();
                        TextNode.m_Owner.ToolBox.Update();
                    }
                    this.Invalidate();
                    this.Update();
                }
                this.Width = width;
            }
            finally
            {
                if (NativeMessages)
                {
                    SendMessage(this.Handle, EM_SETEVENTMASK, 0, savedEventMask);
                    SendMessage(this.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                }
            }
            base.OnContentsResized(e);
        }


        protected override void OnLostFocus(EventArgs e)
        {
            Close();
            base.OnLostFocus(e);
        }

        public void Close()
        {
            if (!IsClosing)
            {
                IsClosing = true;
                this.Hide();
                if (Closed != null)
                {
                    Closed(this, EventArgs.Empty);
                }
                this.Dispose();
            }
        }
    }
}
