using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;


namespace AlraVio
{
    #region TextLayoutHelper2 Class

    // Text Helper Class
    public class TextLayoutHelper2
    {
        public enum eTextRectPosition
        {
            eTopCenter,
            eTopLeft,
            eTopRight,
            eBottomCenter,
            eBottomLeft,
            eBottomRight
        };

        // Returns a rectangle that is large enough to hold the text drawn in the passed font, and positioned in the
        // prescribed position around the point.
        public static Rectangle BuildTextRectangle(
                Graphics graphics,
                Font font,
                string str,
                Point pt,
                eTextRectPosition position)
        {
            // The width gets 10 extra pixels of padding. Only the centre positions are offset; the
            // Left and Right positions keep the point as the top-left corner.
            SizeF size = graphics.MeasureString(str, font);

            Rectangle rect = new Rectangle(pt.X, pt.Y, (int)size.Width + 10, (int)size.Height);
            switch (position)
            {
                case eTextRectPosition.eTopCenter:
                    rect.Offset(-(int)(size.Width / 2), 0);
                    break;
                case eTextRectPosition.eTopLeft:
                    // no offset needed
                    break;
                case eTextRectPosition.eTopRight:
                    // no offset needed
                    break;
                case eTextRectPosition.eBottomCenter:
                    // BottomCenter puts the point at the middle of the text's bottom edge, so the
                    // text sits just above it.
                    rect.Offset(-(int)(size.Width / 2), -(int)(size.Height));
                    break;
                case eTextRectPosition.eBottomLeft:
                    // no offset needed
                    break;
                case eTextRectPosition.eBottomRight:
                    // no offset needed
                    break;
                default:
                    break;
            }

            return rect;
        }
    }

    #endregion // End TextLayoutHelper2 Class

    #region BelleRia class

    public class BelleRia : System.Windows.Forms.Control
    {
	    // Static Members

	    // Static mutex for syncronizing
	    private static Mutex mut = new Mutex();


	    // Member Data

	    #region Properties



	    // Animate
	    [Browsable(true)]
	    [Description("Animate the Needle")]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool Animate
	    {
		    get;
		    set;
	    }

	    // Needle Speed
	    private double NeedleSpeed
	    {
		    get;
		    set;
	    }

	    // Needle Accel Speed
	    private double NeedleMaxSpeed
	    {
		    get;
		    set;
	    }


	    // Minimum
	    [Browsable(true)]
	    [Description("Minimum value.")]
	    [Category("Appearance")]
	    [DefaultValue(10f)]
	    public float Minimum
	    {
		    get;
		    set;
	    }

	    // Maximum
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(100f)]
	    public float Maximum
	    {
		    get;
		    set;
	    }

