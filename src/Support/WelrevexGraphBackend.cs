/*
 * Renders a line graph with GDI+ into a client rectangle: GetGraphArea pads it into a plot area,
 * DrawAxis draws title, labels, grid, ticks, scroll bars and border, DrawSeries maps each series
 * to screen space and draws clipped segments, and DrawOverlays draws last. The Series, SeriesList
 * and Axis setters share one SeriesInfo object, which DrawAxis reads to size the scroll bars.
 * Drawing writes state back into data points, series and label overlays. Mouse events go to the
 * axis scroll bars, and Axis must be set before Draw, zooming or scrolling.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AlraVio.Support
{
    public class WelrevexGraphBackend
    {
        /// <summary>
        /// Pixel gaps between the client edge and the plot area; GetGraphArea overwrites all four
        /// on every call from the visibility flags, so values assigned here do not survive a Draw.
        /// </summary>
        public int PadOffsetForAxisTop { get; set; }
        public int PadOffsetForAxisBottom { get; set; }
        public int PadOffsetForAxisLeft { get; set; }
        public int PadOffsetForAxisRight { get; set; }

        /// <summary>
        /// VisibleTitle, VisibleXLabel and VisibleYLabel choose the padding in GetGraphArea;
        /// VisibleXLabel and VisibleYLabel also decide whether DrawAxis draws the axis labels.
        /// </summary>
        public bool VisibleXLabel { get; set; }
        public bool VisibleYLabel { get; set; }
        public bool VisibleTitle { get; set; }
        public bool VisibleXScroll { get; set; }
        public bool VisibleYScroll { get; set; }
        /// <summary>
        /// When false, Draw skips DrawAxis entirely, so title, labels, ticks, scroll bar layout and
        /// border disappear along with the grid lines.
        /// </summary>
        public bool DrawGrid { get; set; }

        // define color schemes.

        private Color colorGraphText = ColorString.Parse("797979");
        /// <summary>
        /// Parsed once per instance: minor is the light grid colour, major the strong grid colour,
        /// and tick is used for ticks, text, overlays and the plot border.
        /// </summary>
        private Color colorMinor = ColorString.Parse("e9e9f9");
        private Color colorMajor = ColorString.Parse("beccd5");
        private Color colorTick = ColorString.Parse("606060");
        private Color axisLabelColor = Color.FromArgb(70, 70, 70);

        /// <summary>
        /// When _series is non-null, Draw renders only it and ignores SeriesList.
        /// </summary>
        Series _series;
        AxisInfo _axis;
        public List<Overlay> Overlays { get; set; }
        /// <summary>
        /// Called from Draw with a null event argument after the series are drawn and before
        /// Overlays is walked, so handlers can add or change overlays for the same frame.
        /// </summary>
        public WelrevexGraph.PreDrawOverlayEventHandler PreDrawOverlay { get; set; }
        public WelrevexGraph.PostRenderHandler PostRenderHandler { get; set; }
        /// <summary>
        /// The padding defaults equal the values GetGraphArea uses when an element is visible; the
        /// visibility flags start false, so the first GetGraphArea sets the padding to zero.
        /// </summary>
        public WelrevexGraphBackend()
        {
            this.Overlays = new List<Overlay>();
            this.SeriesList = new List<Series>();
            this.PadOffsetForAxisTop = 25;
            this.PadOffsetForAxisBottom = 57;
            this.PadOffsetForAxisLeft = 57;
            this.PadOffsetForAxisRight = 0;

            this.DrawGrid = true;
        }

        public Series Series
        {
            get { return _series; }
            set
            {
                // Pushing the series into the shared seriesInfo and relinking the axis keeps the
                // scroll bar sizing based on the data actually drawn.
                this._series = value;
                this.seriesInfo.Series = value;
                if (this.Axis != null) this.Axis.seriesInfo = seriesInfo;
            }
        }
        /// <summary>
        /// One SeriesInfo per backend, handed by reference to whichever AxisInfo is assigned, so
        /// later changes to Series or SeriesList are seen by the axis without relinking.
        /// </summary>
        SeriesInfo seriesInfo = new SeriesInfo();

        public AxisInfo Axis
        {
            get { return _axis; }
            set
            {
                // Linking here as well as in the Series setter means the axis gets the shared
                // seriesInfo whether it is assigned before or after the data.
                this._axis = value;
                if (this.Axis != null) this.Axis.seriesInfo = seriesInfo;
            }
        }

        /// <summary>
        /// Set after the first example setup so repeated design-time calls leave the existing Axis
        /// in place.
        /// </summary>
        bool designModeGraphInitFlag = false;

        /// <summary>
        /// Builds a sample axis for design time: x from 0 to 100 with majors every 5 and minors
        /// every 1, and y from -5 to 5 with majors every 1 and minors every 0.2, giving five minor
        /// steps per major on both axes.
        /// </summary>
        public void DesignModeExampleGraphInit()
        {
            if (designModeGraphInitFlag) return;
            this.Axis = new AxisInfo();

            this.Axis.AxisXMin = 0.0;
            this.Axis.AxisXMax = 100.0;
            // DrawAxis always takes the y grid from axisY[0], while DrawSeries takes its y range
            // from the series' own AxisIndex.
            this.Axis.axisY[0] = new AxisY();
            this.Axis.axisY[0].AxisYMin = -5.0;
            this.Axis.axisY[0].AxisYMax = 5.0;

            this.Axis.Title = "Title";
            this.Axis.XAxis_Label = "X Axis Label";
            this.Axis.YAxis_Label = "Y Axis Label";
            this.Axis.DisplayLimitXMin = 0;
            this.Axis.DisplayLimitXMax = 1000;
            this.Axis.DisplayLimitYMin = -10;
            this.Axis.DisplayLimitYMax = 10;
            this.Axis.ShowXAxis = false;
            this.Axis.ShowYAxis = false;

            this.Axis.DrawAxisXTicks = true;
            this.Axis.MinorTickLength = 4.0f;
            this.Axis.MajorTickLength = 8.0f;
            this.Axis.DrawAxisYTicks = true;
            this.Axis.GridYMajor = 1.0;
            this.Axis.GridYMinor = 0.2;
            this.Axis.GridXMajor = (5);
            this.Axis.GridXMinor = (1);
            designModeGraphInitFlag = true;
        }

        internal void OnMouseUp(MouseEventArgs mevent)
        {
            // SeriesList is set to a list in the constructor, so the first condition holds unless it
            // has been set back to null. Without an Axis there are no scroll bars, as in OnMouseMove.
            if ((this.Series != null || this.SeriesList != null) && Axis != null)
            {
                Axis.narrowVScrollBar.OnMouseUp(mevent);
                Axis.narrowHScrollBar.OnMouseUp(mevent);
            }
        }

        /// <summary>
        /// Same guard as OnMouseUp; both scroll bars get the event and each decides from its own
        /// rectangle whether it applies.
        /// </summary>
        internal void OnMouseDown(MouseEventArgs mevent)
        {
            if ((this.Series != null || this.SeriesList != null) && Axis != null)
            {
                Axis.narrowVScrollBar.OnMouseDown(mevent);
                Axis.narrowHScrollBar.OnMouseDown(mevent);
            }
        }

        /// <summary>
        /// Both scroll bars always receive the move, because each call is made before the results
        /// are combined.
        /// </summary>
        internal bool OnMouseMove(MouseEventArgs mevent)
        {
            bool redrawFlagV = false, redrawFlagH = false;
            if (this.Series != null || this.SeriesList != null)
            {
                if (Axis != null)
                {
                    redrawFlagV = Axis.narrowVScrollBar.OnMouseMove(mevent);
                    redrawFlagH = Axis.narrowHScrollBar.OnMouseMove(mevent);
                }
            }
            // True when either bar reports a change, telling the caller a redraw is needed.
            return redrawFlagH | redrawFlagV;

        }

        /// <summary>
        /// ZoomOut, ZoomIn and ScrollToEnd forward to Axis with no null check, so Axis must be
        /// assigned first.
        /// </summary>
        internal void ZoomOut()
        {
            Axis.ZoomOut();
        }
        internal void ZoomIn()
        {
            Axis.ZoomIn();
        }

        internal void ScrollToEnd(Series series)
        {
            Axis.ScrollToEnd(series);
        }

        /// <summary>
        /// Only the single Series is cleared; entries in SeriesList keep their data.
        /// </summary>
        internal void ClearSeries()
        {
            if (this.Series != null) this.Series.ClearData();
        }

        public List<Series> SeriesList
        {
            get
            {
                return _seriesList;
            }
            set
            {
                _seriesList = value;
                // The axis already holds the seriesInfo object, so updating its list here is
                // enough for the scroll bar sizing to follow.
                seriesInfo.SeriesList = value;
            }
        }

        List<Series> _seriesList;

        /// <summary>
        /// Recomputes the padding, then shrinks the client rectangle by it and by one more pixel.
        /// For a 400x300 client at the origin with title and both labels visible this gives X=57,
        /// Y=25, Width=400-57-0-1=342, Height=300-25-57-1=217; a client smaller than the padding
        /// yields a negative width or height.
        /// </summary>
        public System.Drawing.Rectangle GetGraphArea(System.Drawing.Rectangle clientRectangle)
        {
            // this is the area where the axis, ticks, etc are drawn.
            if (VisibleTitle) PadOffsetForAxisTop = 25; else PadOffsetForAxisTop = 0;
            if (VisibleXLabel) PadOffsetForAxisBottom = 57; else PadOffsetForAxisBottom = 0;
            if (VisibleYLabel) PadOffsetForAxisLeft = 57; else PadOffsetForAxisLeft = 0;
            PadOffsetForAxisRight = 0;

            // The extra -1 places the border drawn at left+width and top+height on the last pixel
            // column and row of the client, since DrawRectangle covers width+1 pixels.
            Rectangle graphRect = new Rectangle(clientRectangle.X + PadOffsetForAxisLeft, clientRectangle.Y + PadOffsetForAxisTop,
                clientRectangle.Width - PadOffsetForAxisLeft - PadOffsetForAxisRight - 1, clientRectangle.Height - PadOffsetForAxisTop - PadOffsetForAxisBottom - 1);

            return graphRect;
        }

        /// <summary>
        /// Layers are drawn in a fixed order, grid and axis first, then series, then overlays, so
        /// each later layer lies on top of the earlier ones.
        /// </summary>
        public void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle clientRectangle)
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            System.Drawing.Rectangle graphRect = this.GetGraphArea(clientRectangle);
            // DrawAxis also decides scroll bar visibility and placement, so with DrawGrid false
            // the bars keep whatever state the last axis pass gave them.
            if (DrawGrid) DrawAxis(graphics, Axis, graphRect);

            if (this.Series != null)
            {
                // this is for single series.
                DrawSeries(graphics, this.Series, Axis, graphRect);
            }
            else
            {
                if (SeriesList != null)
                {
                    if (SeriesList.Count != 0)
                    {
                        //for multiple series
                        foreach (Series s in this.SeriesList)
                        {
                            DrawSeries(graphics, s, Axis, graphRect);
                        }
                    }
                }
            }

            // lets the caller build overlays before they are drawn.
            if (PreDrawOverlay != null)
            {
                PreDrawOverlay(this, null);
            }

            // Overlays is the constructor's list unless replaced; it is walked after
            // PreDrawOverlay so overlays built by the handler appear in this frame.
            DrawOverlays(graphics, Axis, graphRect, this.Overlays);

            // Runs after everything is drawn.
            if (this.PostRenderHandler != null) PostRenderHandler();
        }

        /// <summary>
        /// Draws each visible overlay on top of the graph: labels as text with the tick colour,
        /// lines either clipped to the overlay's own ClipRectangle or drawn as given, each with an
        /// optional light grey shadow.
        /// </summary>
        private void DrawOverlays(System.Drawing.Graphics graphics, AxisInfo axisInfo, System.Drawing.Rectangle graphRect, List<Overlay> Overlays)
        {
            double width = graphRect.Width;
            double height = graphRect.Height;
            double left = graphRect.X;
            double top = graphRect.Y;

            foreach (Overlay overlay in Overlays)
            {
                if (!overlay.IsVisible) continue;

                if (overlay.TypeOfOverlay == Overlay.eType.eLabel)
                {
                    using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(colorTick))
                    {
                        Rectangle overlayRectangle;
                        // The text box is built from the axis font even when the overlay has its
                        // own font, then moved by the overlay's parent offset.
                        overlayRectangle = TextLayoutHelper.BuildTextRectangle(graphics, axisInfo.AxisFont, overlay.Text, overlay.Location, overlay.TextRectPosition);
                        overlayRectangle.Offset(overlay.GetParentOffset());
                        // A label whose box reaches past the plot's right edge is not drawn at all
                        // rather than cut off.
                        if (overlayRectangle.Right < left + width)
                        {
                            Font f = axisInfo.AxisFont;
                            if (overlay.font != null)
                            {
                                f = overlay.font;
                            }
                            graphics.DrawString(overlay.Text, f, brush, overlayRectangle);
                        }
                        // The rendered rectangle is stored even when the text was skipped, so
                        // callers can still hit-test or place other overlays from it.
                        overlay._renderedRectangle = overlayRectangle;
                    }
                }

                if (overlay.TypeOfOverlay == Overlay.eType.eLine)
                {
                    using (Pen pen = new Pen(colorTick))
                    {
                        // cull out if on graph if required
                        if (overlay.CullOutGraphBoundaries)
                        {
                            if (overlay.LineFromPoint.X > left + width) continue;
                            if (overlay.LineFromPoint.X < left) continue;
                        }
                        if (overlay.ClipOnRectangleBountries)
                        {
                            //   screen co-ordinate form
                            PointDType LP0 = new PointDType(overlay.LineFromPoint.X, overlay.LineFromPoint.Y);
                            PointDType LP1 = new PointDType(overlay.LineToPoint.X, overlay.LineToPoint.Y);
                            // Clipping is against the overlay's ClipRectangle, not the plot area;
                            // a null result or fewer than two points means nothing is drawn for
                            // this overlay.
                            List<PointDType> clippedLine = _CCGraphHelper.ClipLine(LP0, LP1, overlay.ClipRectangle);
                            if (clippedLine == null) continue;
                            if (clippedLine.Count < 2) continue;
                            graphics.DrawLine(pen, clippedLine[0].ToPointF(), clippedLine[1].ToPointF());
                            // The shadow is drawn after the main line in light grey, one pixel up
                            // and left of it.
                            if (overlay.Shadow)
                            {
                                using (Pen shadowPen = new Pen(Color.FromArgb(200, 200, 200)))
                                {
                                    // The shadow is offset by -1,-1, then the offset is undone so
                                    // any transform that was set before Draw stays.
                                    graphics.TranslateTransform(-1, -1);
                                    graphics.DrawLine(shadowPen, clippedLine[0].ToPointF(), clippedLine[1].ToPointF());
                                    graphics.TranslateTransform(1, 1);
                                }

                            }
                        }
                        else
                        {
                            // Without clipping, the line is drawn with the overlay's points
                            // unchanged, so it can extend outside the plot.
                            graphics.DrawLine(pen, overlay.LineFromPoint, overlay.LineToPoint);
                            if (overlay.Shadow)
                                using (Pen shadowPen = new Pen(Color.FromArgb(200, 200, 200)))
                                {
                                    graphics.TranslateTransform(-1, -1);
                                    graphics.DrawLine(shadowPen, overlay.LineFromPoint, overlay.LineToPoint);
                                    graphics.TranslateTransform(1, 1);
                                }

                        }
                    }
                }

            }

        }
        /// <summary>
        /// Maps each data point to screen space as left + (x - AxisXMin) * kx and top + height - (y
        /// - AxisYMin) * ky. With a plot at X=57, Y=25, 342x217, x from 0 to 100 and y from -5 to
        /// 5, kx=3.42 and ky=21.7, so (50, 0) lands at (228, 133.5).
        /// </summary>
        private void DrawSeries(System.Drawing.Graphics graphics, Series series, AxisInfo axisInfo, Rectangle graphRect)
        {
            double width = graphRect.Width;
            double height = graphRect.Height;
            double left = graphRect.X;
            double top = graphRect.Y;
            // Axis boundaries, etc.
            double AxisXMin = axisInfo.AxisXMin;
            double AxisXMax = axisInfo.AxisXMax;
            double AxisXSpan = AxisXMax - AxisXMin;
            // X range is shared by all series, but each series takes its y range from its own
            // axisY entry via AxisIndex.
            double AxisYMin = axisInfo.axisY[series.AxisIndex].AxisYMin;
            double AxisYMax = axisInfo.axisY[series.AxisIndex].AxisYMax;
            double AxisYSpan = AxisYMax - AxisYMin;
            // A zero span is replaced by 1 so the scale factors below never divide by zero.
            if (AxisXSpan == 0) AxisXSpan = 1;
            if (AxisYSpan == 0) AxisYSpan = 1;

            // in screen space.
            double kx = width / AxisXSpan;
            double ky = height / AxisYSpan;

            // point pairs
            PointDType pt1 = new PointDType();
            PointDType pt2 = new PointDType();

            // The data origin (0,0) in screen space, truncated to int at each step; with the
            // example above xOrigin = 0*3.42 + 57 = 57 and yOrigin = 217 - (int)108.5 + 25 = 134.
            int xOrigin = (int)((0 - AxisXMin) * kx);               // in screen space.
            int yOrigin = (int)((0 - AxisYMin) * ky);               // in screen space.
            yOrigin = (int)(height - yOrigin);                          // screen space flip.
            xOrigin = (int)(xOrigin + left);                            // screen space translate.
            yOrigin = (int)(yOrigin + top);                             // screen space translate.

            series.ScreenSpaceOrigin = new Point(xOrigin, yOrigin);
            // Reset to -1 on every draw; they stay -1 when there are fewer than two points or
            // every segment lies left of AxisXMin.
            series.DisplayedIndexMin = -1;
            series.DisplayedIndexMax = -1;

            using (Pen pen = new Pen(series.seriesColor, 1f))  //pen for drawing the series.
            {
                // Walks consecutive pairs, so inner points are written twice, once as the end of
                // one segment and again as the start of the next, and the later write wins.
                for (int i = 0; i < series.Data.Count - 1; i++)
                {
                    // Segments entirely left of the visible x range are skipped and both ends
                    // marked as hidden past the left edge; segments off to the right or outside in
                    // y still go through clipping.
                    if (series.Data[i].x < AxisXMin && series.Data[i + 1].x < AxisXMin)
                    {
                        series.Data[i].IsRenderedVisible = false;
                        series.Data[i].RenderedNotVisibleEdge = XYPair.eRenderedNotVisibleEdge.eLeftEdge;
                        series.Data[i + 1].IsRenderedVisible = false;
                        series.Data[i + 1].RenderedNotVisibleEdge = XYPair.eRenderedNotVisibleEdge.eLeftEdge;
                        continue;
                    }
                    if (series.DisplayedIndexMin == -1) series.DisplayedIndexMin = i;
                    // Ends as the start index of the last segment that was not skipped.
                    series.DisplayedIndexMax = i;

                    pt1.X = (series.Data[i].x - AxisXMin) * kx;         // in screen space.
                    pt1.Y = (series.Data[i].y - AxisYMin) * ky;         // in screen space.
                    pt1.Y = height - pt1.Y;                             // screen space flip.
                    pt1.X = (pt1.X + left);                             // screen space translate.
                    pt1.Y = (pt1.Y + top);                              // screen space translate.

                    pt2.X = (series.Data[i + 1].x - AxisXMin) * kx;     // in screen space.
                    pt2.Y = (series.Data[i + 1].y - AxisYMin) * ky;     // in screen space.
                    pt2.Y = height - pt2.Y;                             // screen space flip.
                    pt2.X = (pt2.X + left);                             // screen space translate.
                    pt2.Y = (pt2.Y + top);                              // screen space translate.

                    series.Data[i].RenderedPointX = (int)pt1.X;
                    series.Data[i].RenderedPointY = (int)pt1.Y;
                    // Rectangle.Contains excludes the right and bottom edges, and the point is
                    // truncated to int, so a point exactly on those edges counts as not visible.
                    series.Data[i].IsRenderedVisible = graphRect.Contains((int)pt1.X, (int)pt1.Y);
                    if (!series.Data[i].IsRenderedVisible) FindEdgeCulledOut(series.Data[i], graphRect);

                    series.Data[i + 1].RenderedPointX = (int)pt2.X;
                    series.Data[i + 1].RenderedPointY = (int)pt2.Y;
                    series.Data[i + 1].IsRenderedVisible = graphRect.Contains((int)pt2.X, (int)pt2.Y);
                    if (!series.Data[i + 1].IsRenderedVisible) FindEdgeCulledOut(series.Data[i + 1], graphRect);
                    // Clipping against the plot area keeps lines inside the border; a null result
                    // means the segment lies wholly outside and nothing is drawn.
                    List<PointDType> clippedLine = _CCGraphHelper.ClipLine(pt1, pt2, graphRect);
                    if (clippedLine == null) continue;

                    // The pen is created once per series, so a pattern value not listed here keeps
                    // the pen's previous dash style, Solid on a new pen.
                    switch (series.linePattern)
                    {
                        case _CCGraphHelper.LinePattern.Dash:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            break;
                        case _CCGraphHelper.LinePattern.Dot:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                            break;
                        case _CCGraphHelper.LinePattern.DashDot:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                            break;
                        case _CCGraphHelper.LinePattern.DashDotDot:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                            break;
                        case _CCGraphHelper.LinePattern.Solid:
                            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                            break;

                    }
                    // Any exception from drawing this segment, including a result with fewer than
                    // two points, is swallowed and the loop continues with the next segment.
                    try
                    {
                        graphics.DrawLine(pen, clippedLine[0].ToPointF(), clippedLine[1].ToPointF());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Records on which side a hidden point lies, comparing its truncated rendered X with the
        /// plot's left and right edges.
        /// </summary>
        private void FindEdgeCulledOut(XYPair xYPair, Rectangle graphRect)
        {
            // A point off the top or bottom leaves the edge unchanged.
            if (xYPair.RenderedPointX < graphRect.Left) xYPair.RenderedNotVisibleEdge = XYPair.eRenderedNotVisibleEdge.eLeftEdge;
            if (xYPair.RenderedPointX > graphRect.Right) xYPair.RenderedNotVisibleEdge = XYPair.eRenderedNotVisibleEdge.eRightEdge;

        }

        private void DrawAxis(System.Drawing.Graphics graphics, Series series, System.Drawing.Rectangle graphRect)
        {
        }

        /// <summary>
        /// Draws, in order, the title, the x and y axis labels, the x grid with ticks and labels,
        /// the y grid likewise, then the queued major lines and the plot border; it also sets each
        /// scroll bar's visibility, size ratio and rectangle from the visible span over the data
        /// span.
        /// </summary>
        private void DrawAxis(System.Drawing.Graphics graphics, AxisInfo axisInfo, System.Drawing.Rectangle graphRect)
        {
            if (graphics == null) return;
            if (axisInfo == null) return;
            // Graph boundaries in screen space.
            double width = graphRect.Width;
            double height = graphRect.Height;
            int left = graphRect.X;
            int top = graphRect.Y;

            // Axis boundaries, etc.
            double AxisXMin = axisInfo.AxisXMin;
            double AxisXMax = axisInfo.AxisXMax;
            double AxisXSpan = AxisXMax - AxisXMin;
            if (AxisXSpan == 0) AxisXSpan = 1;
            // The grid and y tick labels always follow the first y axis, whatever AxisIndex the
            // series use.
            double AxisYMin = axisInfo.axisY[0].AxisYMin;
            double AxisYMax = axisInfo.axisY[0].AxisYMax;
            double AxisYSpan = AxisYMax - AxisYMin;
            if (AxisYSpan == 0) AxisYSpan = 1;

            // In screen space.
            double kx = width / AxisXSpan;
            double ky = height / AxisYSpan;

            // Draw the Title.
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(colorTick))
            {
                // The title sits 5 pixels above the plot's top edge; VisibleTitle is not read here
                // and only changes the top padding.
                float extraTopSpace = 5;
                SizeF size = graphics.MeasureString(axisInfo.Title, axisInfo.AxisFont);
                RectangleF trect = new RectangleF(left, top - size.Height - extraTopSpace, (float)width, size.Height);
                graphics.DrawString(axisInfo.Title, axisInfo.AxisFont, brush, trect);
            }
            // Draw the Axis Label.

            StringFormat sFormat = new StringFormat();
            sFormat.Alignment = StringAlignment.Center;
            sFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            if (VisibleXLabel)
            {
                SizeF sizeStr = graphics.MeasureString(axisInfo.XAxis_Label, axisInfo.AxisFont);

                // X Labels are the easiest. Just lay them out as drawing strings in the middle.
                float extraSpaceY = 30;
                float x1 = (float)left;
                // The x label sits below the plot by the major tick length plus 30 pixels, centred
                // across the plot width.
                float y1 = (float)top + (float)height + axisInfo.MajorTickLength + extraSpaceY;
                float x2 = x1 + (float)width;
                float y2 = y1 + sizeStr.Height;
                RectangleF layoutRect = RectangleF.FromLTRB(x1, y1, x2, y2);
                using (SolidBrush brush = new SolidBrush(colorTick))
                {
                    graphics.DrawString(axisInfo.XAxis_Label, axisInfo.AxisFont, brush, layoutRect, sFormat);
                }
            }

            if (VisibleYLabel)
            {
                float extraSpaceX = 20;
                SizeF sizeStr = graphics.MeasureString(axisInfo.YAxis_Label, axisInfo.AxisFont);
                // The Y label is more tricky. It must be drawn as a rotation about the center of the string. To do this, we 
                // create a RectangleF about the origin 0,0, rotate the drawing, then translate the 
                // coordinate system so that the string fits in the axis label space.
                // Note that we're now out of the screen space coordinate system.
                float xx1 = -sizeStr.Width / 2f;
                float yy1 = -sizeStr.Height / 2f;
                float xx2 = sizeStr.Width / 2f;
                float yy2 = sizeStr.Height / 2f;

                RectangleF layoutRect = RectangleF.FromLTRB(xx1, yy1, xx2, yy2);
                sFormat.FormatFlags = StringFormatFlags.NoClip;

                using (SolidBrush brush = new SolidBrush(colorTick))
                {
                    GraphicsState state = graphics.Save();
                    // After a 270 degree rotation the string reads bottom to top, and the
                    // following translation is applied in the rotated frame.
                    graphics.RotateTransform(270);

                    // In the rotated frame (tx, ty) moves the text centre to screen X = left -
                    // MajorTickLength - text height - 20 and screen Y = top + height/2, halfway
                    // down the plot.
                    float tx = -(float)top - (float)height / 2f;
                    float ty = left - axisInfo.MajorTickLength - sizeStr.Height - extraSpaceX;
                    graphics.TranslateTransform(tx, ty);
                    graphics.DrawString(axisInfo.YAxis_Label, axisInfo.AxisFont, brush, layoutRect, sFormat);
                    // Restoring the saved state removes the rotation and translation before the
                    // grid is drawn in screen space.
                    graphics.Restore(state);
                }
            }
            sFormat.Dispose();

            // Calculate the minor grid lines for the X axis.
            List<queueElementMajorLine> majorGridLine = new List<queueElementMajorLine>(); // used to draw strong grid line afer we draw light Grids.
            // Bounds snap outward to multiples of GridXMinor so the grid lines bracket the axis
            // range; with AxisXMin 3.5, AxisXMax 17.2 and minor step 1 the loop runs from 3 to 18,
            // and lines off the plot are skipped below.
            double startLoop = AxisXMin / axisInfo.GridXMinor;
            double wholeSteps = Math.Floor(startLoop);
            double loopStart = axisInfo.GridXMinor * wholeSteps;
            double endLoop = AxisXMax / axisInfo.GridXMinor;
            wholeSteps = Math.Ceiling(endLoop);
            double loopEnd = axisInfo.GridXMinor * wholeSteps;
            // Shared by the x and y grid loops and recomputed for every line.
            bool isMajorGridLine = false;
            // axisInfo.DrawGrid is the axis's own flag, separate from this backend's DrawGrid;
            // once this block runs grid lines are drawn, and only the ticks depend on
            // DrawAxisXTicks.
            if (axisInfo.DrawAxisXTicks || axisInfo.DrawGrid)
            {
                RectangleF xTickRect = RectangleF.Empty;
                {
                    double xspan;
                    double dataSpan;

                    xspan = axisInfo.AxisXSpan;
                    dataSpan = this.seriesInfo.XSpan;
                    float vsize;
                    // The visible share of the data: an axis span of 100 over a data span of 400
                    // gives 0.25, which shows the horizontal scroll bar with that size ratio,
                    // while 1 or more hides it.
                    vsize = (float)(xspan / dataSpan);
                    if (vsize >= 1)
                    {
                        axisInfo.narrowHScrollBar.Visible = false;
                    }
                    else
                    {
                        axisInfo.narrowHScrollBar.Visible = true;
                    }

                    if (axisInfo.narrowHScrollBar.Visible)
                    {
                        // With the bar shown, the tick band moves down by the bar's width and the
                        // bar fills the gap directly under the plot's bottom edge.
                        xTickRect = new RectangleF(left, (float)(top + height + axisInfo.narrowHScrollBar.ScrollBarWidth),
                            (float)width, axisInfo.MajorTickLength);
                        axisInfo.narrowHScrollBar.ScrollBarSizeRatio = vsize;
                        Rectangle rect = new Rectangle((int)xTickRect.X, (int)xTickRect.Y - axisInfo.narrowHScrollBar.ScrollBarWidth,
                            (int)xTickRect.Width, axisInfo.narrowHScrollBar.ScrollBarWidth);

                        axisInfo.narrowHScrollBar.ControlRectangle = rect;
                        axisInfo.narrowHScrollBar.Draw(graphics);

                    }
                    else
                    {
                        // Without the bar, ticks start right at the plot's bottom edge.
                        xTickRect = new RectangleF(left, (float)(top + height), (float)width, axisInfo.MajorTickLength);

                    }
                }

                double gridXMinor = axisInfo.GridXMinor;
                double gridXMajor = axisInfo.GridXMajor;

                // Adding the step drifts x slightly from exact multiples. The rounding below
                // removes this drift for the major-line test.
                for (double x = loopStart; x <= loopEnd; x += gridXMinor)
                {
                    float ax, ay, bx, by;
                    ax = bx = (float)((x - AxisXMin) * kx) + left;
                    ay = top;
                    by = (float)(top + height);
                    Color color = colorMinor;
                    // After five steps of 0.2 from 0, x may be just under 1; rounding to 8
                    // decimals gives 1, and 1 % 1 == 0 marks it major.
                    double tickValue = Math.Round(x, 8);
                    if (tickValue % gridXMajor == 0) isMajorGridLine = true; else isMajorGridLine = false;
                    if (isMajorGridLine) color = colorMajor;
                    // Lines on or beyond the left or right border are skipped after
                    // classification, so they also get no tick or label; the border covers that
                    // position.
                    if (ax <= left) continue;
                    if (ax >= left + width) continue;
                    if (!isMajorGridLine)
                        using (Pen pen = new Pen(color, 2))
                        {
                            graphics.DrawLine(pen, ax, ay, bx, by);
                        }
                    else
                    {
                        // catch the Major Gridline and stick it in the Draw Queue for now, to draw AFTER the minorgridline so it is always on top.
                        majorGridLine.Add(new queueElementMajorLine(ax, ay, bx, by));
                    }
                    // Ticks hang down from the top of the tick band, majors using MajorTickLength
                    // and minors MinorTickLength.
                    if (axisInfo.DrawAxisXTicks)
                    {
                        float ticklength = axisInfo.MinorTickLength;
                        if (isMajorGridLine) ticklength = axisInfo.MajorTickLength;
                        ay = xTickRect.Y;
                        by = ay + ticklength;
                        using (Pen pen = new Pen(colorTick, 1))
                        {
                            graphics.DrawLine(pen, ax, ay, bx, by);
                        }
                    }
                    if (isMajorGridLine)
                    {
                        // Only major lines get a label, and negative values are left out when
                        // SuppressShowingXNegativeValues is set.
                        if (axisInfo.DrawXTickLabels)
                            if (!axisInfo.SuppressShowingXNegativeValues || (axisInfo.SuppressShowingXNegativeValues && tickValue >= 0))
                                using (SolidBrush brush = new SolidBrush(colorTick))
                                {
                                    // The x tick label is centered below the tick.
                                    float ticklength = axisInfo.MajorTickLength;

                                    float extraTickSpace = 5;
                                    float yOffset = ticklength + extraTickSpace;
                                    // The rounded value is printed with default formatting, so
                                    // drift removed by the rounding above does not show in the
                                    // label.
                                    string s = string.Format("{0}", tickValue);
                                    SizeF size = graphics.MeasureString(s, axisInfo.AxisFont);
                                    // The label box is as wide as the measured text and centred on
                                    // the tick, starting tick length plus 5 pixels below the tick
                                    // band's top.
                                    float x1 = ax - size.Width / 2;
                                    float x2 = ax + size.Width / 2;
                                    float y1 = xTickRect.Top + yOffset;
                                    float y2 = y1 + size.Height;

                                    RectangleF layoutRect = RectangleF.FromLTRB(x1, y1, x2, y2);
                                    graphics.DrawString(s, axisInfo.AxisFont, brush, layoutRect);
                                }
                    }
                }
            }

            // minorGridline for Y-Axis Calc.
            startLoop = AxisYMin / axisInfo.GridYMinor;
            wholeSteps = Math.Floor(startLoop);
            double loopYStart = axisInfo.GridYMinor * wholeSteps;
            endLoop = AxisYMax / axisInfo.GridYMinor;
            wholeSteps = Math.Ceiling(endLoop);
            double loopYEnd = axisInfo.GridYMinor * wholeSteps;
            if (axisInfo.DrawAxisYTicks || axisInfo.DrawGrid)
            {
                // Y Axis Ticks & Grid vertical.
                RectangleF yTickRect = RectangleF.Empty;
                {
                    double yspan;
                    double dataSpan;
                    yspan = axisInfo.axisY[0].AxisYSpan;
                    // Same visibility rule as the horizontal bar, comparing the first y axis span
                    // with the data's y span.
                    dataSpan = this.seriesInfo.YSpan;
                    float vsize;
                    vsize = (float)(yspan / dataSpan);
                    if (vsize >= 1)
                    {
                        axisInfo.narrowVScrollBar.Visible = false;
                    }
                    else
                    {
                        axisInfo.narrowVScrollBar.Visible = true;
                    }
                    if (axisInfo.narrowVScrollBar.Visible)
                    {
                        // With the bar shown, the tick band moves left by the bar width and the
                        // bar is placed just to its right.
                        yTickRect = new RectangleF(left - axisInfo.MajorTickLength - axisInfo.narrowVScrollBar.ScrollBarWidth + 1, top,
                             axisInfo.MajorTickLength, (float)height);
                        axisInfo.narrowVScrollBar.ScrollBarSizeRatio = vsize;
                        Rectangle rect = new Rectangle((int)yTickRect.X + axisInfo.narrowVScrollBar.ScrollBarWidth, (int)yTickRect.Y,
                            axisInfo.narrowVScrollBar.ScrollBarWidth, (int)yTickRect.Height);
                        axisInfo.narrowVScrollBar.ClientRectangleF = rect;
                        axisInfo.narrowVScrollBar.Draw(graphics);
                    }
                    else
                    {
                        // Without the bar, the tick band ends exactly at the plot's left edge.
                        yTickRect = new RectangleF(left - axisInfo.MajorTickLength, top,
                              axisInfo.MajorTickLength, (float)height);
                    }

                    for (double y = loopYStart; y <= loopYEnd; y += axisInfo.GridYMinor)
                    {
                        float ax, ay, bx, by;
                        // Flips y so larger values sit higher on screen, matching the series
                        // mapping.
                        ay = by = -(float)((y - AxisYMin) * ky) + (float)height + top;
                        ax = left;
                        bx = (float)(left + width);
                        Color color = colorMinor;
                        double tickValue = Math.Round(y, 8);
                        if (tickValue % axisInfo.GridYMajor == 0) isMajorGridLine = true; else isMajorGridLine = false;
                        if (isMajorGridLine) color = colorMajor;
                        // Lines on or outside the top and bottom borders are skipped, with no tick
                        // or label.
                        if (ay <= top) continue;
                        if (ay >= top + height) continue;
                        float ticklength;


                        {
                            if (!isMajorGridLine)
                            {
                                using (Pen pen = new Pen(color, 2))
                                {
                                    graphics.DrawLine(pen, ax, ay, bx, by);
                                }
                            }
                            else
                            {
                                majorGridLine.Add(new queueElementMajorLine(ax, ay, bx, by));
                            }
                            ticklength = axisInfo.MinorTickLength;
                            if (isMajorGridLine) ticklength = axisInfo.MajorTickLength;
                            // Ticks end at the right side of the tick band and extend left by
                            // their length.
                            ax = yTickRect.X + yTickRect.Width - ticklength;
                            bx = ax + ticklength;
                            if (axisInfo.DrawAxisYTicks)
                                using (Pen pen = new Pen(colorTick, 1))
                                {
                                    graphics.DrawLine(pen, ax, ay, bx, by);
                                }
                            if (axisInfo.DrawYTickLabels)
                            {
                                if (isMajorGridLine)
                                {
                                    // Negative labels are left out when
                                    // SuppressShowingYNegativeValues is set.
                                    if (!axisInfo.SuppressShowingYNegativeValues || (Axis.SuppressShowingYNegativeValues == true && tickValue >= 0))
                                        using (SolidBrush brush = new SolidBrush(colorTick))
                                        {
                                            // The y tick is easier, it just must be right alignment to left of y0 - Majortick length
                                            float extraTickSpace = 5;
                                            float xOffset = ticklength + extraTickSpace;
                                            string s = string.Format("{0}", tickValue);
                                            SizeF size = graphics.MeasureString(s, axisInfo.AxisFont);
                                            // With the bar hidden yTickRect.Right equals left, so
                                            // the box is exactly the text width and ends tick
                                            // length plus 5 pixels left of the plot.
                                            float x1 = yTickRect.Right - size.Width - xOffset;
                                            float x2 = (float)left - xOffset;
                                            float y1 = ay - size.Height / 2;
                                            float y2 = ay + size.Height / 2;
                                            RectangleF layoutRect = RectangleF.FromLTRB(x1, y1, x2, y2);
                                            graphics.DrawString(s, axisInfo.AxisFont, brush, layoutRect);
                                        }
                                }
                            }
                        }
                    }
                }
            }

            // last thing we do in the axis is overwrite the minor grid lines with Majors. This is easier
            // than trying to implement a major/minor draw queue.
            using (Pen pen = new Pen(colorMajor, 2))
            {
                // Majors from both axes, collected during the two loops, are drawn here with the
                // same width-2 pen as the minors but in the major colour.
                foreach (queueElementMajorLine l in majorGridLine)
                {
                    graphics.DrawLine(pen, l.x1, l.y1, l.x2, l.y2);
                }
            }

            using (Pen pen = new Pen(colorTick, 1))
            {
                // The border is drawn last so it covers grid lines ending at the plot edges.
                graphics.DrawRectangle(pen, left, top, (int)width, (int)height);

            }

        }
    }
}
