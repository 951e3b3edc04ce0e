/*
 * Paints a vertical scroll bar using the fields it shares with WelrevexScrollBar. Each paint lays
 * out a square decrease button at the top and an increase button at the bottom, both sized from
 * the client width, with the track between them and a knob 2.5 widths tall. It then stores the
 * knob's allowed offset range and draws the track, the knob and both end buttons, in that order.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlraVio
{
    [ToolboxBitmap(typeof(ScrollBar))]
    public class WelrevexVScrollBar
        : WelrevexScrollBar
    {
        /// <summary>
        /// Marks this bar as vertical by setting the base's dominant axis to Y.
        /// </summary>
        public WelrevexVScrollBar()
            : base()
        {
            this.dominateAxis = eDominateAxis.eYAxis;

        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // Focus or hover switch the outline to the focus color, and the disabled state swaps
            // in the disabled text and gradient colors; these are written to the shared fields,
            // not to locals.
            if (this.Focused)
            {
                this.colorOutline = colorOutlineFocus;
            }
            if (hover)
            {
                colorOutline = colorOutlineFocus;
            }
            if (!this.Enabled)
            {
                this.colorText = colorTextDisabled;
                this.colorStart = colorDarkGrayDisabledStart;
                this.colorEnd = colorDarkGrayDisabledEnd;
            }
            Graphics graphics = pevent.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Color parentColor = Color.White;
            if (this.Parent != null)
            {
                parentColor = Color.FromArgb(255, this.Parent.BackColor.R, this.Parent.BackColor.G, this.Parent.BackColor.B);
            }
            graphics.Clear(parentColor);
            // Example with a 20 by 200 client: inflating by 2 leaves a width of 16, so both
            // buttons are 16 square. The decrease button spans Y 2 to 18, the increase button Y
            // 182 to 198, and the track Y 18 to 182.
            RectangleF clientRect = this.ClientRectangle;
            clientRect.Inflate(-2, -2);
            float buttonSize = clientRect.Width;



            decButtonRect.X = 0;
            decButtonRect.Y = clientRect.Top;
            decButtonRect.Width = clientRect.Width;
            decButtonRect.Height = buttonSize;

            incButtonRect.X = 0;
            incButtonRect.Y = clientRect.Bottom - decButtonRect.Height;
            incButtonRect.Width = clientRect.Width;
            incButtonRect.Height = buttonSize;

            center.X = 0;
            center.Y = decButtonRect.Bottom;
            center.Width = clientRect.Width;
            center.Height = incButtonRect.Top - decButtonRect.Bottom;

            // Dimensions must be computed first, because the maximum travel subtracts the knob
            // height. In the example, the knob is 40 high, the minimum offset is 19 (2 + 16 + 1)
            // and the maximum is (int)(198 - 16 - 40) = 142.
            CalculateKnobDimensions(clientRect);

            CalculateKnobTravel(clientRect, decButtonRect, incButtonRect);


            // An offset of 0 or -1 is treated as unset and places the knob at the top of its
            // travel.
            if (knobOffset == 0 || knobOffset == -1) knobOffset = knobOffsetMin;
            knobRect.Y = knobOffset;

            DrawTrack(graphics, center);
            DrawKnob(graphics, knobRect);

            using (SolidBrush buttonBrush = new SolidBrush(Color.FromArgb(180, 180, 180)))
            {
                DrawEnd(graphics, buttonBrush, decButtonRect, eDrawEnd_Side.eTopSide);
                DrawEnd(graphics, buttonBrush, incButtonRect, eDrawEnd_Side.eBottomSide);
            }
        }

        private void CalculateKnobDimensions(RectangleF clientRectangle)
        {
            knobRect.X = 0;
            knobRect.Y = knobOffset;
            knobRect.Width = clientRectangle.Width;
            knobRect.Height = clientRectangle.Width * 2.5f;
        }

        private void CalculateKnobTravel(RectangleF clientRect, RectangleF decButtonRect, RectangleF incButtonRect)
        {
            knobOffsetMin = (int)clientRect.Top + (int)decButtonRect.Height + 1;
            knobOffsetMax = (int)(clientRect.Bottom - incButtonRect.Height - knobRect.Height);
        }

        private void DrawTrack(Graphics graphics, RectangleF center)
        {
            // Fills only the middle half, leaving a quarter of the width on each side; a 16-wide
            // track keeps 4 pixels on each side and fills 8.
            int trackInnerSeparator = (int)(center.Width * 0.25f);
            using (LinearGradientBrush BackBrush = new LinearGradientBrush(center, Color.White, Color.FromArgb(215, 215, 215), 0f))
            {

                graphics.FillRectangle(BackBrush, center.X + trackInnerSeparator, center.Y, center.Width - trackInnerSeparator * 2, center.Height);
            }
        }

        /// <summary>
        /// The rectangle is narrowed by 4 pixels on each side and shaped as a capsule: half-circles
        /// as wide as the rectangle at top and bottom, joined by CloseFigure, filled with a
        /// left-to-right gradient and outlined in gray.
        /// </summary>
        protected void DrawKnob(Graphics graphics, RectangleF rect)
        {
            rect.Inflate(-4, 0);
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(rect.Left, rect.Top, rect.Width, rect.Width, 180, 180);
            path.AddArc(rect.Left, rect.Bottom - rect.Width, rect.Width, rect.Width, 0, 180);

            path.CloseFigure();
            using (LinearGradientBrush backBrush = new LinearGradientBrush(rect, Color.White, Color.FromArgb(235, 235, 235), 0f))
            {
                graphics.FillPath(backBrush, path);
            }

            using (Pen borderPen = new Pen(Color.FromArgb(160, 160, 160)))
            {
                graphics.DrawPath(borderPen, path);
            }
            path.Dispose();
        }
    }
}
