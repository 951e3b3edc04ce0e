/*
 * Checks the BelleRia gauge and its colour slots, then the charting support types: series
 * analysis, axis normalisation, series storage and extremes, hex colour parsing, text placement
 * and point conversion. The gauge tests host it on a FormHost and read private fields by
 * reflection. WaitFor pumps the message loop until a condition holds or three seconds pass, so
 * animation and paints can finish first. The remaining tests call the types directly with small
 * inputs, and their expected numbers are worked through beside them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlraVio.Support;
using Xunit;

namespace AlraVio.Tests
{
    public class GaugeAndDataTests
    {
        /// <summary>
        /// Counts completed paints, so a test can tell that a repaint happened after a change.
        /// </summary>
        class CountingGauge : BelleRia
        {
            /// <summary>
            /// Incremented in OnPaint after base.OnPaint returns.
            /// </summary>
            public int Paints;
            protected override void OnPaint(PaintEventArgs e) { base.OnPaint(e); Paints++; }
        }

        /// <summary>
        /// Looks the field up on BelleRia itself, because a private field of a base class is not
        /// found through a derived type such as CountingGauge.
        /// </summary>
        static T Field<T>(BelleRia gauge, string name)
        {
            return (T)typeof(BelleRia).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gauge);
        }

        /// <summary>
        /// Polls the condition and pumps 20 ms at a time until a 3-second deadline. The condition
        /// is checked once more at the end, so a last-moment success still passes.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(3);
            while (!condition() && DateTime.Now < end) FormHost.Pump(20);
            return condition();
        }

        // ---- BelleRia ----

        [Fact]
        public void GaugeNeedleMovesToValueAnimatedAndNot()
        {
            // Hidden until initialized: painting before Initialize throws.
            var gauge = new CountingGauge { Size = new Size(400, 200), Visible = false };
            using (var host = new FormHost(gauge))
            {
                // Initialize is given the form before the gauge is made visible.
                gauge.Initialize(host.Form);
                gauge.Visible = true;
                gauge.Value = 80;
                // With animation, the hand must reach exactly 80 within the wait.
                Assert.True(WaitFor(() => Field<float>(gauge, "handPosition") == 80f));

                gauge.Animate = false;
                int paints = gauge.Paints;
                gauge.Value = 20;
                // Without animation, the hand must also land exactly on 20, and at least one more
                // paint must have completed after the change.
                Assert.True(WaitFor(() => Field<float>(gauge, "handPosition") == 20f && gauge.Paints > paints));
            }
        }

        [Fact]
        public void GaugeValueIsKeptWithinMinimumAndMaximum()
        {
            var gauge = new BelleRia { Minimum = 0, Maximum = 100 };
            gauge.Value = 150;
            // 150 is clamped down to Maximum 100.
            Assert.Equal(100f, gauge.Value);
            gauge.Value = -20;
            // -20 is clamped up to Minimum 0.
            Assert.Equal(0f, gauge.Value);
        }

        [Fact]
        public void ClosingTheFormStopsTheAnimationThread()
        {
            var gauge = new BelleRia { Visible = false };
            // The host is not in a using block, so the test can dispose it at a chosen point.
            var host = new FormHost(gauge);
            gauge.Initialize(host.Form);
            // Initialize starts the worker thread, which the test reads from a private field.
            Thread worker = Field<Thread>(gauge, "workerThread");
            Assert.True(worker.IsAlive);

            host.Dispose();
            // Checked immediately with no wait, so the thread must have ended by the time the
            // form's close and dispose return.
            Assert.False(worker.IsAlive);
        }

        [Fact]
        public void ColorSlotsGiveTheBandColours()
        {
            var gauge = new BelleRia();
            gauge.DefineColorSlots(4);
            BelleRia.ColorSlots slots = gauge.GetColorSlots;
            // A newly defined slot is not enabled until a colour is given to it.
            Assert.False(slots.IsEnabled(0));

            slots.DefineColorSlot(0, Color.Blue);
            // Slots 1..2 get t = 0 and t = 0.5. The test expects a two-slot range to end short of
            // yellow.
            slots.Interpolate(1, 2, Color.FromArgb(255, 0, 0), Color.FromArgb(255, 255, 0));
            slots.DefineColorSlot(3, Color.Green);
            // Disabling slot 3 must override the colour defined for it just before.
            slots.DisableSlot(3);

            Assert.Equal(Color.Blue.ToArgb(), slots.GetColor(0).ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), slots.GetColor(1).ToArgb());     // t = 0
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), slots.GetColor(2).ToArgb());   // t = 0.5, hue 30
            Assert.True(slots.IsEnabled(0) && slots.IsEnabled(1) && slots.IsEnabled(2));
            Assert.False(slots.IsEnabled(3));
        }

        [Fact]
        public void InterpolateTakesTheShortWayAcross360Degrees()
        {
            // ColorSlots is built directly with four slots, without a gauge.
            var slots = new BelleRia.ColorSlots(4);
            // About 350 degrees to about 10 degrees: every step stays red, none goes through cyan.
            slots.Interpolate(0, 3, Color.FromArgb(255, 0, 43), Color.FromArgb(255, 43, 0));
            for (int i = 0; i < 4; i++)
            {
                Color c = slots.GetColor(i);
                // Every slot must keep red at 255 with green and blue below 50; a path through
                // cyan would fail this.
                Assert.True(c.R == 255 && c.G < 50 && c.B < 50, "slot " + i + " is " + c);
            }
        }

        // ---- QuerySeries ----

        [Fact]
        public void AnalyseFindsPeaksAndZeroCrossings()
        {
            // Points added with only y get x = 0, 1, 2, ..., so the six values sit at x 0..5.
            var series = new Series("s", Color.Red, 100) { ScreenSpaceOrigin = new Point(0, 40) };
            foreach (double y in new double[] { -1, 2, 1, -2, -1, 3 }) series.Add(y);

            var query = new QuerySeries();
            query.Analyse(series);

            // The positive peak is 2 at x 1, and the negative peak is -2 at x 3.
            Assert.Equal(new double[] { 1 }, query.PositivePeaks.ConvertAll(p => p.x));
            Assert.Equal(new double[] { 3 }, query.NegativePeaks.ConvertAll(p => p.x));
            // Falling from 1 at x 2 to -2 at x 3 is recorded at x 3. Rising from -1 to 2 and from
            // -1 to 3 is recorded at x 1 and x 5.
            Assert.Equal(new double[] { 3 }, query.ZeroCrossingsHighToLow.ConvertAll(p => p.x));
            Assert.Equal(new double[] { 1, 5 }, query.ZeroCrossingsLowToHigh.ConvertAll(p => p.x));
            // RenderedPointY is the screen origin's y, 40, where the zero line is drawn.
            Assert.Equal(40, query.ZeroCrossingsLowToHigh[1].RenderedPointY);
        }

        [Fact]
        public void DumpSeriesToFileWritesOneLineAPoint()
        {
            var series = new Series("s", Color.Red, 100);
            series.Add(2, 5);
            series.Add(3, -1);
            // GetTempFileName creates the file, and the finally block deletes it even if the
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                new QuerySeries().DumpSeriesToFile(file, series);
                // Each point is written as its x and y followed by two zero fields.
                Assert.Equal(new[] { "2,5,0,0", "3,-1,0,0" }, File.ReadAllLines(file));
            }
            finally { File.Delete(file); }
        }

        // ---- NormalizeAxisValues ----

        [Fact]
        public void CalculateNormalsSmallAndLargeSteps()
        {
            // Small: 0..4 in at most 2 divisions tries steps 1, 2, ... and keeps 2.
            var small = new NormalizeAxisValues(0, 4, 1, 2).CalculateNormals();
            // The expected bounds lie a full step of 2 outside 0..4.
            Assert.Equal(new[] { 2.0, -2.0, 6.0 }, new[] { small.axisStepNormalized, small.axisMinNormalized, small.axisMaxNormalized });

            // Large: a raw step of 12 is truncated to a multiple of five resolutions, 10.
            var large = new NormalizeAxisValues(0, 120, 1, 10).CalculateNormals();
            // Here the bounds lie only 2 outside 0..120, not a full step of 10.
            Assert.Equal(new[] { 10.0, -2.0, 122.0 }, new[] { large.axisStepNormalized, large.axisMinNormalized, large.axisMaxNormalized });
        }

        [Fact]
        public void CalculateNormalsStepIsFiveResolutionsBelowResolutionOne()
        {
            // 0..7.3 at resolution 0.1 in 10 divisions: a raw step of 0.73 becomes 0.5, not 0.7.
            var normals = new NormalizeAxisValues(0, 7.3, 0.1, 10).CalculateNormals();
            // Compared to 9 decimal places, because 0.5 results from floating-point arithmetic.
            Assert.Equal(0.5, normals.axisStepNormalized, 9);
        }

        // ---- Series and SeriesInfo ----

        [Fact]
        public void SeriesKeepsNewestPointsAndAllTimeExtremes()
        {
            var series = new Series("s", Color.Red, 3);
            foreach (double y in new double[] { 4, -2, 7, 1, 5 }) series.Add(y);

            // Capacity 3 keeps only the newest three of five points, those at x 2, 3 and 4.
            Assert.Equal(new double[] { 2, 3, 4 }, series.Data.ConvertAll(p => p.x));
            Assert.Equal(new double[] { 7, 1, 5 }, series.Data.ConvertAll(p => p.y));
            // The extremes cover all points ever added, so -2, which has been dropped, is still
            // MinY.
            Assert.Equal(new double[] { 0, 4, -2, 7 }, new[] { series.MinX(), series.MaxX(), series.MinY(), series.MaxY() });
        }

        [Fact]
        public void CalculatedDisplayedRangeCoversTheDisplayedIndicesOnly()
        {
            var series = new Series("s", Color.Red, 100);
            series.Add(1, 5); series.Add(2, -3); series.Add(3, 8); series.Add(4, 0);

            series.DisplayedIndexMin = 1;
            series.DisplayedIndexMax = 2;
            XYPair[] range = series.CalculatedDisplayedRange();
            // Indices 1..2 hold (2, -3) and (3, 8); range[0] holds the minimum x and y, and
            // range[1] the maximum.
            Assert.Equal(new double[] { 2, -3, 3, 8 }, new[] { range[0].x, range[0].y, range[1].x, range[1].y });

            // An index past the data leaves the sentinels.
            series.DisplayedIndexMax = 4;
            range = series.CalculatedDisplayedRange();
            // Index 4 is past the last index, 3, so the minimum x keeps its double.MaxValue start.
            Assert.Equal(double.MaxValue, range[0].x);
        }

        [Fact]
        public void ClearDataEmptiesTheSeriesAndResetsTheExtremes()
        {
            var series = new Series("s", Color.Red, 100);
            series.Add(-5, -5); series.Add(50, 50);
            series.ClearData();
            Assert.Empty(series.Data);

            series.Add(7, 1);
            // After clearing, the extremes come only from the new point (7, 1), not from -5 or 50.
            Assert.Equal(new double[] { 7, 7, 1, 1 }, new[] { series.MinX(), series.MaxX(), series.MinY(), series.MaxY() });
        }

        [Fact]
        public void AutoAxisRoundsOutwardToAPowerOfTenStep()
        {
            var series = new Series("s", Color.Red, 100);
            series.Add(-3, 0);
            series.Add(257, 1);    // span 260: step 10^(2 - 1)

            Assert.Equal(10, series.AutoAxisXDelta(), 9);
            // -3 is rounded down to a multiple of the step of 10, giving -10, and 257 is rounded
            // up to 260.
            Assert.Equal(-10, series.AutoAxisXMin(), 9);
            Assert.Equal(260, series.AutoAxisXMax(), 9);
        }

        [Fact]
        public void SeriesInfoCombinesOneSeriesOrAList()
        {
            var a = new Series("a", Color.Red, 100);
            a.Add(0, -1); a.Add(5, 2);
            var b = new Series("b", Color.Blue, 100);
            b.Add(2, -3); b.Add(9, 1);

            var one = new SeriesInfo { Series = a, SeriesList = new List<Series> { a, b } };
            // With Series set, only series a is used: x spans 0..5 and y spans -1..2, a span of 3.
            Assert.Equal(new double[] { 0, 5, 5, 3 }, new[] { one.MinX(), one.MaxX(), one.XSpan, one.YSpan });

            var list = new SeriesInfo { SeriesList = new List<Series> { a, b } };
            // Without Series, the list is combined: x runs 0..9 and y runs -3..2.
            Assert.Equal(new double[] { 0, 9, -3, 2 }, new[] { list.MinX(), list.MaxX(), list.MinY(), list.MaxY() });
        }

        // ---- ColorString, TextLayoutHelper, PointDType ----

        [Fact]
        public void ColorStringParsesHexAndRejectsBadInput()
        {
            // Six hex digits give red, green and blue with alpha 255.
            Assert.Equal(Color.FromArgb(255, 0xA2, 0x30, 0x00).ToArgb(), ColorString.Parse("A23000").ToArgb());
            Exception e = Assert.Throws<Exception>(() => ColorString.Parse("A2G000"));
            // A non-hex digit throws a plain Exception carrying this message.
            Assert.Equal("Invalid hex input string!", e.Message);
        }

        [Fact]
        public void BuildTextRectanglePlacesTheTextAroundThePoint()
        {
            using (var bitmap = new Bitmap(10, 10))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                SizeF size = graphics.MeasureString("Label", font);
                var pt = new Point(100, 50);
                Func<TextLayoutHelper.eTextRectPosition, Rectangle> build =
                    position => TextLayoutHelper.BuildTextRectangle(graphics, font, "Label", pt, position);

                // eTopLeft places the rectangle at the point, with the measured width plus 10 and
                // the measured height truncated to integers.
                Assert.Equal(new Rectangle(100, 50, (int)size.Width + 10, (int)size.Height), build(TextLayoutHelper.eTextRectPosition.eTopLeft));
                Assert.Equal(new Point(100 - (int)(size.Width / 2), 50), build(TextLayoutHelper.eTextRectPosition.eTopCenter).Location);
                // eBottomCenter shifts left by half the width and up by the full height, so the
                // text sits above the point.
                Assert.Equal(new Point(100 - (int)(size.Width / 2), 50 - (int)size.Height), build(TextLayoutHelper.eTextRectPosition.eBottomCenter).Location);
                // The test expects eBottomRight to leave the location at the point itself.
                Assert.Equal(pt, build(TextLayoutHelper.eTextRectPosition.eBottomRight).Location);
            }
        }

        [Fact]
        public void ToPointFClampsToTheFloatRange()
        {
            var point = new PointDType(1e300, -1e300);
            PointF f = point.ToPointF();
            // 1e300 lies beyond the float range and clamps to float.MaxValue, while -1e300 clamps
            // to float.MinValue.
            Assert.Equal(new PointF(float.MaxValue, float.MinValue), f);
            // The test expects ToPointF to leave X holding the clamped value too.
            Assert.Equal(float.MaxValue, point.X);
        }
    }
}
