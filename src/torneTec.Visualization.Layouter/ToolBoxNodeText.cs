/*
 * Text part of a toolbox node: it measures and draws the owning node's Text, underlines default
 * nodes and runs inline renaming. StartRename saves and clears the node text, then places a
 * MyRichTextBox over the text area, which handles Enter and Escape. When the box closes,
 * TextBox_Closed restores the saved text if no new text was set and ends the renaming state.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Visualization.Layouter._internal;

namespace torneTec.Visualization.Layouter
{
    public class ToolBoxNodeText : ToolBoxNodeItem
    {
        #region Constructors

        public ToolBoxNodeText(ToolBoxNode owner)
            :
            base(owner)
        {
        }

        #endregion


        #region Properties

        private string TextString;
        private Color TextColorRef = SystemColors.WindowText;

        public Color TextColor
        {
            get
            {
                
                return TextColorRef;
            }
            set
            {
                TextColorRef = value;
            }

        }

        protected internal string Text
        {
            get
            {
                // Without an owner the text reads as empty rather than null.
                string result = "";

                if (m_Owner != null)
                {
                    result = m_Owner.Text;
                }

                return result;
            }

            set
            {
                m_Owner.Text = value;
            }
        }

        #endregion


        #region Methods

        public override int Width
        {
            get
            {
                int size = 0;

                // Measured on every call with a Graphics made from the toolbox handle, plus one
                // pixel, so the width follows the current text and font.
                using (Graphics gfx = Graphics.FromHwnd(m_Owner.ToolBox.Handle))
                {
                    size = (int)(gfx.MeasureString(this.Text, m_Owner.NodeFont).Width) + 1;
                }

                return size;
            }
        }

        public override int Height
        {
            get { return m_Owner.Height; }
        }

        public override bool QueryHitPoint(Point p)
        {
            bool bInHit = false;

            Point drawPoint = this.DrawPosition;

            Rectangle rect = new Rectangle(
                (X + drawPoint.X),
                (Y + drawPoint.Y),
                this.Width,
                m_Owner.Height);
            p.Offset(-m_Owner.ToolBox.AutoScrollPosition.X, -m_Owner.ToolBox.AutoScrollPosition.Y);

            if (rect.Contains(p))
            {
                bInHit = true;
            }

            return bInHit;
        }

        public override void Draw(Graphics gfx, bool local)
        {
            base.Draw(gfx, local);

            // font height
            int nFontHeight = (int)(gfx.MeasureString(this.Text, m_Owner.NodeFont).Height) + 1;
            // In local mode the text starts 16 pixels right of the origin, beside the 16-pixel
            // icon that ToolBoxNodeIcon draws at the origin. The vertical centring uses integer
            // division: a row height of 20 and a font height of 15 give 10 - 7 = 3.
            Point drawPoint = local ? new Point(16, 0) : this.DrawPosition;

            // text position
            PointF point = new PointF(
                (X + drawPoint.X),
                (Y + (m_Owner.Height / 2 - nFontHeight / 2) + drawPoint.Y));

            // Default nodes are drawn with an underlined copy of the node font; the copy and the
            // brush are disposed after each draw.
            if (m_Owner.Default)
            {
                using (Font boldFont = new Font(m_Owner.NodeFont, FontStyle.Underline))
                {
                    using (System.Drawing.Brush brush = new SolidBrush(TextColor))
                    {
                        gfx.DrawString(this.Text, boldFont, brush, point);
                    }
                }
            }
            else
            {
                using (System.Drawing.Brush brush = new SolidBrush(TextColor))
                {
                    gfx.DrawString(this.Text, m_Owner.NodeFont, brush, point);
                }
            }

        }

        internal void StartRename()
        {
            // Only one rename runs at a time: IsRenaming blocks a second box until TextBox_Closed
            // clears it.
            if ((m_Owner != null) && (m_Owner.ToolBox != null) && !m_Owner.IsRenaming)
            {
                m_Owner.IsRenaming = true;

                MyRichTextBox box = new MyRichTextBox(this);
                box.Closed += new EventHandler(TextBox_Closed);
                box.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
                box.Font = m_Owner.NodeFont;

                // The box receives the current text before it is cleared below, and it is made 3
                // pixels wider than the measured text.
                box.Text = this.Text;
                box.Width = this.Width + 3;

                Point textLocation = this.DrawPosition;
                textLocation.X += 2;
                textLocation.Y += (this.Height - m_Owner.NodeFont.Height) / 2;
                // Only the vertical scroll offset is added. The box sits 2 pixels right of the
                // draw position and is centred on the row by font height.
                textLocation.Y += m_Owner.ToolBox.AutoScrollPosition.Y;
                box.Height = this.Height - 4;
                box.Location = textLocation;
                box.Show();
                box.Focus();
                box.SelectAll();

                // The original text is saved and the node text emptied, so the node paints blank
                // beneath the editor.
                TextString = this.Text;
                this.Text = String.Empty;
            }
        }

        private void TextBox_Closed(object sender, EventArgs e)
        {
            // If the node still has no text when the box closes, as after Escape or losing focus
            // without a successful rename, the saved text comes back.
            if (String.IsNullOrEmpty(this.Text))
            {
                this.Text = TextString;
            }

            m_Owner.IsRenaming = false;
        }


        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A carriage return moves focus to the toolbox, so the box loses focus and closes;
            // Handled keeps the character out of the box.
            if (e.KeyChar == '\r')
            {
                m_Owner.ToolBox.Focus();
                e.Handled = true;
            }
            else
            {
                // Any other key scrolls the toolbox fully to the right when horizontal scrolling
                // is active.
                if (m_Owner.ToolBox.HorizontalScroll.Enabled && (m_Owner.ToolBox.HorizontalScroll.Maximum > 0))
                {
                    m_Owner.ToolBox.HorizontalScroll.Value = m_Owner.ToolBox.HorizontalScroll.Maximum;
                }
            }
        }

        #endregion
    }
}
