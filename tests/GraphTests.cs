/*
 * Builds axes and series in code and draws the graph backend into a 400 by 300 bitmap. It then
 * checks computed pixel positions, displayed index ranges, scroll-bar geometry, axis windows and
 * sampled pixel colours. Mouse input goes either straight to the backend's handlers or through a
 * control subclass that exposes its protected handlers, so drags and clicks are tested without
 * real input. Each test reads rendered points, displayed ranges and scroll-bar state only after a
 * draw, because the draw is what sets them. Overlays, axis normalisation, zooming and the designer
 * preview are checked in the same way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlraVio.Support;
using Xunit;

namespace AlraVio.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// Makes the control's protected mouse and paint handlers callable, so a test can drive a
        /// press, drag and release at chosen client coordinates; every event is a left-button
        /// event.
        /// </summary>
        class TestGraph : WelrevexGraph
        {
            public void Down(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void Move(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
            public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            /// <summary>
            /// Paints over the whole client rectangle, so the backend draws at the control's
            /// current size.
            /// </summary>
            public void Paint(Graphics g) { OnPaint(new PaintEventArgs(g, ClientRectangle)); }
        }

        /// <summary>
        /// A minimal site whose DesignMode is true, so a control given this site acts as if it were
        /// in a designer; it has no container and offers no services.
        /// </summary>
        class DesignSite : ISite
        {
            public IComponent Component { get; set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        /// <summary>
        /// Sets the X window and the window of the first Y axis; grid steps are fixed at major 5
        /// and minor 1, and ticks at 4 and 8 pixels, so every test starts from the same grid and
        /// tick sizes.
        /// </summary>
        static AxisInfo Axis(double xMin, double xMax, double yMin, double yMax)
        {
            var axis = new AxisInfo { AxisXMin = xMin, AxisXMax = xMax, GridXMajor = 5, GridXMinor = 1, GridYMajor = 5, GridYMinor = 1, MinorTickLength = 4, MajorTickLength = 8 };
            axis.axisY[0] = new AxisY { AxisYMin = yMin, AxisYMax = yMax };
            return axis;
        }

        /// <summary>
        /// Reads the numbers as flat x,y pairs, so Line("s", 0, 0, 10, 100) adds (0,0) and then
        /// (10,100). An odd count of numbers throws on the missing last y.
        /// </summary>
        static Series Line(string name, params double[] xy)
        {
            var s = new Series(name, Color.Red, 1000);
            for (int i = 0; i < xy.Length; i += 2) s.Add(xy[i], xy[i + 1]);
            return s;
        }

        /// <summary>
        /// The backend fills the whole target rectangle of a fresh white bitmap, and the caller
        /// owns and disposes the returned bitmap.
        /// </summary>
        static Bitmap Draw(WelrevexGraphBackend backend)
        {
            var bmp = new Bitmap(400, 300);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                backend.Draw(g, new Rectangle(0, 0, 400, 300));
            }
            return bmp;
        }

        /// <summary>
        /// Treats any pixel with a channel below 250 as ink, so faint anti-aliased edges also
        /// count. The box is inclusive on both ends, and GetPixel throws if the box leaves the
        /// bitmap.
        /// </summary>
        static bool Ink(Bitmap bmp, int x0, int y0, int x1, int y1)
        {
            for (int x = x0; x <= x1; x++)
                for (int y = y0; y <= y1; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.R < 250 || c.G < 250 || c.B < 250) return true;
                }
            return false;
        }

        [Fact]
        public void SeriesOnItsAxesSetsRenderedPointsDisplayedRangeAndOrigin()
        {
            // Y axis 0 spans -5..5, so data y 0 falls at mid-height.
            var backend = new WelrevexGraphBackend { Axis = Axis(0, 10, -5, 5) };
            backend.Axis.axisY[1] = new AxisY { AxisYMin = 0, AxisYMax = 10 };
            // Points at x -4, -2, 0, 5 and 10; the first two lie left of the 0..10 window.
            Series a = Line("a", -4, 0, -2, 0, 0, 0, 5, 5, 10, -5);
            Series b = Line("b", 5, 5, 6, 5);
            // Plots b against the second Y axis (0..10), where y 5 is mid-height, the same height
            // as a's y 0.
            b.SetAxisYIndex(1);
            backend.SeriesList = new System.Collections.Generic.List<Series> { a, b };
            // No pads: the plot is (0, 0, 399, 299), so kx = 39.9 and ky = 29.9.
            using (Bitmap bmp = Draw(backend))
            {
                // The test expects the displayed range to be indices 1 through 3, so index 1 at x
                // -2, the last point before the window start, is included.
                Assert.Equal(1, a.DisplayedIndexMin);
                Assert.Equal(3, a.DisplayedIndexMax);
                // Worked example: (0,0) maps to x 0 * 39.9 = 0 and y (5 - 0) * 29.9 = 149.5, which
                // is kept as 149. (5,5) maps to x 199.5, kept as 199, and to y 0, the top edge.
                Assert.Equal(new Point(0, 149), a.Data[2].RenderedPoint);
                Assert.Equal(new Point(199, 0), a.Data[3].RenderedPoint);
                Assert.True(a.Data[3].IsRenderedVisible);
                // The test expects the origin, data (0,0), at y 150, one pixel below the 149 of
                // the rendered point for the same data.
                Assert.Equal(new Point(0, 150), a.ScreenSpaceOrigin);
                // On the 0..10 axis, y 5 gives (10 - 5) * 29.9 = 149.5, which becomes 149.
                Assert.Equal(new Point(199, 149), b.Data[0].RenderedPoint);
                bool red = false;
                // Samples a 7 by 7 box around the segment's midpoint, about (99.5, 74.5), for a
                // strongly red pixel; the box leaves room for rounding and anti-aliasing.
                for (int x = 97; x <= 103; x++)
                    for (int y = 72; y <= 78; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        red |= c.R > 200 && c.G < 150 && c.B < 150;
                    }
                Assert.True(red, "the segment (0,0)-(5,5) is drawn in the series colour");
            }
        }

        [Fact]
        public void ScrollBarsShowForWideDataAndDraggingThumbsPansTheWindow()
        {
            // The Y label reserves a left pad, which makes the plot 342 pixels wide. The data's x
            // span of 0..100 is ten times the 10-unit window.
            var backend = new WelrevexGraphBackend { VisibleYLabel = true, Axis = Axis(0, 10, 0, 10) };
            backend.Series = Line("s", 0, -50, 100, 50);
            AxisInfo axis = backend.Axis;
            Draw(backend).Dispose();
            // The plot is (57, 0, 342, 299); the H bar lies just below it.
            Assert.True(axis.narrowHScrollBar.Visible);
            // The thumb's share is the window span over the data span: 10 / 100 = 0.1.
            Assert.Equal(0.1f, axis.narrowHScrollBar.ScrollBarSizeRatio, 5);
            Assert.Equal(new Rectangle(57, 299, 342, 8), axis.narrowHScrollBar.ControlRectangle);

            // Presses on the thumb, which covers x 57 to about 91. A 34-pixel drag along the
            // 342-pixel track moves the window 34 * 100 / 342 ≈ 9.94 units while its span stays
            // 10. Each move returns true while a drag is active.
            backend.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 70, 303, 0));
            Assert.True(backend.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 104, 303, 0)));
            Assert.Equal(34 * 100.0 / 342, axis.AxisXMin, 6);
            Assert.Equal(10, axis.AxisXSpan, 6);
            // A drag far past the end clamps the window to the data's right end, 90..100.
            backend.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 2000, 303, 0));
            Assert.Equal(90, axis.AxisXMin, 6);
            Assert.Equal(100, axis.AxisXMax, 6);
            backend.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 2000, 303, 0));
            Assert.False(backend.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 70, 303, 0)));
            // A press on the track beside the thumb (now at x 365..399) starts no drag.
            backend.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 100, 303, 0));
            Assert.False(backend.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 150, 303, 0)));
            backend.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 150, 303, 0));

            // The V bar (50, 0, 8, 299): the window 0..10 of -50..50 puts the thumb at y 119.6.
            Assert.True(axis.narrowVScrollBar.Visible);
            // The press lands inside the thumb (y 119.6 to 149.5). A 30-pixel drag down lowers the
            // window by 30 * 100 / 299 units, where 100 is the data's y span and 299 the bar
            // length.
            backend.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 54, 130, 0));
            Assert.True(backend.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 54, 160, 0)));
            Assert.Equal(10 - 30 * 100.0 / 299, axis.axisY[0].AxisYMax, 6);
            Assert.Equal(10, axis.axisY[0].AxisYSpan, 6);
            // Clamps at the data's minimum of -50 and keeps the 10-unit span.
            backend.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 54, 5000, 0));
            Assert.Equal(-50, axis.axisY[0].AxisYMin, 6);
            backend.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 54, 5000, 0));
        }

        [Fact]
        public void ZoomAndScrollToEndMoveTheXWindow()
        {
            var graph = new WelrevexGraph();
            AxisInfo axis = Axis(20, 60, 0, 1);
            axis.DisplayLimitXMin = 0;
            axis.DisplayLimitXMax = 100;
            graph.Backend.Axis = axis;
            // ZoomIn halves the span about its centre: 20..60 (centre 40, span 40) becomes 30..50.
            graph.ZoomIn();
            Assert.Equal(new[] { 30.0, 50.0 }, new[] { axis.AxisXMin, axis.AxisXMax });
            // Each ZoomOut doubles the span about the same centre, so 30..50 becomes 20..60 and
            // then 0..80.
            graph.ZoomOut();
            graph.ZoomOut();
            Assert.Equal(new[] { 0.0, 80.0 }, new[] { axis.AxisXMin, axis.AxisXMax });
            // Doubling again would give -40..120, which the display limits clip to 0..100.
            graph.ZoomOut();
            Assert.Equal(new[] { 0.0, 100.0 }, new[] { axis.AxisXMin, axis.AxisXMax });

            // The points are added out of x order, so the last point's x (240) is not the largest
            // x (250).
            Series s = Line("s", 0, 0, 250, 1, 240, 2);
            // The test expects the window to keep its span of 100 and end at the last added
            // point's x, giving 140..240 even beyond the display limit of 100.
            graph.ScrollToEnd(s);
            Assert.Equal(new[] { 140.0, 240.0 }, new[] { axis.AxisXMin, axis.AxisXMax });
            graph.Backend.Series = s;
            // After the graph's series are cleared, the same call on s is still expected to give
            // 140..240.
            graph.ClearSeries();
            graph.ScrollToEnd(s);
            Assert.Equal(new[] { 140.0, 240.0 }, new[] { axis.AxisXMin, axis.AxisXMax });
            graph.Dispose();
        }

        [Fact]
        public void LabelOverlayWithParentLandsOffset()
        {
            var backend = new WelrevexGraphBackend { Axis = Axis(0, 10, 0, 10) };
            var parent = new Overlay { TypeOfOverlay = Overlay.eType.eLabel, Text = "P", Location = new Point(30, 40), IsVisible = true, TextRectPosition = TextLayoutHelper.eTextRectPosition.eTopLeft };
            // The child takes offsets on both axes, so its own (10,10) is added to the parent's
            // (30,40), giving (40,50).
            var child = new Overlay { TypeOfOverlay = Overlay.eType.eLabel, Text = "C", Location = new Point(10, 10), IsVisible = true, TextRectPosition = TextLayoutHelper.eTextRectPosition.eTopLeft,
                ParentOffset = parent, ParentOffsetType = Overlay.eParentOffsetType.eOffsetX | Overlay.eParentOffsetType.eOffsetY };
            backend.Overlays.Add(parent);
            backend.Overlays.Add(child);
            Draw(backend).Dispose();
            // The rendered rectangles are read after the draw. With eTopLeft, each rectangle's
            // corner is the overlay's placed location.
            Assert.Equal(new Point(30, 40), parent._renderedRectangle.Location);
            Assert.Equal(new Point(40, 50), child._renderedRectangle.Location);
        }

        [Fact]
        public void GetParentOffsetAddsEachLocationUpTheChainOnTheSelectedAxes()
        {
            // The leaf's own location is not part of the sum; mid and root are. For example, X
            // gives 10 + 100 = 110 and Y gives 20 + 200 = 220, under the leaf's chosen axis, even
            // though mid's ParentOffsetType is left at its default.
            var root = new Overlay { Location = new Point(100, 200) };
            var mid = new Overlay { Location = new Point(10, 20), ParentOffset = root };
            var leaf = new Overlay { Location = new Point(1, 2), ParentOffset = mid, ParentOffsetType = Overlay.eParentOffsetType.eOffsetX };
            Assert.Equal(new Point(110, 0), leaf.GetParentOffset());
            leaf.ParentOffsetType = Overlay.eParentOffsetType.eOffsetY;
            Assert.Equal(new Point(0, 220), leaf.GetParentOffset());
            // A root with no parent yields Point.Empty.
            Assert.Equal(Point.Empty, root.GetParentOffset());
        }

        [Fact]
        public void LineOverlayIsClippedToItsClipRectangle()
        {
            // The grid is off, so any ink comes only from the overlays.
            var backend = new WelrevexGraphBackend { Axis = Axis(0, 10, 0, 10), DrawGrid = false };
            // The clip box covers x and y 100..200. The first line at y 150 crosses it, while the
            // second at y 20 lies wholly above it.
            var clip = new Rectangle(100, 100, 100, 100);
            backend.Overlays.Add(new Overlay { TypeOfOverlay = Overlay.eType.eLine, IsVisible = true, CullOutGraphBoundaries = false, ClipOnRectangleBountries = true,
                LineFromPoint = new Point(0, 150), LineToPoint = new Point(399, 150), ClipRectangle = clip });
            backend.Overlays.Add(new Overlay { TypeOfOverlay = Overlay.eType.eLine, IsVisible = true, CullOutGraphBoundaries = false, ClipOnRectangleBountries = true,
                LineFromPoint = new Point(0, 20), LineToPoint = new Point(399, 20), ClipRectangle = clip });
            using (Bitmap bmp = Draw(backend))
            {
                // Expects ink inside the box and none more than 2 or 3 pixels past its left and
                // right sides, which allows for pen width and anti-aliasing.
                Assert.True(Ink(bmp, 150, 148, 150, 152));
                Assert.False(Ink(bmp, 0, 140, 97, 160));
                Assert.False(Ink(bmp, 203, 140, 399, 160));
                // The line at y 20 leaves no ink at all.
                Assert.False(Ink(bmp, 0, 10, 399, 30));
            }
            // ClipLine returns null for a segment that misses the rectangle entirely.
            Assert.Null(_CCGraphHelper.ClipLine(new PointDType(0, 20), new PointDType(399, 20), clip));
        }

        [Fact]
        public void FindEdgeCulledOutUsesTheRenderedPosition()
        {
            // With the Y label pad the plot starts at x 57, so data x 20 is left of it in pixels
            // yet renders past the right edge.
            var backend = new WelrevexGraphBackend { VisibleYLabel = true, Axis = Axis(0, 10, 0, 10) };
            // Worked example: x -3 is left of the window, while x 20 renders at 57 + 20 * 34.2 =
            // 741, far past the right edge at 399.
            backend.Series = Line("s", -3, 5, 5, 5, 20, 5);
            Draw(backend).Dispose();
            XYPair left = backend.Series.Data[0], right = backend.Series.Data[2];
            // Both points are marked not visible, and each is tagged with the edge it lies beyond.
            Assert.False(left.IsRenderedVisible);
            Assert.Equal(XYPair.eRenderedNotVisibleEdge.eLeftEdge, left.RenderedNotVisibleEdge);
            Assert.False(right.IsRenderedVisible);
            Assert.Equal(XYPair.eRenderedNotVisibleEdge.eRightEdge, right.RenderedNotVisibleEdge);
        }

        [Fact]
        public void XMajorGridLinesStayOnWholeStepsOfATenthMinor()
        {
            // Minor 0.1 and major 1 over 0..10: a major line every 39.9 pixels.
            var backend = new WelrevexGraphBackend { Axis = Axis(0, 10, 0, 10) };
            // 0.1 has no exact binary form. The test therefore checks that a major line still
            // appears at every tenth minor step, on each whole unit.
            backend.Axis.GridXMinor = 0.1;
            backend.Axis.GridXMajor = 1;
            using (Bitmap bmp = Draw(backend))
                for (int k = 1; k < 10; k++)
                {
                    bool major = false;
                    // Scans row y 160 within 2 pixels of 39.9 * k for a darker pixel (red below
                    // 200). k runs 1..9, which leaves out the plot edges at 0 and 10.
                    for (int x = (int)(39.9 * k) - 2; x <= (int)(39.9 * k) + 2; x++) major |= bmp.GetPixel(x, 160).R < 200;
                    Assert.True(major, "major line at " + k);
                }
        }

        [Fact]
        public void CalculateNormalsKeepsANegativeMinimumAndPositiveMaximumInside()
        {
            // -3.9..3.9 at resolution 0.1 in 6 divisions: step 1, limits -4 and 4 less and plus 0.2.
            var normals = new NormalizeAxisValues(-3.9, 3.9, 0.1, 6).CalculateNormals();
            Assert.Equal(1, normals.axisStepNormalized, 9);
            Assert.Equal(-4.2, normals.axisMinNormalized, 9);
            Assert.Equal(4.2, normals.axisMaxNormalized, 9);
        }

        [Fact]
        public void MouseDownAndUpBeforeAnAxisIsSetDoNothing()
        {
            var backend = new WelrevexGraphBackend();
            // There is no assertion, so the test passes as long as neither handler throws when the
            // backend has no axis.
            backend.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            backend.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        }

        [Fact]
        public void VScrollBarThumbRatioIsTheVisibleShare()
        {
            var backend = new WelrevexGraphBackend { VisibleYLabel = true, Axis = Axis(0, 10, 0, 20) };
            // Data y 0..100 seen through a 0..20 window gives 20 / 100 = 0.2.
            backend.Series = Line("s", 0, 0, 10, 100);
            Draw(backend).Dispose();
            Assert.True(backend.Axis.narrowVScrollBar.Visible);
            Assert.Equal(0.2f, backend.Axis.narrowVScrollBar.ScrollBarSizeRatio, 5);
        }

        [Fact]
        public void YTicksAreDrawnOnlyWithDrawAxisYTicks()
        {
            // Ticks sit in x 49..57 left of the plot; labels and the V bar are off.
            var backend = new WelrevexGraphBackend { VisibleYLabel = true, Axis = Axis(0, 10, -5, 5) };
            // With labels off and no series, and so no V bar, any ink in x 50..55 can only come
            // from ticks. The test expects none while DrawAxisYTicks is at its initial setting.
            backend.Axis.DrawYTickLabels = false;
            using (Bitmap bmp = Draw(backend))
                Assert.False(Ink(bmp, 50, 5, 55, 290));
            // Turning the ticks on draws into that same strip.
            backend.Axis.DrawAxisYTicks = true;
            using (Bitmap bmp = Draw(backend))
                Assert.True(Ink(bmp, 50, 5, 55, 290));
        }

        [Fact]
        public void GraphOnAFormPaintsItsBackendAndForwardsADrag()
        {
            // Data x 0..100 seen through a 10-unit window makes the horizontal bar appear.
            var graph = new TestGraph { Size = new Size(400, 300) };
            graph.Backend.Axis = Axis(0, 10, 0, 100);
            var s = new Series("s", Color.Red, 1000);
            for (int i = 0; i <= 100; i++) s.Add(i, i);
            graph.Backend.Series = s;
            using (new FormHost(graph))
            {
                // The bar's visibility is set only while drawing, so the form has painted the backend.
                Assert.True(graph.Backend.Axis.narrowHScrollBar.Visible);
                Assert.Equal(0, s.DisplayedIndexMin);
                Rectangle bar = graph.Backend.Axis.narrowHScrollBar.ControlRectangle;
                // Presses 5 pixels into the bar, which is on the thumb at its left end because the
                // window starts at 0, then drags 199 pixels. The window then starts at 199 * 100 /
                // bar width, where 100 is the data's x span.
                graph.Down(bar.X + 5, bar.Y + 4);
                graph.Move(bar.X + 5 + 199, bar.Y + 4);
                graph.Up(bar.X + 5 + 199, bar.Y + 4);
                Assert.Equal(199 * 100.0 / bar.Width, graph.Backend.Axis.AxisXMin, 6);
                // The move asked for a repaint, which draws from the new window.
                FormHost.Pump(300);
                // With a point at each whole x, the first displayed index is the truncated window
                // start. For example, a start of 49.9 gives index 49, the last point at or before
                // it.
                Assert.Equal((int)graph.Backend.Axis.AxisXMin, s.DisplayedIndexMin);
            }
        }

        [Fact]
        public void InTheDesignerTheGraphShowsTheExample()
        {
            var graph = new TestGraph { Size = new Size(400, 300) };
            // With a design-mode site and no axis or series set, painting fills in an example: the
            // axis gets the title "Title" and the middle of the bitmap gets ink.
            graph.Site = new DesignSite { Component = graph };
            using (var bmp = new Bitmap(400, 300))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                graph.Paint(g);
                Assert.Equal("Title", graph.Backend.Axis.Title);
                Assert.True(Ink(bmp, 100, 100, 300, 200));
            }
            graph.Dispose();
        }
    }
}
