/*
 * Draws a Windows Forms button itself instead of using the system look: a rounded outline filled
 * with a vertical gradient whose colours follow the hover, pressed, focused, enabled and
 * MainFeature states. Mouse and Space-key handlers set the hover and pressed flags, and OnPaint
 * reads them together with Focused and Enabled on each paint to choose colours. OnPaint then
 * builds a rounded path from four corner arcs, fills and outlines it, and draws the caption
 * centred. An ampersand in Text is left out of the drawn caption, and when one is present the
 * character after it is measured and underlined by hand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace AlraVio
{
    [ToolboxBitmap(typeof(Button))]
    public class WelrevexButton : Button
    {
        /// <summary>
        /// Backing field for MainFeature; when true and the pointer is not over the button, OnPaint
        /// fills with nearly the hover colours, even over the pressed or disabled colours.
        /// </summary>
        private bool mainFeature = false;

        /// <summary>
        /// These attributes show the property in the designer grid and in IntelliSense, with false
        /// as the value the designer treats as the default.
        /// </summary>
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public bool MainFeature
        {
            get { return mainFeature; }
            set { mainFeature = value; }
        }        

        /// <summary>
        /// Set by mouse enter and cleared by mouse leave; OnPaint reads it to pick the hover
        /// colours.
        /// </summary>
        private bool hover = false;
        /// <summary>
        /// Set by a mouse press or a Space key press and cleared by mouse up or key up; OnPaint
        /// lets it take priority over hover.
        /// </summary>
        private bool pressed = false;

        public WelrevexButton()
        {
            // With UserPaint on, the control's appearance comes from the OnPaint override below
            // rather than the system button drawing.
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Passes straight through to the base property in both directions, so reading and writing
        /// behave as on Button.
        /// </summary>
        public override Font Font
        {
            set
            {
                base.Font = value;
            }
            get
            {
                return base.Font;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Cleared before the base handling so the next paint shows the released colours.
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
            // Only records the state; the colours change on the next paint.
            hover = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Rotates pt about mid by degrees, truncating each product term to int separately; for
        /// example (10, 0) about (0, 0) by 90 gives (0, 10).
        /// </summary>
        private Point RotatePoint(Point pt, Point mid, double degrees)
        {
            Point pnew = Point.Empty;

            pnew.X = (int)((pt.X - mid.X) * Math.Cos(Math.PI / 180.0 * degrees)) - (int)((pt.Y - mid.Y) * Math.Sin(Math.PI / 180.0 * degrees));
            pnew.Y = (int)((pt.Y - mid.Y) * Math.Cos(Math.PI / 180.0 * degrees)) + (int)((pt.X - mid.X) * Math.Sin(Math.PI / 180.0 * degrees));

            pnew.X += mid.X;
            pnew.Y += mid.Y;

            return pnew;
        }

        /// <summary>
        /// Performs the same rotation about mid as RotatePoint, with the same truncation; no
        /// separate translation step is applied.
        /// </summary>
        private Point TranslatePoint(Point pt, Point mid, double degrees)
        {
            Point pnew = Point.Empty;

            pnew.X = (int)((pt.X - mid.X) * Math.Cos(Math.PI / 180.0 * degrees)) - (int)((pt.Y - mid.Y) * Math.Sin(Math.PI / 180.0 * degrees));
            pnew.Y = (int)((pt.Y - mid.Y) * Math.Cos(Math.PI / 180.0 * degrees)) + (int)((pt.X - mid.X) * Math.Sin(Math.PI / 180.0 * degrees));

            pnew.X += mid.X;
            pnew.Y += mid.Y;

            return pnew;
        }

        /// <summary>
        /// Returns a new Matrix combining a rotation of degrees about the origin with an offset of
        /// (x, y); Multiply prepends the translation, so points are shifted first and then rotated.
        /// The temporary translation matrix is disposed here, and the caller owns the returned
        /// matrix and must dispose it.
        /// </summary>
        private Matrix BuildMatrix(float degrees, float x, float y)
        {
            Matrix rotateTransform = new Matrix();
            Matrix translateTransform = new Matrix();

            translateTransform.Translate(x, y);
            rotateTransform.Rotate(degrees);
            rotateTransform.Multiply(translateTransform);
            translateTransform.Dispose();
            return rotateTransform;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {                        
            // Colours per state; the edge values are the bottom colours of the fill gradient,
            // while edgeReal and edgeFocused are for the one-pixel outline.
            Color bg = Color.FromArgb(237, 237, 237);
            Color edge = Color.FromArgb(202, 202, 202);
            
            Color bgDisabled = Color.FromArgb(240, 240, 240);
            Color edgeDisabled = Color.FromArgb(246, 246, 246);
            
            Color bgPressed = Color.FromArgb(152, 243, 236);
            Color edgePressed = Color.FromArgb(29, 211, 210);
            
            Color bgHover = Color.FromArgb(216, 243, 241);
            Color edgeHover = Color.FromArgb(160, 224, 220);
            
            Color edgeReal = Color.FromArgb(206, 206, 206);
            Color edgeFocused = Color.FromArgb(29, 211, 210);
            
            Color fontColor = Color.Black;
            Color fontColorDisabled = Color.Gray;


            // Starts from the normal colours; the checks below override in order, so pressed wins
            // over hover and disabled wins over both.
            Color bgChosen = bg;
            Color edgeChosen = edge;
            Color fontChosen = fontColor;
            Color edgeChosenReal = edgeReal;
            Color edgeChosenFocused = edgeFocused;


            // Focus changes only the outline colour, not the fill.
            if (this.Focused)
            {
                edgeChosenReal = edgeChosenFocused;
            }
            
            if (hover)
            {
                bgChosen = bgHover;
                edgeChosen = edgeHover;
            }

            if (pressed)
            {
                bgChosen = bgPressed;
                edgeChosen = edgePressed;
            }

            if (!this.Enabled) 
            {
                fontChosen = fontColorDisabled;
                bgChosen = bgDisabled;
                edgeChosen = edgeDisabled;
            }


            Graphics g = pevent.Graphics;
            CommonGraphics.InitializeDefaultMode(g);

            
            CommonGraphics.ClearBackground(g, this);            

            // The client rectangle shrunk by 5 on each side supplies the corner anchors for the
            // point sets below.
            Rectangle be = this.ClientRectangle;
            be.Inflate(-5, -5);

            GraphicsPath edges = new GraphicsPath();
            edges.StartFigure();            
            Matrix stepRotation = BuildMatrix(15f, 0f, 0f);
            Matrix inDown = BuildMatrix(90f, 0f, 0f);
            Matrix mover = BuildMatrix(0f, 5f, 5f);


            // Starting at (-5, 0), the point is rotated by 15 degrees six times and each step is
            // stored, so opoints1 holds six points on a radius-5 arc, from 15 to 90 degrees past
            // the start.
            PointF p = (PointF)new Point(0, 0);
            PointF[] innerPoints = new PointF[] { new PointF(-5, 0) };
            PointF[] opoints1 = new PointF[6];

            for (int r = 0; r < opoints1.Length; r++)
            {
                stepRotation.TransformPoints(innerPoints);
                opoints1[r] = new PointF(innerPoints[0].X, innerPoints[0].Y);
            }
            
            // Each corner gets its own copy of the six points, moved and, for three corners,
            // rotated by 90, 180 or 270 degrees, by a matrix disposed right after use.
            PointF[] translate1 = new List<PointF>(opoints1).ToArray();            
            using (Matrix corner = BuildMatrix(0f, be.Left, be.Top)) corner.TransformPoints(translate1);


            PointF[] translate2 = new List<PointF>(opoints1).ToArray();
            using (Matrix corner = BuildMatrix(90f, be.Right, be.Top)) corner.TransformPoints(translate2);


            PointF[] translate3 = new List<PointF>(opoints1).ToArray();
            using (Matrix corner = BuildMatrix(180f, be.Right, be.Bottom)) corner.TransformPoints(translate3);


            PointF[] translate4 = new List<PointF>(opoints1).ToArray();
            using (Matrix corner = BuildMatrix(270f, be.Left, be.Bottom)) corner.TransformPoints(translate4);

            List<PointF> allTranslations = new List<PointF>();
            allTranslations.AddRange(translate1);
            allTranslations.AddRange(translate2);
            allTranslations.AddRange(translate3);
            allTranslations.AddRange(translate4);


            //drawSpots...            
            PointF[] drawSpots = allTranslations.ToArray();


            // xRound is the arc diameter; the right and bottom arcs start at the edge minus
            // (xRound + 1) so they end on the last pixel, e.g. a width of 75 puts the top-right
            // arc at x 64 to 74.
            int xRound = 10;
            edges.AddArc(0, 0, xRound, xRound, 180f, 90f);
            edges.AddArc(this.ClientRectangle.Right - (xRound + 1), this.ClientRectangle.Top, xRound, xRound, 270f, 90f);
            edges.AddArc(this.ClientRectangle.Right - (xRound + 1), this.ClientRectangle.Bottom - (xRound + 1), xRound, xRound, 0f, 90f);
            edges.AddArc(this.ClientRectangle.Left, this.ClientRectangle.Bottom - (xRound + 1), xRound, xRound, 90f, 90f);


            int i = 0;
            while (i < drawSpots.Length - 1) 
            {
                i++;
            }
            

            //adds the edge
            GraphicsPath edge2 = null;
            // When focused, a second rounded path inset by 2 pixels is built from the same arcs;
            // it is disposed at the end of OnPaint.
            if (this.Focused)
            {
                edge2 = new GraphicsPath();
                Rectangle be2 = this.ClientRectangle;
                be2.Inflate(-2, -2);
                edge2.AddArc(be2.Left, be2.Top, xRound, xRound, 180f, 90f);
                edge2.AddArc(be2.Right - (xRound + 1), be2.Top, xRound, xRound, 270f, 90f);
                edge2.AddArc(be2.Right - (xRound + 1), be2.Bottom - (xRound + 1), xRound, xRound, 0f, 90f);
                edge2.AddArc(be2.Left, be2.Bottom - (xRound + 1), xRound, xRound, 90f, 90f);
                edge2.CloseFigure();
            }
            edges.CloseFigure();
            
            // Anti-aliasing is set just before the fill and outline so the arcs come out smooth.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // MainFeature replaces the fill pair only while not hovered, and runs after the
            // pressed and disabled choices, so it overrides them.
            if (mainFeature && !hover)
            {
                bgChosen = Color.FromArgb(216, 243, 241);
                edgeChosen = Color.FromArgb(159, 224, 220);
            }
            // At 90 degrees the gradient runs from bgChosen at the top to edgeChosen at the bottom
            // of the client area.
            using (LinearGradientBrush backBrush = new LinearGradientBrush(this.ClientRectangle,
                bgChosen, edgeChosen, 90f))
                g.FillPath(backBrush, edges);


            // The outline uses edgeChosenReal rather than edgeChosen, so its colour depends only
            // on focus.
            using (Pen edgeChosenPen = new Pen(edgeChosenReal, 1.0f))
                g.DrawPath(edgeChosenPen, edges);

            if (!this.Enabled)
            {
                fontChosen = Color.Gray;                
            }
            using (SolidBrush textBrush = new SolidBrush(fontChosen))
            using (StringFormat sFormat = new StringFormat())
            {
                sFormat.Alignment = StringAlignment.Center;
                sFormat.LineAlignment = StringAlignment.Center;
                
                List<StringChunks> theAndChunks = new List<StringChunks>();
                StringChunks current = new StringChunks();
                StringBuilder tmp_txt = new StringBuilder();

                // The loop walks Text once: every '&' is left out of tmp_txt, and chrPos ends as
                // the index in the original Text of the last '&', or -1 if there is none. For
                // "S&ave", tmp_txt is "Save" and chrPos is 1.
                int chrPos = -1;
                int allPos = -1;
                foreach (char c in this.Text)
                {
                    allPos++;
                    if (c == '&')
                    {
                        chrPos = allPos;
                        if (current.sb.Length != 0)
                        {
                            theAndChunks.Add(current);
                            current = null;
                        }
                    }
                    else
                        tmp_txt.Append(c);
                }
                if (current != null)
                {
                    if (current.sb.Length != 0)
                    {
                        theAndChunks.Add(current);
                        current = null;
                    }
                }

                // The stripped caption is measured and centred: with a client width of 100 and a
                // measured width of 40, drawing starts at x 30.
                SizeF size = g.MeasureString(tmp_txt.ToString(), this.Font);

                float startXPosition = this.ClientRectangle.Width / 2f - size.Width / 2f;
                float startYPosition = this.ClientRectangle.Height / 2f - size.Height / 2f;


                // Without an ampersand the caption is drawn once and no underline is needed.
                if (chrPos == -1)
                {
                    g.DrawString(tmp_txt.ToString(), this.Font, textBrush, startXPosition, startYPosition);
                }
                else
                {
                    Color[] rc = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Yellow, Color.Black };
                    List<CharacterRange> cRanges = new List<CharacterRange>();
                    int aPos = -1;
                    // An ampersand at index 0 underlines the first stripped character, held as
                    // range 0 and selected with aPos 0.
                    if (chrPos == 0)
                    {
                        aPos = 0;
                        cRanges.Add(new CharacterRange(0, 1));
                        cRanges.Add(new CharacterRange(chrPos + 1, tmp_txt.ToString().Length - chrPos - 1));
                       
                    }

                    // A caption whose ampersand lands on the last character of the stripped text
                    // is also handled by the branch below, so both branches can add ranges. A
                    // single-character caption such as "&A" is left to the branch above.
                    if (chrPos != 0 && chrPos == tmp_txt.ToString().Length - 1)
                    {
                        aPos = 1;
                        cRanges.Add(new CharacterRange(0, tmp_txt.ToString().Length - 2));
                        cRanges.Add(new CharacterRange(tmp_txt.ToString().Length - 1, 1));
                    }

                    // The mnemonic character is range 1 here, because chrPos in the original Text
                    // equals that character's index once the '&' is removed; for "S&ave" the
                    // ranges are (0,0), (1,1) and (2,2), and range 1 is 'a'.
                    if (chrPos != 0)
                    {
                        aPos = 1;
                        cRanges.Add(new CharacterRange(0, chrPos - 1));
                        cRanges.Add(new CharacterRange(chrPos, 1));
                        cRanges.Add(new CharacterRange(chrPos + 1, tmp_txt.ToString().Length - chrPos - 1));
                    }

                    // The ranges are measured against the client rectangle from its top-left
                    // corner, so the bounds are relative to the origin rather than to the centred
                    // drawing position.
                    StringFormat sf = new StringFormat();
                    sf.FormatFlags = StringFormatFlags.NoClip;

                    sf.SetMeasurableCharacterRanges(cRanges.ToArray());
                    Region[] regions = g.MeasureCharacterRanges(tmp_txt.ToString(), this.Font, this.ClientRectangle, sf);

                    // The caption uses the state text colour, while the underline below uses
                    // ForeColor, or grey when disabled.
                    g.DrawString(tmp_txt.ToString(), this.Font, textBrush, startXPosition, startYPosition);
                    Color realFore = this.ForeColor;
                    if (!this.Enabled)
                    {
                        realFore = Color.Gray;
                    }
                    using (Pen underlinePen = new Pen(realFore, 1.0f))
                    {
                        // The measured box is shifted by the centring offsets and the line is
                        // raised by a twelfth of the box height, e.g. 2 pixels for a 24-pixel-high
                        // box.
                        RectangleF line = regions[aPos].GetBounds(g);
                        float underlineRaise = line.Height / 12f;
                        g.DrawLine(underlinePen, line.Left + startXPosition, line.Bottom + startYPosition - underlineRaise, line.Right + startXPosition, line.Bottom + startYPosition - underlineRaise);
                    }             
                    // The StringFormat and each Region hold GDI+ resources, so they are disposed
                    // here once the underline is drawn.
                    sf.Dispose();
                    foreach (Region region in regions) region.Dispose();
                }
            }
            if (this.Focused)
            {
            }
            // Every path and matrix created during this paint is released here, since each paint
            // creates new ones.
            edges.Dispose();
            if (edge2 != null) edge2.Dispose();
            stepRotation.Dispose(); inDown.Dispose(); mover.Dispose();

        }

        /// <summary>
        /// Suspends and immediately resumes layout with nothing in between.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holder pairing an underline flag with a text builder; the drawn caption itself comes
        /// from tmp_txt.
        /// </summary>
        private class StringChunks
        {
            public bool underline = false;            
            public StringBuilder sb = new StringBuilder();
            public StringChunks(){}
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            // Space gives the same pressed colours as a mouse press; Invalidate forces a repaint
            // so OnPaint sees the new flag.
            if (kevent.KeyCode == Keys.Space)
            {
                pressed = true;
                this.Invalidate();
            }
            base.OnKeyDown(kevent);
        }

        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            // Clears the pressed look set by the Space press; the base class raises Click for the
            // Space release.
            if (pressed)
            {
                pressed = false;
                this.Invalidate();
            }
            base.OnKeyUp(kevent);
        }
    }
}
