/*
 * Draws a group box as a rounded panel filled with BackgroundColor, with an optional title line
 * above it and a border that takes a separate colour while the control has focus. Mouse and
 * Space-key handlers keep hover and pressed flags in fields that OnPaint reads on the next
 * repaint. Setting either public property calls Invalidate so the change shows at once. InitLayout
 * hooks the parent's Resize event so the box repaints when its container changes size.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlraVio
{
    /// <summary>
    /// The toolbox icon is borrowed from the standard GroupBox.
    /// </summary>
    [ToolboxBitmap(typeof(GroupBox))]
    public class WelrevexGroupBox : GroupBox
    {
        /// <summary>
        /// hover and pressed are only set by the input handlers below and only read in OnPaint.
        /// </summary>
        bool hover = false;
        bool pressed = false;
        bool textEnable;
        Color backgroundColor = Color.White;
        /// <summary>
        /// Guards InitLayout so the parent's Resize handler is attached a single time even if
        /// layout is initialised again.
        /// </summary>
        bool parentEvent = false;

        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
                Invalidate();
            }
        }

        public WelrevexGroupBox()
        {
            // UserPaint makes OnPaint draw everything itself instead of the system theme, and
            // double buffering keeps the full clear-and-redraw in OnPaint from flickering.
            SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            textEnable = true;
        }

        protected override void InitLayout()
        {
            if (!parentEvent)
            {
                // Repainting on parent resize keeps the cleared backdrop in step with the parent's
                // size and colour.
                Parent.Resize += new EventHandler(Parent_Resize);
                parentEvent = true;
            }
            base.InitLayout();
        }

        private void Parent_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
        {
            pressed = false;
            base.OnMouseUp(mevent);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs mevent)
        {
            pressed = true;
            base.OnMouseDown(mevent);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// DefaultValue(true) matches the constructor's initial value, so the designer only
        /// serialises this property when it is false.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool TitleEnable
        {
            get
            {
                return textEnable;
            }
            set
            {
                textEnable = value;
                Invalidate();

            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            Color backgroundTopStart = Color.FromArgb(0xed, 0xed, 0xed);
            Color backgroundTopEnd = Color.FromArgb(0xca, 0xca, 0xca);

            Color backgroundTopDisabledStart = Color.FromArgb(0xf0, 0xf0, 0xf0);
            Color backgroundTopDisabledEnd = Color.FromArgb(0xf6, 0xf6, 0xf6);

            Color backgroundTopPressStart = Color.FromArgb(0x98, 0xf3, 0xec);
            Color backgroundTopPressEnd = Color.FromArgb(0x1d, 0xd3, 0xd2);

            Color backgroundTopHoverStart = Color.FromArgb(0xd8, 0xf3, 0xf1);
            Color backgroundTopHoverEnd = Color.FromArgb(0xa0, 0xe0, 0xdc);

            Color borderColor = Color.FromArgb(0xce, 0xce, 0xce);
            Color focusBorderColor = Color.FromArgb(0x1d, 0xd3, 0xd2);
            Color textColor = Color.Black;
            Color disableColor = Color.Gray;

            Color currentStart = backgroundTopStart;
            Color currentEnd = backgroundTopEnd;
            Color currentTextColor = textColor;
            Color currentBorderColor = borderColor;
            Color currentTopBorderColor = Color.Black;
            // Focus swaps only the outline colour; the panel fill always comes from
            // BackgroundColor.
            if (Focused) currentBorderColor = focusBorderColor;

            if (hover == true)
            {
                currentStart = backgroundTopHoverStart;
                currentEnd = backgroundTopHoverEnd;
            }
            if (pressed == true)
            {
                currentStart = backgroundTopPressStart;
                currentEnd = backgroundTopPressEnd;
            }

            if (!Enabled)
            {
                // A disabled control draws its title text in grey.
                currentTextColor = disableColor;
                currentStart = backgroundTopDisabledStart;
                currentEnd = backgroundTopDisabledEnd;
            }


            Graphics g = pevent.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Color parentColor = Color.White;

            if (Parent != null)
            {
                // Alpha is forced to 255 so Clear paints an opaque backdrop even if the parent's
                // BackColor is translucent.
                parentColor = Color.FromArgb(255, Parent.BackColor.R, Parent.BackColor.G, Parent.BackColor.B);
            }

            g.Clear(parentColor);

            ClientRectangle.Inflate(-5, -5);
            int spacing = 10;

            SizeF sizef = g.MeasureString(Text, Font);
            // The panel starts below the title: a measured text height of 13.4 is cast to 13, so
            // the panel top sits 18 pixels down.
            int topHeight = (int)sizef.Height + 5;

            // With the title hidden the panel fills the whole client area from the top edge.
            if (textEnable == false)
                topHeight = 0;

            Rectangle panelRect = Rectangle.FromLTRB(ClientRectangle.Left,
                ClientRectangle.Top + topHeight,
                ClientRectangle.Right,
                ClientRectangle.Bottom);

            GraphicsPath path = new GraphicsPath();

            path.StartFigure();
            // Four arcs of diameter 10 go clockwise from the top-left corner, starting at 180,
            // 270, 0 and 90 degrees, and CloseFigure joins them with straight edges.
            path.AddArc(panelRect.Left,
                    panelRect.Top,
                    spacing, spacing, 180, 90);
            // Right and bottom arcs are pulled in by spacing + 1 so the 1-pixel pen stays inside
            // the client area; at a width of 200 the top-right arc spans x 189 to 199.
            path.AddArc(panelRect.Right - (spacing + 1),
                        panelRect.Top,
                        spacing, spacing, 270, 90);
            path.AddArc(panelRect.Right - (spacing + 1), panelRect.Bottom - (spacing + 1),
                spacing, spacing, 0, 90);
            path.AddArc(panelRect.Left, panelRect.Bottom - (spacing + 1),
                spacing, spacing, 90, 90);
            path.CloseFigure();

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The fill goes first so the border drawn after it stays visible on top.
            using (SolidBrush sb = new SolidBrush(backgroundColor))
            {
                g.FillPath(sb, path);
            }
            using (Pen brP = new Pen(currentBorderColor, 1.0f))
            {
                g.DrawPath(brP, path);
            }
            path.Dispose();

            // The title strip is a fixed 20 pixels tall, independent of topHeight, and the text is
            // left-aligned and vertically centred in it.
            Rectangle textRect = Rectangle.FromLTRB(ClientRectangle.Left,
                ClientRectangle.Top,
                ClientRectangle.Right,
                ClientRectangle.Top + 20);
            if (textEnable)
            {
                using (SolidBrush sb = new SolidBrush(currentTextColor))
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;

                    g.DrawString(Text, Font, sb, textRect, sf);
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WelrevexGroupBox
            // 
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ResumeLayout(false);
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            // Only Space sets the pressed flag, but releasing any key clears it in OnKeyUp.
            if (kevent.KeyCode == Keys.Space)
            {
                pressed = true;
                Invalidate();
            }
            base.OnKeyDown(kevent);

        }
        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            if (pressed)
            {
                pressed = false;
                Invalidate();
            }
            base.OnKeyUp(kevent);
        }
    }
}
