using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlraVio
{
    /// <summary>
    /// Base of WelrevexHScrollBar and WelrevexVScrollBar. It holds the value, the end buttons and
    /// the knob drag along the dominant axis, and paints the horizontal bar. Mouse hit tests use
    /// the rectangles saved by the last paint.
    /// </summary>
    [ToolboxBitmap(typeof(ScrollBar))]
    public class WelrevexScrollBar
        : Control
    {
        #region Settings

        [System.ComponentModel.Description("Occurs when the value of the control changes.")]
        [System.ComponentModel.DisplayName("ValueChanged")]
        public event EventHandler ValueChanged;
        public void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                EventArgs e = new EventArgs();
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Changing a limit keeps Value within the new range and moves the knob to match.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(0)]
        public int Minimum
        {
            get { return minimum; }
            set
            {
                minimum = value;
                Value = _value;
                PlaceKnob();
                Invalidate();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(100)]
        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                Value = _value;
                PlaceKnob();
                Invalidate();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(0)]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Values outside Minimum..Maximum are clamped. Only a real change moves the knob,
                // raises ValueChanged and repaints.
                if (value < minimum) value = minimum;
                if (value > maximum) value = maximum;
                if (_value != value)
                {
                    _value = value;
                    PlaceKnob();
                    OnValueChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The step of one press on an end button.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(1)]
        public int SmallChange
        {
            get;
            set;
        }

        #endregion
        #region Colors

        protected Color colorOutline = Color.FromArgb(206, 206, 206);
        protected Color colorOutlineFocus = Color.FromArgb(29, 211, 210);
        protected Color colorText = Color.Black;
        protected Color colorTextDisabled = Color.Gray;
        protected Color colorStart = Color.FromArgb(253, 253, 253);
        protected Color colorEnd = Color.FromArgb(218, 218, 218);
        protected Color colorDarkGrayDisabledStart = Color.FromArgb(240, 240, 240);
        protected Color colorDarkGrayDisabledEnd = Color.FromArgb(246, 246, 246);

        #endregion
        #region Layout

        protected enum eDominateAxis { eXAxis, eYAxis }

        protected enum eDrawEnd_Side { eTopSide, eBottomSide, eLeftSide, eRightSide }

        /// <summary>
        /// The axis the knob travels along. The derived constructors set it.
        /// </summary>
        protected eDominateAxis dominateAxis = eDominateAxis.eXAxis;

        protected bool hover = false;

        protected RectangleF decButtonRect;
        protected RectangleF incButtonRect;
        protected RectangleF center;
        protected RectangleF knobRect;

        /// <summary>
        /// The knob's leading edge along the dominant axis, and its travel. Minimum sits at
        /// knobOffsetMin and Maximum at knobOffsetMax.
        /// </summary>
        protected int knobOffset;
        protected int knobOffsetMin;
        protected int knobOffsetMax;

        bool isDragging = false;

        /// <summary>
        /// The distance from the knob's leading edge to the point where the drag started.
        /// </summary>
        int dragGrip;

        int minimum = 0;
        int maximum = 100;
        int _value;

        #endregion

        public WelrevexScrollBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.SmallChange = 1;
        }

        /// <summary>
        /// Works out the knob travel with the layout both bars paint: a 2-pixel margin, square end
        /// buttons as thick as the inner bar and a knob 2.5 times as long. Example: a 20x200
        /// vertical bar travels from 19 to 142.
        /// </summary>
        private void CalculateKnobTravel()
        {
            RectangleF clientRect = this.ClientRectangle;
            clientRect.Inflate(-2, -2);
            float buttonSize = clientRect.Width;
            float start = clientRect.Top;
            float end = clientRect.Bottom;
            if (dominateAxis == eDominateAxis.eXAxis)
            {
                buttonSize = clientRect.Height;
                start = clientRect.Left;
                end = clientRect.Right;
            }
            knobOffsetMin = (int)start + (int)buttonSize + 1;
            knobOffsetMax = (int)(end - buttonSize - buttonSize * 2.5f);
        }

        /// <summary>
        /// Moves the knob to where Value puts it, in proportion along the travel. Called on every
        /// value and size change, so the knob is in place before the first paint.
        /// </summary>
        private void PlaceKnob()
        {
            CalculateKnobTravel();
            knobOffset = knobOffsetMin;
            if (maximum != minimum)
            {
                knobOffset += (int)Math.Round((_value - minimum) * (float)(knobOffsetMax - knobOffsetMin) / (maximum - minimum));
            }
        }

        private int AxisPosition(Point location)
        {
            return dominateAxis == eDominateAxis.eXAxis ? location.X : location.Y;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            PlaceKnob();
            base.OnSizeChanged(e);
        }

        #region Mouse Overrides

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            isDragging = false;
            base.OnMouseUp(mevent);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            this.Focus();
            // The knob is tested first: the top or left button steps down, the other one up.
            if (knobRect.Contains(mevent.Location))
            {
                dragGrip = AxisPosition(mevent.Location) - knobOffset;
                isDragging = true;
            }
            else if (decButtonRect.Contains(mevent.Location))
            {
                Value = Value - SmallChange;
            }
            else if (incButtonRect.Contains(mevent.Location))
            {
                Value = Value + SmallChange;
            }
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

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (isDragging)
            {
                // The knob follows the mouse within its travel, and Value follows in proportion,
                // so the far end gives Maximum. The knob stays under the mouse rather than at the
                // rounded value's place.
                int offset = AxisPosition(e.Location) - dragGrip;
                if (offset < knobOffsetMin) offset = knobOffsetMin;
                if (offset > knobOffsetMax) offset = knobOffsetMax;
                if (knobOffsetMax != knobOffsetMin)
                {
                    Value = minimum + (int)Math.Round((offset - knobOffsetMin) * (float)(maximum - minimum) / (knobOffsetMax - knobOffsetMin));
                }
                knobOffset = offset;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        #endregion
        #region OnPaint

        /// <summary>
        /// Paints the horizontal bar: the same parts as WelrevexVScrollBar, laid out left to right.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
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
            CommonGraphics.InitializeDefaultMode(graphics);
            CommonGraphics.ClearBackground(graphics, this);
            RectangleF clientRect = this.ClientRectangle;
            clientRect.Inflate(-2, -2);
            float buttonSize = clientRect.Height;

            decButtonRect = new RectangleF(clientRect.Left, clientRect.Top, buttonSize, buttonSize);
            incButtonRect = new RectangleF(clientRect.Right - buttonSize, clientRect.Top, buttonSize, buttonSize);
            center = RectangleF.FromLTRB(decButtonRect.Right, clientRect.Top, incButtonRect.Left, clientRect.Bottom);
            knobRect = new RectangleF(knobOffset, clientRect.Top, buttonSize * 2.5f, buttonSize);

            // A quarter of the height is left empty above and below the track.
            int trackInnerSeparator = (int)(center.Height * 0.25f);
            using (LinearGradientBrush backBrush = new LinearGradientBrush(center, Color.White, Color.FromArgb(215, 215, 215), 90f))
            {
                graphics.FillRectangle(backBrush, center.X, center.Y + trackInnerSeparator, center.Width, center.Height - trackInnerSeparator * 2);
            }

            DrawKnob(graphics, knobRect);

            using (SolidBrush buttonBrush = new SolidBrush(Color.FromArgb(180, 180, 180)))
            {
                DrawEnd(graphics, buttonBrush, decButtonRect, eDrawEnd_Side.eLeftSide);
                DrawEnd(graphics, buttonBrush, incButtonRect, eDrawEnd_Side.eRightSide);
            }
        }

        #endregion
        #region Draw Functions

        private void DrawKnob(Graphics graphics, RectangleF rect)
        {
            // Narrows the knob by 4 pixels above and below, with semicircle caps at both ends.
            rect.Inflate(0, -4);
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(rect.Left, rect.Top, rect.Height, rect.Height, 90, 180);
            path.AddArc(rect.Right - rect.Height, rect.Top, rect.Height, rect.Height, 270, 180);
            path.CloseFigure();
            using (LinearGradientBrush backBrush = new LinearGradientBrush(rect, Color.White, Color.FromArgb(235, 235, 235), 90f))
            {
                graphics.FillPath(backBrush, path);
            }

            using (Pen borderPen = new Pen(Color.FromArgb(160, 160, 160)))
            {
                graphics.DrawPath(borderPen, path);
            }
        }

        /// <summary>
        /// Draws an end button: a rounded square in the control's gradient and outline, with an
        /// arrow filled by the given brush pointing to the given side.
        /// </summary>
        protected void DrawEnd(Graphics graphics, Brush brush, RectangleF rect, eDrawEnd_Side side)
        {
            float round = rect.Width / 3f;
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(rect.Left, rect.Top, round, round, 180, 90);
            path.AddArc(rect.Right - round, rect.Top, round, round, 270, 90);
            path.AddArc(rect.Right - round, rect.Bottom - round, round, round, 0, 90);
            path.AddArc(rect.Left, rect.Bottom - round, round, round, 90, 90);
            path.CloseFigure();
            using (LinearGradientBrush backBrush = new LinearGradientBrush(rect, colorStart, colorEnd, 90f))
            {
                graphics.FillPath(backBrush, path);
            }
            using (Pen borderPen = new Pen(colorOutline))
            {
                graphics.DrawPath(borderPen, path);
            }

            // The arrow fills the middle 40 percent of the button.
            RectangleF a = rect;
            a.Inflate(-rect.Width * 0.3f, -rect.Height * 0.3f);
            float midX = a.Left + a.Width / 2f;
            float midY = a.Top + a.Height / 2f;
            PointF[] arrow;
            switch (side)
            {
                case eDrawEnd_Side.eTopSide:
                    arrow = new PointF[] { new PointF(a.Left, a.Bottom), new PointF(midX, a.Top), new PointF(a.Right, a.Bottom) };
                    break;
                case eDrawEnd_Side.eBottomSide:
                    arrow = new PointF[] { new PointF(a.Left, a.Top), new PointF(midX, a.Bottom), new PointF(a.Right, a.Top) };
                    break;
                case eDrawEnd_Side.eLeftSide:
                    arrow = new PointF[] { new PointF(a.Right, a.Top), new PointF(a.Left, midY), new PointF(a.Right, a.Bottom) };
                    break;
                default:
                    arrow = new PointF[] { new PointF(a.Left, a.Top), new PointF(a.Right, midY), new PointF(a.Left, a.Bottom) };
                    break;
            }
            graphics.FillPolygon(brush, arrow);
            using (Pen arrowPen = new Pen(colorText))
            {
                graphics.DrawPolygon(arrowPen, arrow);
            }
        }

        #endregion
    }
}