	    // Step
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(10)]
	    public int Step
	    {
		    get;
		    set;
	    }



	    // NumberOfDivisions
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(5)]
	    public int NumberOfDivisions
	    {
		    get;
		    set;
	    }

	    // DrawColorOutline
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawColorOutline
	    {
		    get;
		    set;
	    }

		// ------------------------------------------------------------------
	    // Value
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(50f)]
	    public float Value
	    {
		    // Returns the target and not the animated handPosition, so a caller reads back the
		    // value just set even while the needle is still travelling.
		    get { return handTarget; }	// need to have current value not intermediate animation
		    set 
		    {
			    // Clamps to [Minimum, Maximum] using the limits current at assignment time.
			    // Changing Minimum or Maximum later does not re-clamp a value already stored.
			    handTarget = value;
			    if (handTarget > Maximum)
				    handTarget = Maximum;
			    if (handTarget < Minimum)
				    handTarget = Minimum;
		    }
	    }

	    // DrawScale
	    bool mDrawScale = true;
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawScale
	    {
		    get
		    {
			    return mDrawScale;
		    }

		    set
		    {
			    mDrawScale = value;
			    Invalidate();
		    }
	    }

	    // DrawColor
	    bool mDrawColor = true;
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawColor
	    {
		    get
		    {
			    return mDrawColor;
		    }
		    set
		    {
			    mDrawColor = value;
			    Invalidate();
		    }
	    }

	    // DrawLabel
	    bool mDrawLabel = true;
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawLabel
	    {
		    get
		    {
			    return mDrawLabel;
		    }
		    set
		    {
			    mDrawLabel = value;
			    Invalidate();
		    }
	    }

	    // DrawDefaultBackground
	    bool mDrawDefaultBackground = true;
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawDefaultBackground
	    {
		    get
		    {
			    return mDrawDefaultBackground;      
		    }
		    set
		    {
			    mDrawDefaultBackground = value;
			    Invalidate();
		    }
	    }

	    // CustomBackgroundImage
	    Image mCustomBackgroundImage = null;
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(null)]
	    public Image CustomBackgroundImage
	    {
		    get
		    {
			    return mCustomBackgroundImage;
		    }
		    set
		    {
			    mCustomBackgroundImage = value;
			    Invalidate();
		    }
	    }

	    // DrawCustomBackground
	    bool mDrawCustomBackground = false;
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(false)]
	    public bool DrawCustomBackground
	    {
		    get
		    {
			    return mDrawCustomBackground;
		    }
		    set
		    {
			    mDrawCustomBackground = value;
			    Invalidate();
		    }
	    }

	    // DrawMinorTicks
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawMinorTicks
	    {
            get
            {
                return mDrawMinorTicks;
            }
            set
            {
                mDrawMinorTicks = value;
                Invalidate();
            }
	    }

	    // DrawMajorTicks
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(true)]
	    public bool DrawMajorTicks
	    {
		    get
		    {
			    return mDrawMajorTicks;
		    }
		    set
		    {
			    mDrawMajorTicks = value;
			    Invalidate();
		    }
	    }

	    // MinorTickInc
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(1f)]
	    public float MinorTickInc
	    {
		    get
		    {
			    return minorTickInc;
		    }
		    set
		    {
			    minorTickInc = value;
			    Invalidate();
		    }
	    }

	    // MajorTickModulos
	    [Browsable(true)]
	    [Category("Appearance")]
	    [DefaultValue(20f)]
	    public float MajorTickModulos
	    {
		    get
		    {
			    return majorTickModulos;
		    }
		    set
		    {
			    majorTickModulos = value;
			    Invalidate();
		    }
	    }

	    // ControlStyle
	    [Browsable(true)]
	    [Category("Appearance")]
	    public eControlStyle ControlStyle
	    {
		    get
		    {
			    return controlStyle;
		    }
		    set 
		    {
			    controlStyle = value;
			    Invalidate();
		    }
	    }
	    #endregion // End Properties

	    #region Enums

	    // Public Enums
	    public enum eColor
	    {
		    LanteNex,
		    RaltaVel
	    };
	
	    public enum eControlStyle
	    {
		    Large,
		    Small
	    };

	    // Protected Enums
	    protected enum eDominateAxis
	    {
		    eXAxis,
		    eYAxis
	    };
	    #endregion // End Enums

	    #region Other Class Members


	    // Internal Arced Color Slots Class
	    public class ColorSlots
	    {
		    public Color[]  colors;
		    public bool[]   enables;
		    public int      numberOfSlots;

            public ColorSlots(int numberOfSlots)
            {
                colors = new Color[numberOfSlots];
                enables = new bool[numberOfSlots];
                this.numberOfSlots = numberOfSlots;
            }

            public void DefineColorSlot(int index, Color color)
		    {
			    colors[index] = color;
                enables[index] = true;
		    }

		    /// <summary>
		    /// Fills slots indexStart..indexEnd inclusive and enables them. Example: indexes 0..3
		    /// give t = 0, 0.25, 0.5 and 0.75, so colorEnd itself is never reached. Hue goes the
		    /// shorter way round the circle.
		    /// </summary>
		    public void Interpolate(int indexStart, int indexEnd, System.Drawing.Color colorStart, System.Drawing.Color colorEnd)
            {
	            //  start at 0
	            float	start = 0f;
	            float	colorStep = 1f / (1 + indexEnd - indexStart);
	      
	            double	h1, s1, v1;
	            ColorToHSV(colorStart, out h1, out s1, out v1);		
	            ColorHSV hsv1 = new ColorHSV((float)h1, (float)s1, (float)v1);		

	            // end color
	            double	h2, s2, v2;
	            ColorToHSV(colorEnd, out h2, out s2, out v2);
	            ColorHSV hsv2 = new ColorHSV((float)h2, (float)s2, (float)v2);		

	            ColorHSV hsvMid;
	            for (int i = indexStart; i <= indexEnd; ++i)
	            {
                    enables[i] = true;

                    hsvMid = LerpHSV2(hsv1, hsv2, start);
                    colors[i] = ColorFromHSV(hsvMid.h, hsvMid.s, hsvMid.v);
	                start += colorStep;
	            }
            }

            public Color GetColor(int index)
            {
                 return colors[index];
            }

            public bool IsEnabled(int index)
            {
                return enables[index];
            }

            public void DisableSlot(int index)
            {
                enables[index] = false;
            }

		    // Private HSV class
		    private class ColorHSV
		    { 
			    public float h, s, v;
			
			    public ColorHSV(float h, float s, float v)
			    {
				    this.h = h;
				    this.s = s;
				    this.v = v;
			    }
		    }

		    // Private Member Functions

		    private static ColorHSV LerpHSV(ColorHSV a, ColorHSV b, float t)
		    { 
			    //while not interpolating a shorter path, we might also interpolate here
			    //if a.h>b.h then set a.h=a.h+1   where a shortest integer distance increasing hue mod 1 
			    //h cannot be 1 but may be very close
		    
			    //compare a,b h to decide which way to interpolate
			    float h = 0;
			    float dh = b.h-a.h;
			    if (a.h > b.h)
			    {
				    float temp = b.h;
				    b.h = a.h;
				    a.h = temp;
                    dh = -dh;
                    t = 1 - t;
			    }
		    
			    if (dh > .5)
			    { //going counter clockwise, swap a and be and reduce the interval to be less than .5
				    a.h = a.h + 1; //h may be .9999999
				    h = (a.h + t * (b.h - a.h)) % 1; //this will wrap it in reverse order
			    }		
			    if (dh <= .5)
			    {
				    h = a.h + t * dh;
			    }
			    return new ColorHSV(h, a.s + t * (b.s - a.s), a.v + t * (b.v - a.v));
		    }


	        private static ColorHSV LerpHSV2(ColorHSV c1, ColorHSV c2, float p)
	        {
	            float cwH;
	            float ccwH;
	            float newH;

	            // Hues are degrees from Color.GetHue, so the wrap is at 360.
	            cwH = (c1.h >= c2.h) ? c1.h - c2.h : (360 + c1.h - c2.h);     // distance between H in C1 and H in C2 clockwise, 
	            ccwH = (c1.h >= c2.h) ? (360 + c2.h - c1.h) : c2.h - c1.h;    // distance between H in C1 and H in C2 counter-clockwise.
	            // Picks the shorter direction. A result outside 0..360 is wrapped back once.
	            newH = (ccwH <= cwH) ? c1.h + ccwH * p : c1.h - cwH * p;
	            if (newH < 0) newH = 360 + newH;
	            if (newH > 360) newH -= 360;

	            float newS = ((1 - p) * c1.s) + (p * c2.s);
	            float newV = ((1 - p) * c1.v) + (p * c2.v);

	            return new ColorHSV(newH, newS, newV);
	        }

		    //   Math from
		    //    http://en.wikipedia.org/wiki/HSV_color_space
 
		    private static Color ColorFromHSV(double hue, double saturation, double value)
		    {
			    // Expects hue in degrees 0..360. Sector hi selects the RGB component order. v, p,
			    // q and t are scaled to 0..255.
			    int hi = Convert.ToInt32(Math.Floor(hue / 60)) % 6;
			    double f = hue / 60 - Math.Floor(hue / 60);
			
			    value = value * 255;
			    int v = Convert.ToInt32(value);
			    int p = Convert.ToInt32(value * (1 - saturation));
			    int q = Convert.ToInt32(value * (1 - f * saturation));
			    int t = Convert.ToInt32(value * (1 - (1 - f) * saturation));
			
			    if (hi == 0)
				    return Color.FromArgb(255, v, t, p);
			    else if (hi == 1)
				    return Color.FromArgb(255, q, v, p);
			    else if (hi == 2)
				    return Color.FromArgb(255, p, v, t);
			    else if (hi == 3)
				    return Color.FromArgb(255, p, q, v);
			    else if (hi == 4)
				    return Color.FromArgb(255, t, p, v);
			    else
				    return Color.FromArgb(255, v, p, q);
		    }
	    
		    public static void ColorToHSV(Color color, out double hue, out double saturation, out double value)
		    {
			    int max = Math.Max(color.R, Math.Max(color.G, color.B));
			    int min = Math.Min(color.R, Math.Min(color.G, color.B));
			
			    hue = color.GetHue();
			    // Saturation is 0 for black, avoiding a division by zero.
			    saturation = (max == 0) ? 0 : 1d - (1d * min / max);
			    value = max / 255d;
		    }

	    } // End ColorSlots Class

	    #endregion // End Other Class Members
        
	    // Member Data

	    // Basic Members
	    protected int outerRadius;
	    protected int innerRadius;

	    private const float MIN_GRAPH_ANGLE = -60;
	    private const float MAX_GRAPH_ANGLE = 60;

	    protected eColor barColor;
	    protected eControlStyle controlStyle;

	    // Calculated Members
	    protected eDominateAxis dominateAxis;
	    protected int progressOffset = 0;
	    protected int progressOffsetMin = 0;
	    protected int progressOffsetMax = 0;

	    private bool mDrawMinorTicks = true;
	    private bool mDrawMajorTicks = true;

	    private float minorTickInc = 1;
	    private float majorTickModulos = 20;

	    // ColorSlots
	    ColorSlots colorSlots = null;

	    // For needle Animated Control
	    // Needle Control
	    float handPosition = 0;
	    float handTarget = 0;
	    float handVelocity = 0;
	    float handAcceleration = 0;
	    long lastHandMoveTime = -1;

	    // Debug code
	    private float debugAngle = 0;


	    // Member Functions

	    // Constructor
	    public BelleRia() : base()
	    {
		    // Enable Events
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
		    AutoSize = false;

		    Minimum = 0;
		    Maximum = 100;
            Value = 50;
		    Step = 10;

		    barColor = eColor.LanteNex;
		    dominateAxis = eDominateAxis.eXAxis;

		    // Animated Control
		    Animate = true;     // whether to animate the changes

		    NeedleSpeed = 150;
		    NeedleMaxSpeed = 200;
		    
		    // These replace the 0..100 set above. Value was clamped earlier against the old limits
		    // and stays at 50.
		    Minimum = 10;
		    Maximum = 100;

		    UnitsTextFont = new Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		    ValueTextFont = new Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

		    mDrawScale = true;
		    mDrawDefaultBackground = true;
		    mDrawLabel = true;
		    mDrawCustomBackground = false;
		    mDrawDefaultBackground = true;
		    DrawColorOutline = true;

	    }

	    /// <summary>
	    /// Replaces any existing slots. The new slots start with no colours set and all disabled.
	    /// </summary>
	    public void DefineColorSlots(int number) { colorSlots = new ColorSlots(number); }
	    public ColorSlots GetColorSlots { get { return colorSlots; } }

	    // Destructor
	    ~BelleRia()
	    {
		    // Empty Destructor
	    }



	    #region Compass Control Code

	    /// <summary>
	    /// Maps a value linearly onto -60..60 degrees. Example: Minimum 10, Maximum 100 and
	    /// position 55 give ratio 0.5 and an angle of 0, so the needle points straight up. If
	    /// Maximum equals Minimum, range is 0 and the ratio is NaN or infinite.
	    /// </summary>
	    float CalculateNeedleAngle(float handPosition)
	    {
		    float angle = MIN_GRAPH_ANGLE;

		    float range = Maximum - Minimum;
		    float ratio = (handPosition - Minimum) / range;
		    angle = ratio * (MAX_GRAPH_ANGLE - MIN_GRAPH_ANGLE) + MIN_GRAPH_ANGLE;
		
		    // Clamping keeps an animated overshoot past Minimum or Maximum from drawing the needle
		    // beyond the scale ends.
		    if (angle < MIN_GRAPH_ANGLE)
			    angle = MIN_GRAPH_ANGLE;
		    if (angle > MAX_GRAPH_ANGLE)
			    angle = MAX_GRAPH_ANGLE;

		    return angle;
	    }

	    protected void DrawNeedle(Graphics graphics, Color needleColor)
	    {
		    int top = this.ClientRectangle.Top;
		    int left = this.ClientRectangle.Left;
		    int height = this.ClientRectangle.Height;
		    float halfWidth = this.ClientRectangle.Width / 2f;
		    float halfHeight = this.ClientRectangle.Height / 2f;

            // Find the rotation of the needle
            graphics.TranslateTransform(halfWidth, (float)height);
		    graphics.RotateTransform( CalculateNeedleAngle(handPosition));

		    // Create the needle point
		    GraphicsPath path = new GraphicsPath();
		    path.StartFigure();
		    // A thin triangle, 4 pixels wide at the pivot, pointing up to 30 pixels below the top
		    // edge.
		    path.AddLine(-2,0,0, -height + 30);
		    path.AddLine(0, -height + 30, 2, 0);
		    path.CloseFigure();

			// Shadow
		    using (SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(150, 150, 150)))
		    {
			    // The shadow is drawn twice, offset 2 and then 3 pixels left. The +3 translate
			    // afterwards brings the origin back to the pivot before the needle itself is
			    // drawn.
			    graphics.TranslateTransform(-2, 0);
			    graphics.FillPath(shadowBrush, path);

			    graphics.TranslateTransform(-1, 0);
			    graphics.FillPath(shadowBrush, path);
		    }
		    graphics.TranslateTransform(3, 0);

		    // Needle Color
		    Rectangle rect = new Rectangle(-7, -7, 14, 14);
		    using (SolidBrush needleBrush = new SolidBrush(Color.FromArgb(20, 20, 20)))
		    {
			    graphics.FillPath(needleBrush, path);
			    graphics.FillEllipse(needleBrush, rect);
		    }
		    path.Dispose();

		    // Center Circle
		    Rectangle centerRect = new Rectangle(-3, -3, 6, 6);
		    using (SolidBrush centerBrush = new SolidBrush(Color.FromArgb(50, 50, 50)))
		    {
			    graphics.FillEllipse(centerBrush, centerRect);
		    }

		    // Resets the transform so nothing drawn after this is rotated.
		    graphics.ResetTransform();

	    }

	    private void DrawBackgroundShading(Graphics graphics, Rectangle rect)
	    {
		    Color SERIES_1_COLOR = Color.FromArgb(255, 255, 255);
		    Color SERIES_2_COLOR = Color.FromArgb(240, 240, 240);

		    Color colorUpper = SERIES_1_COLOR;
		    Color colorLower = SERIES_2_COLOR;

		    // create a 3D box with a focus state outline
		    int diam = 5;
		    GraphicsPath path = new GraphicsPath();
		    path.StartFigure();

		    // Define the box in which to draw the gradient etc.
		    if (Focused)
		    {
			    path.Dispose();
			    path = new GraphicsPath();
		    }

		    // Shrinks the rect by 2 pixels on each side so the rounded fill stays inside the
		    // outline drawn below.
		    rect.Inflate(-2,-2);

		    path.AddArc(rect.Left, rect.Top, diam, diam, 180, 90);
		    path.AddArc(rect.Right - (diam + 1), rect.Top, diam, diam, 270, 90);
		    path.AddArc(rect.Right - (diam + 1), rect.Bottom - (diam + 1), diam, diam, 0, 90);
		    path.AddArc(rect.Left, rect.Bottom - (diam + 1), diam, diam, 90, 90);

		    path.CloseFigure();

		    path.CloseFigure();

		    // Draw background
		    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		    // A vertical gradient from white at the top to light grey at the bottom.
		    using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, colorUpper, colorLower, 90))
		    {
			    graphics.FillPath(brush, path);
		    }
		    path.Dispose();
		

		    // Draw shadow
		    using (Pen penShadow = new Pen(Color.FromArgb(220, 220, 220), 3.0f))
		    {
			    // right
			    graphics.DrawLine(penShadow, ClientRectangle.Width - 3, ClientRectangle.Y + 1, ClientRectangle.Width - 3, ClientRectangle.Height - 3);
			    //top
			    graphics.DrawLine(penShadow, ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width - 3, ClientRectangle.Y + 1);
		    }

		    // Draw outline
		    using (Pen borderOutline = new Pen(Color.FromArgb(110, 110, 110)))
		    {
			    graphics.DrawRectangle(borderOutline, ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width - 3, ClientRectangle.Height - 3);
		    }

	    }

	    // String property
	    [Browsable(true)]
	    [Category("Appearance")]
	    [Description("Unit text to show on the background of the meter")]
	    [DefaultValue("")]
	    public string UnitsText
	    {
		    get;
		    set;
	    }

	    // Font for the units text
	    [Browsable(true)]
	    [Category("Appearance")]
	    [Description("Unit text to show on the background of the meter")]
	    public Font UnitsTextFont
	    {
		    get;
		    set;
	    }


	    // Font for the meter value
	    [Browsable(true)]
	    [Category("Appearance")]
	    [Description("Value text to show on the background of the meter")]
	    public Font ValueTextFont
	    {
		    get;
		    set;
	    }


	    private void DrawBackgroundUnits(Graphics graphics)
	    {			
		    // Define brush for text
		    using (SolidBrush brush = new SolidBrush(Color.FromArgb(100, 100, 100)))
		    {
			    StringFormat format = new StringFormat();
			    format.FormatFlags = StringFormatFlags.NoClip;

			    Rectangle rect = TextLayoutHelper2.BuildTextRectangle(
				    graphics, 
				    UnitsTextFont, 
				    UnitsText, 
				    new Point(ClientRectangle.Width / 2, ClientRectangle.Height / 2), 
				    TextLayoutHelper2.eTextRectPosition.eBottomCenter);

			    // Show text
			    graphics.DrawString(UnitsText, UnitsTextFont, brush, rect, format);
			    format.Dispose();
		    }
	    }

	    private void DrawValue(Graphics graphics)
	    {
		    using (SolidBrush brush = new SolidBrush(Color.FromArgb(90, 90, 90)))
		    {
			    string sValue = Value.ToString();

			    StringFormat format = new StringFormat();
			    format.FormatFlags = StringFormatFlags.NoClip;

			    Rectangle rect = TextLayoutHelper2.BuildTextRectangle(
				    graphics, 
				    ValueTextFont, 
				    sValue, 
				    new Point(ClientRectangle.Width / 2, 2 * ClientRectangle.Height / 3), 
				    TextLayoutHelper2.eTextRectPosition.eBottomCenter);

			    // Show text
			    graphics.DrawString(sValue, ValueTextFont, brush, rect, format);
			    format.Dispose();
		    }
	    }

	    /// <summary>
	    /// Outside the designer, Initialize must have been called first, or painting throws.
	    /// Drawing order: background, the reference rectangle, colour bands, scale, labels, and the
	    /// needle last so it stays on top.
	    /// </summary>
	    protected override void OnPaint(PaintEventArgs pevent)
	    {
		    if (!DesignMode)
		    {
			    if (parentForm == null)
			    {
				    throw new Exception("You must call Initialize Member of control... Example: 'belleRia1.Initialize(this);'");
			    }
		    }

		    Color needleColor = Color.FromArgb(0, 178, 169);

		    Graphics graphics = pevent.Graphics;
		    graphics.SmoothingMode = SmoothingMode.HighQuality;

		    // Draw CustomBackground Image if requested
		    if ((this.CustomBackgroundImage != null) && mDrawCustomBackground == true)
		    {			
			    graphics.DrawImage(this.CustomBackgroundImage, new Point(0, 0));
		    }

		    // draw DefaultBackground only if custom background not drawn.
		    if (DrawDefaultBackground == true && mDrawCustomBackground == false)
		    {
			    DrawBackgroundShading(graphics, ClientRectangle);
		    }

		
		    // Member init
		    int top = this.ClientRectangle.Top;
		    int left = this.ClientRectangle.Left;
		    int height = this.ClientRectangle.Height;
		    float halfWidth = this.ClientRectangle.Width / 2f;
		    float halfHeight = this.ClientRectangle.Height / 2f;
		
		    // For a client area narrower than twice its height, the half-circle radius is limited
		    // to half the width.
		    if (this.ClientRectangle.Width < this.ClientRectangle.Height * 2)
		    {
			    height = this.ClientRectangle.Width / 2;
		    }

		    Rectangle rect = new Rectangle(ClientRectangle.Location, ClientRectangle.Size);

		    // A 2:1 box centred horizontally, with its width equal to the sweep diameter based on
		    // the height.
		    Rectangle gradientRect = new Rectangle(ClientRectangle.Width / 2 - ClientRectangle.Height,
											       0,
											       ClientRectangle.Height * 2,
											       ClientRectangle.Height);

		    using (Pen penBackground = new Pen(Color.Black))
		    {
			    graphics.DrawRectangle(penBackground, gradientRect);
		    }

		    if (DrawColor == true)
		    {
			    if (colorSlots != null)
			    {
				    DrawColorSlots(graphics, rect);
			    }
		    }
		

		    graphics.ResetTransform();

		    if (DrawScale == true)
		    {
			    DrawScaleGraphics(graphics, rect);
		    }

		    if (mDrawLabel == true)
		    {
			    DrawBackgroundUnits(graphics);
			    DrawValue(graphics);
		    }
		
		    DrawNeedle(graphics, needleColor);		    
	    }
    
	    /// <summary>
	    /// Draws the bands as ring sectors across the same 120 degree sweep as the scale, one
	    /// sector per slot. A disabled slot is skipped but still takes its angle.
	    /// </summary>
	    private void DrawColorSlots(Graphics graphics, Rectangle boundaries)
	    {
		    float startAngle = MIN_GRAPH_ANGLE;
		    float endAngle = MAX_GRAPH_ANGLE;
		    // Zero slots divide by zero here, but the loop then does not run.
		    float sweepAngle = (endAngle - startAngle) / colorSlots.numberOfSlots;

		    // Define a sample text string to calculate the size of text rendered with the default font
		    string sample = "1234";
		    SizeF sampleTextSize = graphics.MeasureString(sample, this.Font);


		    // Determine band size from font height
		    int bandInner = ((boundaries.Height / 25));		//determines band of inner slots 
		    int bandOuter = bandInner/2;						//less accurate for larger than 150 since resting point is relative to size
		    int bandWidth = bandInner - bandOuter;

		    // Determine space between band and outer rectangle (height of control)
		    int inset = boundaries.Height / 20;


		    //rotate coordinate system around bottom center of control
		    graphics.TranslateTransform(this.ClientRectangle.Width / 2f, this.ClientRectangle.Height);

		    for (int i = 0; i < this.colorSlots.numberOfSlots; ++i)
		    {
                System.Console.WriteLine(debugAngle.ToString());
			    // Draw band
			    GraphicsPath slotPath = new GraphicsPath();
			    slotPath.StartFigure();
			
			    // corner is negative, so the rectangle is centred on the pivot with a radius of
			    // |corner|. The band sits above the text height and inset, matching the tick radius.
			    int corner = (int)(-boundaries.Height + sampleTextSize.Height + bandInner + inset);
			
			    Rectangle bandRect = new Rectangle(corner, corner, Math.Abs(corner * 2), Math.Abs(corner * 2)); 		
			    bandRect.Inflate(bandInner, bandInner);	//rectangle inflation to make band with specifed inner and outer rectangular arcs
			    // The outer arc runs clockwise from 210 degrees (60 degrees left of straight up)
			    // and the inner arc runs back, which closes one sector. Inflating and then
			    // deflating returns bandRect to its original radius.
			    slotPath.AddArc(bandRect.X, bandRect.Y, bandRect.Width, bandRect.Height, 210, sweepAngle); //rotation and size (arc here is on top)
			    bandRect.Inflate(-bandInner, -bandInner);
			    slotPath.AddArc(bandRect.X, bandRect.Y, bandRect.Width, bandRect.Height, 210 + sweepAngle, -sweepAngle); //rotation and size (arc here is on top)			
			    slotPath.CloseFigure();		
            
                bool enabled = colorSlots.IsEnabled(i);
                if (enabled)
                {
                    Color color = colorSlots.GetColor(i);

			        using (SolidBrush colorBrush = new SolidBrush(color))
			        {
				        graphics.FillPath(colorBrush, slotPath);
			        }

			        if (DrawColorOutline == true)
			        {
				        using (Pen colorPen = new Pen(Color.DarkGray, 1.0f))
				        {
					        graphics.DrawPath(colorPen, slotPath);
				        }
			        }
                }

                slotPath.Dispose();

                // Rotations accumulate across iterations, so slot i is drawn at i*sweepAngle
                // beyond the first. OnPaint resets the transform after this method returns.
                graphics.RotateTransform(sweepAngle);
			
			    // end draw band
		    }
	    }

	    private void DrawScaleGraphics(Graphics graphics, Rectangle boundaries)
	    {
		    int inset = boundaries.Height / 20;
		    float bandInner = boundaries.Height / 25;		//determines band of inner slots 
		    float bandOuter = bandInner/(2.5f);					//less accurate for larger than 150 since resting point is relative to size

		    float lineHeightOuter = bandInner - bandOuter;

		    // drawing lines requires a 120 degree arc
		    // angle between line
            float lineStep = ((MAX_GRAPH_ANGLE - MIN_GRAPH_ANGLE) / (((Maximum - Minimum) / minorTickInc)));

            float lineAngle = MIN_GRAPH_ANGLE;
		
            // A float accumulator, so with fractional increments rounding can drop or add the last
            // tick at Maximum.
            for (float tickValue = Minimum; tickValue <= Maximum; tickValue += minorTickInc)
		    {
			    //Draw Scale for control
			    string sample = "1234";				// Number to calculate text size

			    SizeF sampleTextSize = graphics.MeasureString(sample, this.Font);

			    // this defines the location of the major ticks
			    graphics.TranslateTransform(boundaries.Width / 2f, boundaries.Height);

			    // Pianometer class info (really just rotates coordinate system) 
			    graphics.RotateTransform(lineAngle);

			    // draw a small minor tick on the meter
                if (mDrawMinorTicks == true)
                {
                    using (Pen minorTickPen = new Pen(Color.FromArgb(60, 60, 60)))
                    {
				        graphics.DrawLine(minorTickPen, 0,
						        -boundaries.Height + sampleTextSize.Height + lineHeightOuter + inset,	
						        0,
						        -boundaries.Height + sampleTextSize.Height + lineHeightOuter + bandOuter + inset);
			        }
                }

                // Major ticks and labels appear only where the value is an exact multiple of
                // majorTickModulos. Example: a minimum of 10 with modulos 20 labels 20, 40, 60 and
                // so on, but not 10. Float drift from fractional increments can miss multiples.
                if ( (tickValue % majorTickModulos == 0.0f) )
		        {
			        // Draw text
			        string s = tickValue.ToString();

			        using (SolidBrush textBrush = new SolidBrush(Color.FromArgb(100, 100, 100)))
			        {
				        //rectangle for text
				        Rectangle rectText = TextLayoutHelper2.BuildTextRectangle(graphics, Font, s,
												        new Point(0, -boundaries.Height + 15 + inset),
												        TextLayoutHelper2.eTextRectPosition.eBottomCenter);

				        StringFormat format = new StringFormat();
				        format.FormatFlags = StringFormatFlags.NoClip;

				        //draw the text
				        graphics.DrawString(s, Font, textBrush, rectText, format);
				        format.Dispose();
			        }

                    if (mDrawMajorTicks == true)
			        {
				        // Draw Line
				        using (Pen majorTickPen = new Pen(Color.FromArgb(70, 70, 70)))
				        {
					        graphics.DrawLine(majorTickPen, 0,
								        -boundaries.Height + sampleTextSize.Height + inset,	
								        0,
								        -boundaries.Height + sampleTextSize.Height + bandInner + inset);
				        }
			        }


		        }

			    graphics.ResetTransform();

			    lineAngle += lineStep;
		    }

	    }

	    #endregion // END Compass Control Code


	    private bool handNeedsToMove()
	    {
		    // A tolerance of 0.01 in value units. Closer than this counts as arrived and no
		    // further repaints are requested.
		    return Math.Abs(handPosition - handTarget) > .01f;
	    }

	    private float Signum(float val)
	    {
		    if (val < 0)
			    return -1;
		    else if (val > 0)
			    return 1;
		    else
			    return 0;
	    }


	    private long GetTime() { return (long)(System.Diagnostics.Stopwatch.GetTimestamp() * 1000.0 / System.Diagnostics.Stopwatch.Frequency); }


	    /// <summary>
	    /// Advances the needle one step as a damped spring: acceleration is NeedleSpeed times the
	    /// remaining distance, applied while the speed is under NeedleMaxSpeed or the needle moves
	    /// away from the target. Called from the worker thread under the static mutex, then a
	    /// repaint is posted to the UI thread.
	    /// </summary>
	    private void moveHand()
	    {
		    if (handNeedsToMove() == false)
		    {
			    return;
		    }

		    // With animation off the needle jumps to the target and is repainted there; the block
		    // below may still run once more on the already-reached position.
		    if (Animate == false)
		    {
			    handPosition = handTarget;
			    if (IsHandleCreated) BeginInvoke(new MethodInvoker(Invalidate));
		    }

		    // A value of -1 means no previous step is timed, so the first call only records the
		    // time and recurses once; the recursive call then takes this branch with a dt near
		    // zero.
		    if (lastHandMoveTime != -1)
		    {
			    long now = GetTime();
			    // dt is in seconds. GetTime reads a monotonic clock, so midnight or a clock
			    // adjustment does not disturb it.
			    float dt = ((float)(now - lastHandMoveTime)) / 1000;
			    // Direction to the target before this step; it, not the velocity, tells an
			    // overshoot from a Value set the other way while the needle is moving.
			    float sign = Signum(handTarget - handPosition);
			    // At the speed limit the acceleration is zeroed, so the needle coasts at its
			    // current velocity until the speed drops or the target is reached. Moving away
			    // from the target it still brakes and turns back.
			    if (Math.Abs(handVelocity) < NeedleMaxSpeed || handVelocity * sign < 0)
			    {
				    // Update acceleration
				    handAcceleration = (float)NeedleSpeed * (handTarget - handPosition);
			    }
			    else
			    {
				    handAcceleration = 0;
			    }

			    // Update position
			    handPosition += handVelocity * dt;
			    // Update velocity
			    handVelocity += handAcceleration * dt;

			    // If we've reached or overshot the target, just stop.
			    if ((handTarget - handPosition) * sign < .01f)
			    {
				    handPosition = handTarget;
				    handVelocity = 0;
				    handAcceleration = 0;
				    lastHandMoveTime = -1;
			    }
			    else
			    {
				    lastHandMoveTime = GetTime();
			    }

			    // Repaint on the UI thread: Invalidate from this worker thread races the paint
			    // under Mono. Before the handle exists there is nothing to repaint.
			    if (IsHandleCreated) BeginInvoke(new MethodInvoker(Invalidate));
		    }
		    else
		    {
			    lastHandMoveTime = GetTime();
			    moveHand();
		    }
	    }

	    Thread workerThread;
	    volatile bool _shouldStop;

	    System.Windows.Forms.Form parentForm = null;

	    public void StartThread()
	    {
            workerThread = new Thread(DoWork);

		    workerThread.Start();
	    }

	    public void StopThread()
	    {
		    RequestStop();
		    // Blocks until DoWork finishes its current iteration, which lasts at most about one
		    // sleep plus one step.
		    workerThread.Join();
	    }

	    // This method will be called when the thread is started.
	    public void DoWork()
	    {
		    // _shouldStop is volatile, so the loop sees the request from the UI thread. After a
		    // stop, a new StartThread exits at once because the flag is never cleared.
		    while (!_shouldStop)
		    {
			    // The mutex is static, so all instances of the control serialise their needle
			    // steps through it.
			    mut.WaitOne();
			    moveHand();
			    mut.ReleaseMutex();
			    // Sleeps about 1 ms per step. The step size comes from measured dt rather than the
			    // loop rate.
			    Thread.Sleep(1);
		    }
	    }

	    public void RequestStop()
	    {
		    _shouldStop = true;
	    }

	    private void InitializeComponent()
	    {
			SuspendLayout();
			// 
			// BelleRia
			// 
			Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Resize += new System.EventHandler(BelleRia_Resize);
			ResumeLayout(false);
	    }

	    /// <summary>
	    /// Starts the animation thread and stops it when the form closes. Without this call the
	    /// needle never moves, and OnPaint throws at run time.
	    /// </summary>
	    public void Initialize(System.Windows.Forms.Form parentForm)
	    {
		    StartThread();
		    this.parentForm = parentForm;
		    parentForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(form_FormClosing);
	    }

        void form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	    {
		    StopThread();
	    }

	    int lastWidth = -1;
	    int lastHeight = -1;

	    // Constrain the width to be 2X the height at design time.
	    protected override void OnSizeChanged(EventArgs e)
	    {
		    if (DesignMode)
		    {
			    if (Width != lastWidth)
			    {
				    Height = Width / 2;
			    }
			    else if (Height != lastHeight)
			    {
				    Width = Height * 2;
			    }
		    }
		    lastWidth = Width;
		    lastHeight = Height;
		    Invalidate();
            base.OnSizeChanged(e);
	    }

	    void BelleRia_Resize(object sender, System.EventArgs e)
	    {
		    Invalidate();
	    }
    }

    #endregion

}
