/*
 * A check box that paints itself. Each paint clears to the parent's colour and then calls
 * DrawCheckBox with the control's own text, font, client area, enabled state and checked state.
 * DrawCheckBox takes all its inputs as arguments, so it can draw the same box and label onto any
 * Graphics and rectangle. Mouse and space-key handlers track a pressed flag, and the key handlers
 * also repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Design;

namespace AlraVio
{
    [ToolboxBitmap(typeof(CheckBox))]
    internal class WelrevexListCheckBox : CheckBox
    {
        public WelrevexListCheckBox()
        {
        }

        #region Protected members

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            pressed = false;
            base.OnMouseUp(mevent);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            pressed = true;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Color bgColor = Color.White;
            if (Parent != null)
            {
                // The parent's colour is rebuilt with alpha 255, so a transparent or
                // half-transparent parent colour still gives an opaque clear. With no parent, the
                // clear is white.
                bgColor = Color.FromArgb(0xff, Parent.BackColor.R, Parent.BackColor.G, Parent.BackColor.B);
            }
            g.Clear(bgColor);
            DrawCheckBox(g, Text, Font, ClientRectangle, Enabled, Checked);
        }

        #endregion

        internal void DrawCheckBox(Graphics graphics, string text, Font font,
                                   Rectangle bounds, bool isEnabled, bool isChecked)
        {
            Color bkColor = Color.Black;
            Color disabledColor = Color.Gray;
            Color tickColor = Color.FromArgb(0, 176, 176);
            Color textColor = Color.Black;

            if (!isEnabled)
            {
                textColor = disabledColor;
            }

            // The box is a fixed 11 by 11 square at the top-left of bounds, and the label
            // rectangle starts at its right edge. After the 4-pixel offset below, bounds X=0 and
            // Width=100 give a label from X=15 with width 84, ending at 99, at full height.
            Rectangle box = new Rectangle(bounds.X, bounds.Y, 11, 11);
            Rectangle tbox = new Rectangle(box.X + box.Width, box.Y, bounds.Width - 16, bounds.Height);
            using (Pen pen = new Pen(Color.LightGray))
            {
                graphics.DrawRectangle(pen, box);
            }

            using (SolidBrush textBrush = new SolidBrush(textColor))
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;
                tbox.Offset(4, 0);
                graphics.DrawString(text, font, textBrush, tbox, sf);
            }

            // The tick is two 2-pixel lines through (3,4), (6,8) and (12,1), relative to the box
            // corner. It is drawn whether or not the control is enabled; only the label turns gray
            // when disabled.
            if (isChecked)
            {
                using (Pen p = new Pen(tickColor, 2))
                {
                    graphics.DrawLine(p, box.X + 3, box.Y + 4, box.X + 6, box.Y + 8);
                    graphics.DrawLine(p, box.X + 6, box.Y + 8, box.X + 12, box.Y + 1);
                }
            }
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Font = new Font("Arial", 7);
            this.ResumeLayout(false);
        }

        #endregion
        #region KeyListener

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            if (kevent.KeyCode == Keys.Space)
            {
                pressed = true;
                Invalidate();
            }
            base.OnKeyDown(kevent);
        }

        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            // Any key release clears the flag, not only the space key.
            if (pressed)
            {
                pressed = false;
                Invalidate();
            }
            base.OnKeyUp(kevent);
        }
        #endregion

        private bool pressed = false;
    }
}
