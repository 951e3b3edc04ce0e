/*
 * Exercises the vertical and horizontal Welrevex scroll bars by calling their protected mouse
 * handlers through reflection and reading their private layout fields: the end-button and knob
 * rectangles and the knob's offset and its limits. Each theory runs once per orientation on a bar
 * 200 pixels long and 20 across, placed at (10, 10) and hosted in a FormHost. The tests check that
 * end buttons step Value by SmallChange and raise ValueChanged, that dragging the knob maps pixels
 * to values and stops at both ends, and that Value set in code is clamped and places the knob.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AlraVio.Tests
{
    /// <summary>
    /// The horizontal and vertical Welrevex scroll bars, driven through their own mouse handlers.
    /// </summary>
    public class ScrollBarTests
    {
        /// <summary>Either bar, with its mouse handlers and laid-out parts reached by reflection.</summary>
        sealed class TestedBar
        {
            public readonly WelrevexScrollBar Bar;
            public TestedBar(WelrevexScrollBar bar) { Bar = bar; }

            /// <summary>
            /// Looks the field up on the WelrevexScrollBar base type, so the same names serve both
            /// subclasses. A misspelt name makes GetField return null and the call throw; a wrong T
            /// fails the unboxing cast.
            /// </summary>
            T Field<T>(string name)
            {
                return (T)typeof(WelrevexScrollBar).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Bar);
            }

            /// <summary>
            /// Any kind other than Down or Move is sent as a mouse-up. Coordinates are truncated to
            /// int, and every event is a single left-button click with no wheel delta.
            /// </summary>
            public void Mouse(int kind, PointF p)
            {
                string handler = kind == Down ? "OnMouseDown" : kind == Move ? "OnMouseMove" : "OnMouseUp";
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0);
                // GetMethod on the runtime type also finds protected handlers declared on base
                // classes.
                Bar.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Bar, new object[] { e });
            }
            public RectangleF Dec => Field<RectangleF>("decButtonRect");
            public RectangleF Inc => Field<RectangleF>("incButtonRect");
            public RectangleF Knob => Field<RectangleF>("knobRect");
            public int Offset => Field<int>("knobOffset");
            public int OffsetMin => Field<int>("knobOffsetMin");
            public int OffsetMax => Field<int>("knobOffsetMax");
        }

        /// <summary>
        /// Event codes passed to TestedBar.Mouse.
        /// </summary>
        const int Down = 0, Move = 1, Up = 2;

        static TestedBar Make(bool vertical)
        {
            // The cast gives both branches of the conditional a common type.
            TestedBar bar = new TestedBar(vertical ? (WelrevexScrollBar)new WelrevexVScrollBar() : new WelrevexHScrollBar());
            bar.Bar.Location = new Point(10, 10);
            bar.Bar.Size = vertical ? new Size(20, 200) : new Size(200, 20);
            return bar;
        }

        static PointF Middle(RectangleF r)
        {
            return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>The knob's leading edge as painted, along the bar's axis.</summary>
        static float KnobStart(TestedBar bar, bool vertical)
        {
            return vertical ? bar.Knob.Y : bar.Knob.X;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EndButtonsStepValueBySmallChangeAndRaiseValueChanged(bool vertical)
        {
            TestedBar bar = Make(vertical);
            bar.Bar.Value = 50;
            bar.Bar.SmallChange = 5;
            int changes = 0;
            bar.Bar.ValueChanged += (s, e) => changes++;
            using (new FormHost(bar.Bar))
            {
                // The increment button is pressed and released once, so 50 becomes 55 with exactly
                // one ValueChanged.
                bar.Mouse(Down, Middle(bar.Inc));
                bar.Mouse(Up, Middle(bar.Inc));
                Assert.Equal(55, bar.Bar.Value);
                Assert.Equal(1, changes);

                // Two decrement presses take 55 to 50 and then 45, adding two events for a total
                // of 3.
                bar.Mouse(Down, Middle(bar.Dec));
                bar.Mouse(Up, Middle(bar.Dec));
                bar.Mouse(Down, Middle(bar.Dec));
                bar.Mouse(Up, Middle(bar.Dec));
                Assert.Equal(45, bar.Bar.Value);
                Assert.Equal(3, changes);

                // At a limit a press leaves Value where it is and raises nothing.
                bar.Bar.Value = 0;
                // The counter is reset after the assignment, so an event raised by setting Value
                // in code is not counted.
                changes = 0;
                bar.Mouse(Down, Middle(bar.Dec));
                bar.Mouse(Up, Middle(bar.Dec));
                Assert.Equal(0, bar.Bar.Value);
                Assert.Equal(0, changes);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DraggingTheKnobSetsValueInProportionAndTheFarEndGivesMaximum(bool vertical)
        {
            TestedBar bar = Make(vertical);
            using (new FormHost(bar.Bar))
            {
                PointF grip = Middle(bar.Knob);
                // Travel is the knob's range of motion in pixels, from OffsetMin to OffsetMax.
                int travel = bar.OffsetMax - bar.OffsetMin;
                bar.Mouse(Down, grip);
                // Half the travel along the axis gives half the range; across the axis moves nothing.
                PointF half = vertical ? new PointF(grip.X + 3, grip.Y + travel / 2f) : new PointF(grip.X + travel / 2f, grip.Y + 3);
                bar.Mouse(Move, half);
                // The 49 to 51 window allows for rounding when pixels are turned into a value.
                Assert.InRange(bar.Bar.Value, 49, 51);

                // Past the end the knob stops at its travel's end.
                PointF beyond = vertical ? new PointF(grip.X, grip.Y + 1000) : new PointF(grip.X + 1000, grip.Y);
                bar.Mouse(Move, beyond);
                // Releasing ends the drag, which the move after release relies on.
                bar.Mouse(Up, beyond);
                Assert.Equal(bar.Bar.Maximum, bar.Bar.Value);
                Assert.Equal(bar.OffsetMax, bar.Offset);

                // A move after release drags nothing.
                bar.Mouse(Move, grip);
                Assert.Equal(bar.Bar.Maximum, bar.Bar.Value);

                // Messages are pumped before the knob rectangle is read again, so the press lands
                // on the knob where it now sits at the far end.
                FormHost.Pump();
                PointF back = Middle(bar.Knob);
                bar.Mouse(Down, back);
                bar.Mouse(Move, vertical ? new PointF(back.X, back.Y - 1000) : new PointF(back.X - 1000, back.Y));
                Assert.Equal(bar.Bar.Minimum, bar.Bar.Value);
                Assert.Equal(bar.OffsetMin, bar.Offset);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ValueSetByCodeIsKeptInRangeAndPlacesTheKnob(bool vertical)
        {
            TestedBar bar = Make(vertical);
            bar.Bar.Minimum = 10;
            bar.Bar.Maximum = 30;
            // 500 is above Maximum and is clamped to 30.
            bar.Bar.Value = 500;
            Assert.Equal(30, bar.Bar.Value);
            using (new FormHost(bar.Bar))
            {
                // Set before the first paint, the knob is painted at the far end.
                Assert.Equal(bar.OffsetMax, KnobStart(bar, vertical));
                // The knob clears the end button there.
                Assert.True((vertical ? bar.Knob.Bottom : bar.Knob.Right) <= (vertical ? bar.Inc.Top : bar.Inc.Left));

                bar.Bar.Value = -500;
                Assert.Equal(10, bar.Bar.Value);
                FormHost.Pump();
                Assert.Equal(bar.OffsetMin, KnobStart(bar, vertical));

                bar.Bar.Value = 20;
                FormHost.Pump();
                // Value 20 lies halfway through 10 to 30, so the knob should start midway between
                // OffsetMin and OffsetMax, within one pixel.
                Assert.InRange(KnobStart(bar, vertical), (bar.OffsetMin + bar.OffsetMax) / 2f - 1, (bar.OffsetMin + bar.OffsetMax) / 2f + 1);

                // Widening the range moves the knob to the value's new place; narrowing it pulls
                // Value in.
                bar.Bar.Maximum = 50;
                FormHost.Pump();
                // With a range of 10 to 50, Value 20 sits at (20 - 10) / (50 - 10), a quarter of
                // the travel.
                Assert.InRange(KnobStart(bar, vertical), bar.OffsetMin + (bar.OffsetMax - bar.OffsetMin) / 4f - 1, bar.OffsetMin + (bar.OffsetMax - bar.OffsetMin) / 4f + 1);
                // The new Maximum of 15 is below Value 20, so Value is pulled down to 15 and the
                // knob returns to OffsetMax.
                bar.Bar.Maximum = 15;
                Assert.Equal(15, bar.Bar.Value);
                FormHost.Pump();
                Assert.Equal(bar.OffsetMax, KnobStart(bar, vertical));
            }
        }
    }
}
