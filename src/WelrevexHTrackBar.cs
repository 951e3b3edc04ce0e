/*
 * Draws a horizontal track bar with ticks and a pointed knob, and turns mouse and keyboard input
 * into a bounded integer Value. Each paint recomputes the layout, rebuilds a list of snap points
 * (one per Interval step from Minimum to Maximum) and stores the knob's bounds. The mouse handlers
 * hit-test that stored knob rectangle and snap drags to the nearest snap point, so mouse input
 * depends on a paint having happened first. Keyboard input and clicks beside the knob go through
 * ValueInc, ValueDec, ValueMax and ValueMin, which clamp the value and assign it through the Value
 * setter, so ValueChanged fires only on a real change. Drags write the backing field directly and
 * raise Scroll and ValueChanged themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlraVio
{
    /// <summary>
    /// OnSizeChanged keeps the height between MIN_HEIGHT and MAX_HEIGHT, and OnPaint also caps its
    /// layout height at MAX_HEIGHT.
    /// </summary>
    [ToolboxBitmap(typeof(TrackBar))]
    public class WelrevexHTrackBar
        : Control
    {
        #region Settings

        public bool ValuesMirror
        {
            get;
            set;
        }

        /// <summary>
        /// Selects both where ticks are drawn and the knob's outline. None and BottomRight give a
        /// downward-pointing knob, TopLeft gives an upward one and Both gives a plain rectangle.
        /// None also suppresses the ticks.
        /// </summary>
        public TickStyle TickStyle
        {
            get;
            set;
        }

        [System.ComponentModel.Description("Occurs when the user moves the scroll box.")]
        [System.ComponentModel.DisplayName("Scroll")]
        public event EventHandler TrackBarScroll;
        /// <summary>
        /// Raised only by mouse dragging, just before ValueChanged, each time the snapped value
        /// moves; keyboard input and clicks beside the knob raise ValueChanged alone.
        /// </summary>
        public void OnScroll()
        {
            if (TrackBarScroll != null)
            {
                EventArgs e = new EventArgs();
                TrackBarScroll(this, e);
            }
        }

        [System.ComponentModel.Description("Occurs when the value of the control changes.")]
        [System.ComponentModel.DisplayName("ValueChanged")]
        public event EventHandler ValueChanged;
        /// <summary>
        /// Called by the Value setter on a change, and directly by OnMouseMove, whose drag path
        /// bypasses the setter.
        /// </summary>
        public void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                EventArgs e = new EventArgs();
                ValueChanged(this, e);
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(0)]
        public int Minimum
        {
            get { return _minimum; }
            set
            {
                // Maximum and Value are carried along, so the knob always has a snap point.
                _minimum = value;
                if (_maximum < _minimum) _maximum = _minimum;
                // Going through the Value setter here raises ValueChanged and repaints, which
                // assigning the field would not.
                if (_value < _minimum) Value = _minimum;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TicksVisible
        {
            get { return ticksVisible; }
            set
            {
                ticksVisible = value;
                // Of the settings shown, only TicksVisible repaints on its own; TickStyle,
                // TickFrequency and a range change that leaves Value alone take effect at the next
                // paint.
                this.Invalidate();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(10)]
        public int Maximum
        {
            get { return _maximum; }
            set
            {
                // Mirrors Minimum. For example, with Minimum 5, Maximum 10 and Value 7, setting
                // Maximum to 3 leaves Minimum at 3 and Value at 3.
                _maximum = value;
                if (_minimum > _maximum) _minimum = _maximum;
                if (_value > _maximum) Value = _maximum;
            }
        }


        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(0)]
        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Only a real change raises ValueChanged and repaints. The setter does not clamp;
                // ValueInc, ValueDec, dragging and the Minimum and Maximum setters keep the value
                // within Minimum..Maximum.
                if (_value != value)
                {
                    _value = value;
                    OnValueChanged();
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(1)]
        public int TickFrequency
        {
            // The spacing, in value units, between drawn ticks; unlike Interval it has no effect
            // on where the knob can stop. It must be at least 1 for the tick loop in OnPaint to
            // reach Maximum.
            get;
            set;
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(1)]
        public int Interval
        {
            // Another name for SmallChange. It is the keyboard step and also the spacing of the
            // snap points built in OnPaint, so the knob can rest only on Minimum plus multiples of
            // it.
            get
            {
                return SmallChange;
            }
            set
            {
                SmallChange = value;
            }
        }

        public int SmallChange
        {
            get;
            set;
        }

        /// <summary>
        /// The step for clicks beside the knob and for the paging keys. It has no initializer, so
        /// it stays 0 until set, and such input then changes nothing.
        /// </summary>
        public int LargeChange
        {
            get;
            set;
        }


        #endregion
        #region Colors

        /// <summary>
        /// True while the mouse is over the control; together with focus, OnPaint uses it to pick
        /// knobCurrentColor.
        /// </summary>
        bool hover = false;

        bool pressed = false;

        /// <summary>
        /// The knob bounds from the most recent paint. OnMouseDown hit-tests this rectangle and
        /// compares against its left edge to choose the paging direction.
        /// </summary>
        Rectangle knobHotRect = Rectangle.Empty;
        Rectangle knobTravel = Rectangle.Empty;

        /// <summary>
        /// True from a mouse press on the knob until mouse up; only while it is set does
        /// OnMouseMove change the value.
        /// </summary>
        bool isDragging = false;
        Point mouseDownPoint;

        /// <summary>
        /// Rebuilt on every paint, with one entry per Interval step in ascending value order.
        /// OnPaint indexes it by (Value - Minimum) / Interval to place the knob, and drags search
        /// it for the nearest X.
        /// </summary>
        List<HotPoints> valueHotMousePoints = new List<HotPoints>();

        /// <summary>
        /// A snap point: the top-left corner of a one-pixel tick rectangle, paired with the value
        /// that tick stands for.
        /// </summary>
        class HotPoints
        {

            public Point Location
            {
                get;
                set;
            }
            public int Value
            {
                get;
                set;
            }

            public HotPoints(Point location, int value)
            {
                this.Location = location;
                this.Value = value;
            }
        }

        /// <summary>
        /// This holds the value when a drag starts, then the last value reported during it. Scroll
        /// and change events fire once per step, not on every mouse move.
        /// </summary>
        int oldValue;

        #endregion

        bool ticksVisible = true;

        /// <summary>
        /// Backing fields; the Minimum and Maximum setters keep _minimum no greater than _maximum.
        /// </summary>
        int _value;
        int _minimum;
        int _maximum;
        #region Defines

        /// <summary>
        /// Height limits enforced in OnSizeChanged. The TopLeft knob arc is also anchored
        /// MIN_HEIGHT above the knob's bottom.
        /// </summary>
        private const int MAX_HEIGHT = 30;
        private const int MIN_HEIGHT = 18;

        #endregion

        /// <summary>
        /// Ensures the handler is added to the parent's Resize event only once, even if InitLayout
        /// runs again.
        /// </summary>
        private bool parentEvent = false;
        #region Public Functions



        public WelrevexHTrackBar()
        {
            // With user painting and double buffering enabled, OnPaint clears and redraws the
            // whole surface each time.
            SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.AutoSize = false;
            // Minimum is set before Maximum, so neither setter moves the other. Value 0 equals the
            // field's default, so no ValueChanged fires during construction. Interval 1 sets
            // SmallChange to 1.
            this.Minimum = 0;
            this.Maximum = 10;
            this.TickFrequency = 1;
            this.Interval = 1;
            this.Value = 0;
            this.TicksVisible = true;
            this.ValuesMirror = false;
        }

        protected override void InitLayout()
        {
            if (!this.parentEvent)
            {
                // Each resize of the parent triggers a repaint of this control.
                this.Parent.Resize += new EventHandler(Parent_Resize);
                parentEvent = true;
            }
            base.InitLayout();
            
        }

        void Parent_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {

            base.ScaleControl(factor, specified);
        }

        #endregion

        #region Mouse Overrides

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Ends any drag, so later mouse moves no longer change the value.
            pressed = false;
            isDragging = false;

            base.OnMouseUp(mevent);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            this.pressed = true;
            this.Focus();
            // A press on the knob starts a drag and records the starting value in oldValue, so
            // events fire only once the snapped value differs from it.
            if (knobHotRect.Contains(mevent.Location))
            {
                mouseDownPoint = mevent.Location;
                oldValue = _value;
                isDragging = true;
            }
            else
            {
                // Outside the knob, only the X coordinate decides the direction. A press left of
                // the knob's left edge pages down by LargeChange; any other press pages up.
                if (mevent.Location.X < knobHotRect.Location.X)
                {
                    ValueDec(LargeChange);
                    Invalidate();
                }
                else
                {
                    ValueInc(LargeChange);
                    Invalidate();
                }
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
            // Only horizontal distance counts: the squared X difference to each snap point is
            // compared and the nearest one wins. For points at X 9, 27 and 45 (values 0, 1, 2) and
            // the mouse at X 40, the distances are 961, 169 and 25, giving value 2. On a tie, the
            // earlier (lower) value is kept because the comparison is strict.
            if (isDragging)
            {
                float squaredDistance;
                float distanceX;
                float smallestDistance = float.MaxValue;
                int closestValue = this.Minimum;
                int incement = this.Minimum;
                HotPoints hotPoint = null;

                foreach (HotPoints point in valueHotMousePoints)
                {
                    distanceX = e.Location.X - point.Location.X;
                    squaredDistance = distanceX * distanceX;
                    if (squaredDistance < smallestDistance)
                    {
                        smallestDistance = squaredDistance;
                        closestValue = incement;
                        hotPoint = point;
                    }
                    incement++;
                }

                // Writes the field directly, so the setter's events don't fire; Scroll and
                // ValueChanged are raised below instead, in that order.
                _value = hotPoint.Value;

                // Clamped to the current range, because the snap points come from the last paint
                // and Minimum or Maximum may have changed since then.
                if (_value < Minimum)
                {
                    _value = Minimum;
                }
                if (_value > Maximum)
                {
                    _value = Maximum;
                }
                if (_value != oldValue)
                {
                    OnScroll();
                    OnValueChanged();
                    Invalidate();
                }
                // Remembers the last reported value, so further moves within the same snap zone
                // raise nothing.
                oldValue = _value;
            }
            base.OnMouseMove(e);
        }
 
        #endregion
        #region OnPaint
        /// <summary>
        /// Each paint recomputes the layout, the snap points and the knob bounds, then draws ticks,
        /// track and knob in that order, so the knob ends up on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            Color bgPrimaryColor = Color.FromArgb(237, 237, 237);
            Color bgSecondaryColor = Color.FromArgb(202, 202, 202);
            Color bgPrimaryColorDisabled = Color.FromArgb(240, 240, 240);
            Color bgSecondaryColorDisabled = Color.FromArgb(246, 246, 246);
            Color trackPrimaryColor = Color.FromArgb(152, 243, 236);
            Color trackSecondaryColor = Color.FromArgb(29, 211, 210);
            Color trackPrimaryColorDisabled = Color.FromArgb(216, 243, 241);
            Color trackSecondaryColorDisabled = Color.FromArgb(160, 224, 220);
            Color knobPrimaryColor = Color.FromArgb(182, 182, 182);
            Color knobSecondaryColor = Color.FromArgb(29, 211, 210);
            Color knobFocusedColor = Color.Black;
            Color knobOutlineColorDisabled = Color.Gray;
            Color trackStartColor = Color.DarkGray;
            Color trackEndColor = bgPrimaryColor;
            Color knobOutlineTopLeftDisabled = knobFocusedColor;
            Color knobCurrentColor = knobPrimaryColor;
            Color knobOutlinePrimaryColor = Color.Black;
            Color tickColor = Color.FromArgb(0, 176, 176);//dark cyan
            Color tickColorDisabled = Color.FromArgb(182, 182, 182);
            Color tickColorFocused = tickColorDisabled;

            // Focus or hover each switch knobCurrentColor to the secondary color.
            if (Focused)
            {
                knobCurrentColor = knobSecondaryColor;
            }
            if (hover)
            {
                knobCurrentColor = knobSecondaryColor;
            }

            Color knobStartColor = Color.White;
            Color knobEndColor = Color.LightGray;
            Color knobBorderColor = knobPrimaryColor;
            Color tickLineColor = knobPrimaryColor;


            // The disabled state swaps in grays: the track gradient runs between two light grays,
            // and the knob fills with a flat gray of 240 (215 + 25) outlined in 215 gray.
            if (!this.Enabled)
            {
                knobOutlineTopLeftDisabled = knobOutlineColorDisabled;
                trackStartColor = bgPrimaryColorDisabled;
                trackEndColor = bgSecondaryColorDisabled;

                int grayLevel = 215;
                tickLineColor = Color.FromArgb(grayLevel, grayLevel, grayLevel);
                knobStartColor = Color.FromArgb(grayLevel + 25, grayLevel + 25, grayLevel + 25);
                knobEndColor = Color.FromArgb(grayLevel + 25, grayLevel + 25, grayLevel + 25);
                knobBorderColor = Color.FromArgb(grayLevel, grayLevel, grayLevel);
            }
            Graphics graphics = pevent.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Color parentColor = Color.White;
            if (this.Parent != null)
            {
                // The parent's color is forced to full opacity, so Clear paints a solid background
                // matching the parent.
                parentColor = Color.FromArgb(255, this.Parent.BackColor.R, this.Parent.BackColor.G, this.Parent.BackColor.B);
            }
            graphics.Clear(parentColor);
            int tickHeight = 3;

            Rectangle outerClientRect = new Rectangle(ClientRectangle.Location, ClientRectangle.Size);
           
            //this displays your control when it isnt given a restricted height
            if (outerClientRect.Size.Height > MAX_HEIGHT)
            {
                outerClientRect.Size = new Size(outerClientRect.Width, MAX_HEIGHT);
            }

            // Example for a 200 by 30 client with TickStyle None or BottomRight. The upper two
            // thirds (20 high) holds the knob at (0,3,10,20) and the track at (5,6,184,4). Ticks
            // start at X 9 and Y 19 (knob bottom 23 minus 4), spanning 180 wide and 4 high.
            Rectangle clientRectangle = new Rectangle(0, 0, outerClientRect.Width, (int)(outerClientRect.Height * (2.0f/3.0f)));
            Rectangle trackRect = new Rectangle(5, clientRectangle.Height/3, outerClientRect.Width - 16, (int)(clientRectangle.Height * 0.2f));

            Rectangle innerClientRectangle = this.ClientRectangle;
            innerClientRectangle.Inflate(-5, -5);

            Rectangle travel = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

            int knobWidth = this.ClientRectangle.Width / 15;
            if (knobWidth < 10) knobWidth = 10;


            knobTravel = new Rectangle(knobWidth / 2, 0, this.ClientRectangle.Width - knobWidth, this.ClientRectangle.Height);

            float diff = this.Maximum - this.Minimum;
            float percentage = 1.0f;
            if (diff != 0)
            {
                percentage = (this.ClientRectangle.Width / diff);
            }
            float headLocation = (this.Value - Minimum) * percentage;

            knobWidth = 10;
            Rectangle knobRect = new Rectangle(0, 3, knobWidth, clientRectangle.Height);

            

            Rectangle ticksRect = new Rectangle(trackRect.Left + 4, knobRect.Bottom - 4, trackRect.Width - 4, (int)(outerClientRect.Height * (1.0f/7.0f)));
            
            //center and invert rectangles
            if (this.TickStyle == TickStyle.Both)
            {
                // With Both, the track is re-centred vertically within the capped height and then
                // raised 3, while the lower tick row drops 5; the upper row is drawn later with a
                // 25-pixel upward shift.
                int trackWidth = outerClientRect.Width - 16;
                int trackHeight = (int)(clientRectangle.Height * 0.2f);
                trackRect = new Rectangle(5, (outerClientRect.Height / 2) - (trackHeight / 2), trackWidth, trackHeight);
                trackRect.Offset(0, -3);
                ticksRect.Offset(0, 5);
            }

            if (this.TickStyle == TickStyle.TopLeft)
            {
                // With TopLeft, the ticks move 20 up, above the track; the track moves 4 down and
                // the knob is later moved 5 down.
                ticksRect.Offset(0, -20);
                trackRect.Offset(0, 4);
            }


            

            // Snap points are rebuilt from scratch with Interval as the step. With a range of
            // 0..10 and a 180-wide tick area, pixelsPerUnit is 18, so value 3 sits at X (int)(3 *
            // 18 + 9) = 63. Math.Max(1, ...) avoids dividing by zero when Minimum equals Maximum,
            // leaving a single point at Minimum.
            valueHotMousePoints.Clear();
            if (this.Maximum - this.Minimum >= 0)
            {
                Rectangle tickRect;
                float pixelsPerUnit = ((float)ticksRect.Width) / ((float)Math.Max(1, this.Maximum - this.Minimum));
                for (int i = this.Minimum; i <= this.Maximum; i += Interval)
                {



                    float ticksLocation = ((float)i - (float)Minimum) * pixelsPerUnit;
                    tickRect = new Rectangle((int)(ticksLocation + ticksRect.Left), ticksRect.Top, 1, tickHeight);

                    valueHotMousePoints.Add(new HotPoints(tickRect.Location, i));
                }
            }

            List<Rectangle> tickRects = new List<Rectangle>();
            // Drawn ticks use TickFrequency as their step, and none are built when Minimum equals
            // Maximum.
            if (this.Maximum - this.Minimum != 0)
            {
                Rectangle tickRect;
                float pixelsPerUnit = ((float)ticksRect.Width) / ((float)(this.Maximum - this.Minimum));
                for (int i = this.Minimum; i <= this.Maximum; i += this.TickFrequency)
                {



                    float ticksLocation = ((float)i - (float)Minimum) * pixelsPerUnit;
                    tickRect = new Rectangle((int)(ticksLocation + ticksRect.Left), ticksRect.Top, 1, tickHeight);

                    tickRects.Add(tickRect);

                }
            }

            // Centres the knob on the snap point for Value, at index (Value - Minimum) / Interval.
            // With Value 3 and Interval 1, index 3 is at X 63, giving a knob left edge of 58.
            // Value must lie on a snap point within range for this index to exist.
            knobRect.Offset(valueHotMousePoints[(this.Value - Minimum) / Interval].Location.X - (knobRect.Width / 2), 0);
            if (this.TickStyle == TickStyle.TopLeft)
            {
                knobRect.Offset(0, 5);
            }

            // Stored for OnMouseDown's hit test, which therefore uses the bounds from the most
            // recent paint.
            knobHotRect = knobRect;


            if (this.TicksVisible)
            {
                if (this.TickStyle != TickStyle.None)
                {
                    DrawTicks(graphics, tickRects, tickLineColor);

                    if (this.TickStyle == TickStyle.Both)
                    {
                        // For Both, the same tick rectangles are drawn a second time, 25 pixels
                        // higher, through a translation. The transform is then reset to identity
                        // so the track and knob are drawn unshifted.
                        Matrix resetMatrix = new System.Drawing.Drawing2D.Matrix();
                        resetMatrix.Translate(0.0F, -25.0F);
                        graphics.Transform = resetMatrix;

                        DrawTicks(graphics, tickRects, tickLineColor);

                        graphics.Transform = new System.Drawing.Drawing2D.Matrix();
                    }
                }
            }

            DrawTrack(graphics, trackRect, trackStartColor, trackEndColor);

            DrawKnob(graphics, knobRect, knobStartColor, knobEndColor, knobBorderColor);
        }
        #endregion
        #region Private Draw Functions

        private void DebugRectDraw(Graphics graphics, Rectangle rect, Color color)
        {
            using (Brush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, rect);
            }
        }

        /// <summary>
        /// Builds a pill shape: a left half-circle (sweeping 90 to 270 degrees) at the left edge
        /// and a right half-circle starting at Right, each one track height across, joined by
        /// CloseFigure. The pill therefore extends one height past trackRect.Right. It is filled
        /// with a vertical gradient.
        /// </summary>
        private void DrawTrack(Graphics graphics, Rectangle trackRect, Color colorStart, Color colorEnd)
        {
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddArc(trackRect.Left, trackRect.Top, trackRect.Height, trackRect.Height, 90, 180);
            path.AddArc(trackRect.Right, trackRect.Top, trackRect.Height, trackRect.Height, 270, 180);

            path.CloseFigure();
            using (LinearGradientBrush backBrush = new LinearGradientBrush(trackRect, colorStart, colorEnd, 90))
            {
                graphics.FillPath(backBrush, path);
            }
            path.Dispose();
        }

        /// <summary>
        /// Each rectangle is drawn as a vertical one-pixel line at its X, from its top to its
        /// bottom.
        /// </summary>
        private void DrawTicks(Graphics graphics, List<Rectangle> tickRects, Color color)
        {
            using (Pen Tickpen = new Pen(color, 1))
            {
                foreach (Rectangle rect in tickRects)
                {
                    graphics.DrawLine(Tickpen, rect.X, rect.Top, rect.X, rect.Bottom);
                }
            }

        }

        /// <summary>
        /// The outline depends on TickStyle. None and BottomRight: an upper half-circle with its
        /// top at Y 0, then lines down to a centred point; for a knob at (58,3,10,20) the sides end
        /// at Y 11 and the tip is at (63,17). TopLeft: a lower half-circle whose top is MIN_HEIGHT
        /// above the knob bottom, plus a point 6 pixels above the knob top. Both: the plain
        /// rectangle.
        /// </summary>
        private void DrawKnob(Graphics graphics, Rectangle knobRect, Color colorStart, Color colorEnd, Color colorOutline)
        {
            GraphicsPath path = new GraphicsPath();
            List<Point> points = new List<Point>();


            path.StartFigure();
            if (this.TickStyle == TickStyle.Both)
            {

                points.Add(new Point(knobRect.Left, knobRect.Top));
                points.Add(new Point(knobRect.Right, knobRect.Top));
                points.Add(new Point(knobRect.Right, knobRect.Bottom));
                points.Add(new Point(knobRect.Left, knobRect.Bottom));
                path.AddLines(points.ToArray());

            }
            if (this.TickStyle == TickStyle.None)
            {
                path.AddArc(knobRect.Left, 0, knobRect.Width, knobRect.Width, 180, 180);
                path.AddLine(knobRect.Right, (int)(knobRect.Top + (knobRect.Height / 2.3)), ((int)(knobRect.Left + (knobRect.Width / 2.0))), ((int)(knobRect.Top + (knobRect.Height / 1.4))));
                path.AddLine(((int)(knobRect.Left + (knobRect.Width / 2.0))), ((int)(knobRect.Top + (knobRect.Height / 1.4))), knobRect.Left, (int)(knobRect.Top + (knobRect.Height / 2.3)));
            }
            if (this.TickStyle == TickStyle.BottomRight)
            {
                path.AddArc(knobRect.Left, 0, knobRect.Width, knobRect.Width, 180, 180);
                path.AddLine(knobRect.Right, (int)(knobRect.Top + (knobRect.Height / 2.3)), ((int)(knobRect.Left + (knobRect.Width / 2.0))), ((int)(knobRect.Top + (knobRect.Height / 1.4))));
                path.AddLine(((int)(knobRect.Left + (knobRect.Width / 2.0))), ((int)(knobRect.Top + (knobRect.Height / 1.4))), knobRect.Left, (int)(knobRect.Top + (knobRect.Height / 2.3)));
            }
            if (this.TickStyle == TickStyle.TopLeft)
            {
                path.AddArc(knobRect.Left, knobRect.Bottom - MIN_HEIGHT, knobRect.Width, knobRect.Width, 0, 180);
                points.Add(new Point(knobRect.Left, knobRect.Top));
                points.Add(new Point(knobRect.Left + knobRect.Width / 2, knobRect.Top - 6));
                points.Add(new Point(knobRect.Right, knobRect.Top));
                path.AddLines(points.ToArray());
            }

            path.CloseFigure();

            // The gradient spans the whole client area rather than just the knob, so the knob's
            // shading depends on where it sits vertically within the control.
            using (LinearGradientBrush backBrush = new LinearGradientBrush(this.ClientRectangle, colorStart, colorEnd, 90))
            {
                graphics.FillPath(backBrush, path);
            }

            using (Pen borderPen = new Pen(colorOutline, 1))
            {
                graphics.DrawPath(borderPen, path);
            }
            path.Dispose();
        }
        #endregion
        #region Extra

        private void InitializeComponent()
        {

            this.SuspendLayout();
            // 
            // WelrevexHTrackBar
            // 
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Space sets pressed until OnKeyUp clears it; the two arrow keys named here step by
        /// SmallChange.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            if (kevent.KeyCode == Keys.Space)
            {
                pressed = true;
                Invalidate();
            }
            if (kevent.KeyCode == Keys.Left) ValueDec(SmallChange);
            if (kevent.KeyCode == Keys.Right) ValueInc(SmallChange);

            base.OnKeyDown(kevent);
        }

        /// <summary>
        /// Handles key-down messages before normal key dispatch. Two key codes step up by
        /// SmallChange, two step down, one pair jumps to Maximum or Minimum, and one pair pages by
        /// LargeChange. Returning true marks the key as consumed; other keys and messages go to the
        /// base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100)
            {
                Console.WriteLine(msg.WParam.ToString("X") + "  " + msg.LParam.ToString("X"));
                if (msg.WParam.ToInt32() == 0x27 || msg.WParam.ToInt32() == 0x28)
                {
                    ValueInc(SmallChange);
                    Invalidate();
                    return true;
                }
                else if (msg.WParam.ToInt32() == 0x25 || msg.WParam.ToInt32() == 0x26)
                {
                    ValueDec(SmallChange);
                    Invalidate();
                    return true;
                }

                else if (msg.WParam.ToInt32() == 0x23 || msg.WParam.ToInt32() == 0x24)
                {
                    if (msg.WParam.ToInt32() == 0x23) ValueMax(); else ValueMin();
                    Invalidate();
                    return true;
                }
                else if (msg.WParam.ToInt32() == 0x21 || msg.WParam.ToInt32() == 0x22)
                {
                    if (msg.WParam.ToInt32() == 0x22) ValueInc(LargeChange); else ValueDec(LargeChange);
                    Invalidate();
                    return true;
                }

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clamps at Maximum: Value 8 with amount 5 and Maximum 10 gives 10, not 13. Assigning
        /// through Value means ValueChanged fires only when the result differs from the old value.
        /// </summary>
        private void ValueInc(int amount)
        {
            if (Value + amount <= Maximum)
            {
                Value = Value + amount;
            }
            else
            {
                Value = Maximum;
            }
        }

        /// <summary>
        /// Mirrors ValueInc, clamping at Minimum instead: Value 2 with amount 5 and Minimum 0 gives
        /// 0.
        /// </summary>
        private void ValueDec(int amount)
        {
            if (Value - amount >= Minimum)
            {
                Value = Value - amount;
            }
            else
            {
                Value = Minimum;
            }
        }

        private void ValueMax()
        {
            Value = Maximum;
        }

        private void ValueMin()
        {
            Value = Minimum;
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

        #endregion

        /// <summary>
        /// Keeps the height within 18..30. Assigning Size raises this handler again; that nested
        /// pass finds the height in range and goes on to the base.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.Size.Height > MAX_HEIGHT) this.Size = new Size(this.Size.Width, MAX_HEIGHT);
            if (this.Size.Height < MIN_HEIGHT) this.Size = new Size(this.Size.Width, MIN_HEIGHT);
            base.OnSizeChanged(e);
        }
    }
}
