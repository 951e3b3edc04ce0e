/*
 * Drives the custom up-down, track bar, button, group box and scroll bar controls on a form that
 * is really shown. It feeds Win32-style messages into each control's WndProc, or calls its
 * protected handlers through reflection, then checks values, raised events and painted pixels.
 * Click and Press pump the message loop through FormHost afterwards so timers and repaints can
 * run; Send and Wheel do not. Render paints a control into a bitmap, and Dark and Face probe its
 * pixels. The closing tests call ValueClass and LineEditor directly, with no form.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using AlraVio.Common.Helpers;
using Xunit;

namespace AlraVio.Tests
{
    /// <summary>
    /// The up-down, track bar, button and group box on a shown form, driven through their own
    /// handlers, then the value and line-editor rules they rest on.
    /// </summary>
    public class ControlTests : IDisposable
    {
        /// <summary>
        /// Win32 message numbers that Send places in the Message it passes to WndProc.
        /// </summary>
        const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202, WM_MOUSEWHEEL = 0x20A;
        const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101;

        // The value formats and parsing follow the current culture.
        readonly CultureInfo culture = CultureInfo.CurrentCulture;
        /// <summary>
        /// xUnit creates a new instance for each test, so this constructor and Dispose bracket
        /// every test. The invariant culture fixes ',' as the group separator and '.' as the
        /// decimal point, so expectations such as "1,234,567" and "1.50" do not depend on the
        /// machine's locale.
        /// </summary>
        public ControlTests() { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
        /// <summary>
        /// Restores the culture captured when the instance was created, so later code sees the
        /// caller's setting again.
        /// </summary>
        public void Dispose() { CultureInfo.CurrentCulture = culture; }

        /// <summary>Hands a Win32-style message to the control's own WndProc.</summary>
        static void Send(Control c, int msg, int wParam, int x = 0, int y = 0)
        {
            // lParam packs y into the high 16 bits and x into the low 16, as mouse messages carry
            // them. For example, x = 74 and y = 4 give (4 << 16) | 74 = 262218. Masking x keeps a
            // negative x from spilling into the y half.
            Message m = Message.Create(c.Handle, msg, (IntPtr)wParam, (IntPtr)((y << 16) | (x & 0xFFFF)));
            // WndProc is protected, so it is found by reflection on Control. Invoking that
            // MethodInfo dispatches virtually, so the control's own override runs.
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
        }

        /// <summary>
        /// A press and release at one point, with wParam 1 for the held left button on the down
        /// message. The pump afterwards lets any timer or repaint the click started run before the
        /// test reads values.
        /// </summary>
        static void Click(Control c, int x, int y)
        {
            Send(c, WM_LBUTTONDOWN, 1, x, y);
            Send(c, WM_LBUTTONUP, 0, x, y);
            FormHost.Pump();
        }

        /// <summary>Key presses as the message loop pre-processes them (ProcessCmdKey).</summary>
        static void Press(Control c, params Keys[] keys)
        {
            foreach (Keys k in keys)
            {
                // The Keys value goes in wParam, as a key-down message carries its virtual key;
                // lParam is left zero.
                Message m = Message.Create(c.Handle, WM_KEYDOWN, (IntPtr)(int)k, IntPtr.Zero);
                // PreProcessMessage returns true only when the control consumes the key at this
                // stage. The assertion names the key that was not handled, so every key these
                // tests press must be taken there.
                Assert.True(c.PreProcessMessage(ref m), k + " not handled");
            }
            FormHost.Pump();
        }

        /// <summary>
        /// The wheel delta sits in the high word of wParam, and 120 is one notch. The point (20,
        /// 20) is inside the up-down's value area.
        /// </summary>
        static void Wheel(Control c, int delta) => Send(c, WM_MOUSEWHEEL, delta << 16, 20, 20);

        static void On(Control c, string handler, EventArgs e)
        {
            c.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>Paints the control through its own OnPaint into a bitmap.</summary>
        static Bitmap Render(Control c)
        {
            // The bitmap matches the control's size, and only what OnPaint draws lands on it.
            Bitmap bmp = new Bitmap(c.Width, c.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                On(c, "OnPaint", new PaintEventArgs(g, c.ClientRectangle));
            return bmp;
        }

        /// <summary>
        /// Scans the inclusive rectangle x0..x1, y0..y1, clipped to the bitmap, and returns at the
        /// first pixel whose HSL brightness scaled to 0..255 is below level. Level 100 is used to
        /// find text; level 240 also catches faint tick marks on white.
        /// </summary>
        static bool Dark(Bitmap b, int x0, int y0, int x1, int y1, int level)
        {
            for (int x = Math.Max(x0, 0); x <= Math.Min(x1, b.Width - 1); x++)
                for (int y = Math.Max(y0, 0); y <= Math.Min(y1, b.Height - 1); y++)
                    if (b.GetPixel(x, y).GetBrightness() * 255 < level) return true;
            return false;
        }

        // An 80 x 20 up-down: value area x 0..67, plus button top right, minus bottom right.
        static WelrevexNumericUpDown Nud() => new WelrevexNumericUpDown { Size = new Size(80, 20) };
        /// <summary>
        /// x = 74 lies right of the value area (0..67), in the button column. y = 4 falls in the
        /// upper half of the 20-pixel height and y = 15 in the lower half.
        /// </summary>
        const int ButtonX = 74, PlusY = 4, MinusY = 15;

        [Fact]
        public void NumericUpDown_PlusAndMinusStepByIncrementWithinLimits()
        {
            var n = Nud();
            n.Maximum = 3; n.Increment = 2;
            int changes = 0;
            n.ValueChanged += (s, e) => changes++;
            using (new FormHost(n))
            {
                // With Maximum 3 and Increment 2, the first plus goes 0 to 2 and the second stops
                // at 3 instead of 4.
                Click(n, ButtonX, PlusY); Assert.Equal(2, n.Value);
                Click(n, ButtonX, PlusY); Assert.Equal(3, n.Value);
                Click(n, ButtonX, MinusY); Assert.Equal(1, n.Value);
                // From 1, a minus step of 2 stops at 0. ValueChanged counts 4 because each of the
                // four clicks changed the value.
                Click(n, ButtonX, MinusY); Assert.Equal((0, 4), (n.Value, changes));
            }
        }

        /// <summary>Control.MouseButtons as Mono reports it, from XplatUIX11's mouse state.</summary>
        static void HoldLeftButton(bool held)
        {
            // Sets a private static field of Mono's X11 driver, so Control.MouseButtons reports
            // the left button as held for as long as the test needs.
            typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, held ? MouseButtons.Left : MouseButtons.None);
        }

        [Fact]
        public void NumericUpDown_HoldingPlusRepeatsUntilReleased()
        {
            var n = Nud();
            using (new FormHost(n))
            {
                HoldLeftButton(true);
                // The finally block clears the static field even if the send or pump throws, so a
                // failure cannot leave the button reported as held for other tests.
                try { Send(n, WM_LBUTTONDOWN, 1, ButtonX, PlusY); FormHost.Pump(900); }
                finally { HoldLeftButton(false); }
                Send(n, WM_LBUTTONUP, 0, ButtonX, PlusY);
                int released = n.Value;
                // About 900 ms of holding must have produced at least three steps from 0.
                Assert.True(released >= 3, "value after holding: " + released);
                // A further 400 ms with the button up must leave the value unchanged, which shows
                // the repetition stopped on release.
                FormHost.Pump(400);
                Assert.Equal(released, n.Value);
            }
        }

        [Fact]
        public void NumericUpDown_WheelStepsUpAndDown()
        {
            var n = Nud();
            using (new FormHost(n))
            {
                // Two notches up step 0 to 2 by the default increment, and one notch down returns
                // to 1.
                Wheel(n, 120); Wheel(n, 120); Assert.Equal(2, n.Value);
                Wheel(n, -120); Assert.Equal(1, n.Value);
            }
        }

        [Fact]
        public void NumericUpDown_ClickOnValueEditsAndEnterCommitsWithinLimits()
        {
            var n = Nud();
            n.Value = 5;
            int changes = 0;
            n.ValueChanged += (s, e) => changes++;
            using (new FormHost(n))
            {
                // "5" -> "54", cursor back one, Backspace removes the 5, then 1 goes in front: "14".
                Click(n, 20, 10);
                Press(n, Keys.D4, Keys.Left, Keys.Back, Keys.NumPad1);
                // Typing only changes the text; the value still reads 5 until Return commits it.
                Assert.Equal(5, n.Value);
                Press(n, Keys.Return);
                // The commit from 5 to 14 raises ValueChanged exactly once.
                Assert.Equal((14, 1), (n.Value, changes));

                // A wheel step while editing replaces the text ("14" -> "9"), typing carries on at
                // its end, and a value past Maximum is clamped.
                n.Increment = 5; n.Maximum = 50;
                Click(n, 20, 10);
                // With Increment 5, the wheel step takes the edited 14 down to 9. Typing 9 then
                // gives "99", and Return clamps that to Maximum 50.
                Wheel(n, -120);
                Press(n, Keys.D9, Keys.Return);
                Assert.Equal(50, n.Value);
            }
        }

        /// <summary>
        /// Repaints and pumps so the control refreshes its editor, then reads the text held by the
        /// private lineEditor field, which is what the value area displays.
        /// </summary>
        static string Shown(WelrevexNumericUpDown n)
        {
            n.Refresh();
            FormHost.Pump();
            object editor = typeof(WelrevexNumericUpDown).GetField("lineEditor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(n);
            return ((LineEditor)editor).stringValue;
        }

        [Fact]
        public void NumericUpDown_ShowsTheValueTypeFormatsCentredInTheValueArea()
        {
            var n = Nud();
            using (new FormHost(n))
            {
                // Under the invariant culture, Thousands groups the digits with commas.
                n.Value = 1234567; n.Thousands = true; Assert.Equal("1,234,567", Shown(n));
                n.Thousands = false; n.ValueType = eValueType.Hex; n.Value = 255; Assert.Equal("FF", Shown(n));
                // Binary shows eight digits, so 5 is left-padded to "00000101".
                n.ValueType = eValueType.Binary; n.Value = 5; Assert.Equal("00000101", Shown(n));
                n.ValueType = eValueType.Float; n.DecimalPlaces = 2; n.ValueFloat = 1.5; Assert.Equal("1.50", Shown(n));

                // The text is centred on the value area, left of the buttons.
                n.ValueType = eValueType.Integer; n.Value = 8;
                // The value 8 is drawn and then probed in rows 4..15 of the value area.
                Bitmap b = Render(n);
                // The two scans close in from each side of columns 0..67 until each reaches a
                // column with a dark pixel, which gives the text's extent.
                int left = 0, right = 67;
                while (left < right && !Dark(b, left, 4, left, 15, 100)) left++;
                while (right > left && !Dark(b, right, 4, right, 15, 100)) right--;
                // The centre of 0..67 is 33.5; the midpoint of the text must fall within 30..39.
                Assert.InRange((left + right) / 2, 30, 39);
            }
        }

        // A 300 x 30 track bar 0..10: snap points and ticks at x = 9 + 28 * value, the knob in rows 3..23.
        static WelrevexHTrackBar Track() => new WelrevexHTrackBar { Size = new Size(300, 30), LargeChange = 3 };
        /// <summary>
        /// Maps a value to its x position: value 0 is at 9, value 10 at 289, and At(5) = 149.
        /// </summary>
        static int At(int value) => 9 + 28 * value;

        [Fact]
        public void TrackBar_KeysStepByChangesAndJumpToEnds()
        {
            var t = Track();
            int changes = 0;
            t.ValueChanged += (s, e) => changes++;
            using (new FormHost(t))
            {
                // Right and Down each step +1, while Up and Left each step -1.
                Press(t, Keys.Right); Assert.Equal(1, t.Value);
                Press(t, Keys.Down); Assert.Equal(2, t.Value);
                Press(t, Keys.Up, Keys.Left); Assert.Equal(0, t.Value);
                // Left at 0 stays at 0, and PageDown and PageUp move by LargeChange 3.
                Press(t, Keys.Left); Assert.Equal(0, t.Value);
                Press(t, Keys.PageDown); Assert.Equal(3, t.Value);
                Press(t, Keys.PageUp); Assert.Equal(0, t.Value);
                Press(t, Keys.End); Assert.Equal(10, t.Value);
                // PageDown at 10 stays at the maximum.
                Press(t, Keys.PageDown); Assert.Equal(10, t.Value);
                Press(t, Keys.Home); Assert.Equal(0, t.Value);
                // Counting the presses that really moved the value gives 8. The Left at 0 and the
                // PageDown at 10 changed nothing, so they raised no event.
                Assert.Equal(8, changes);
            }
        }

        [Fact]
        public void TrackBar_ClickBesideTheKnobPagesTowardTheClick()
        {
            var t = Track();
            using (new FormHost(t))
            {
                // The knob starts at x = 9, so a click at 280 lies to its right and pages up by 3,
                // and a second click reaches 6.
                Click(t, 280, 10); Assert.Equal(3, t.Value);
                Click(t, 280, 10); Assert.Equal(6, t.Value);
                // The knob is now at At(6) = 177, so a click at 20 lies to its left and pages back
                // down to 3.
                Click(t, 20, 10); Assert.Equal(3, t.Value);
            }
        }

        [Fact]
        public void TrackBar_DraggingSnapsToIntervalPointsAndRaisesScrollAndValueChanged()
        {
            var t = Track();
            // Interval 2 restricts the snap points to even values.
            t.Interval = 2;
            int scrolls = 0, changes = 0;
            t.TrackBarScroll += (s, e) => scrolls++;
            t.ValueChanged += (s, e) => changes++;
            using (new FormHost(t))
            {
                Send(t, WM_LBUTTONDOWN, 1, At(0), 10);
                // The drag moves to 143 and then 145. Both are nearer At(4) = 121 than At(6) =
                // 177, so each move snaps to 4.
                Send(t, WM_MOUSEMOVE, 1, At(5) - 6, 10);
                Send(t, WM_MOUSEMOVE, 1, At(5) - 4, 10);
                Send(t, WM_LBUTTONUP, 0, At(5) - 4, 10);
                // Two moves snapping to the same point report only once, giving one Scroll event
                // and one ValueChanged.
                Assert.Equal((4, 1, 1), (t.Value, scrolls, changes));

                // After a key moves it away, dragging the knob back to the same point reports again.
                Press(t, Keys.End);
                Send(t, WM_LBUTTONDOWN, 1, At(10), 10);
                Send(t, WM_MOUSEMOVE, 1, At(4), 10);
                Send(t, WM_LBUTTONUP, 0, At(4), 10);
                // The drag from 10 back to 4 adds one Scroll event and one ValueChanged.
                Assert.Equal((4, 2, 3), (t.Value, scrolls, changes));
            }
        }

        [Fact]
        public void TrackBar_TickStylesDrawTicksOnTheirSides()
        {
            var t = Track();
            using (var host = new FormHost(t))
            {
                // The tick at value 5, away from the knob: above the track in rows 0..3, below it in
                // rows 17..28 ("AB" = both), on a white parent.
                host.Form.BackColor = Color.White;
                Func<string> ticks = () =>
                {
                    Bitmap b = Render(t);
                    // Probes a three-pixel-wide column around At(5) = 149 above the track and
                    // below it. The result is "A" for above and "B" for below.
                    return (Dark(b, At(5) - 1, 0, At(5) + 1, 3, 240) ? "A" : "") + (Dark(b, At(5) - 1, 17, At(5) + 1, 28, 240) ? "B" : "");
                };
                t.TickStyle = TickStyle.None; Assert.Equal("", ticks());
                t.TickStyle = TickStyle.TopLeft; Assert.Equal("A", ticks());
                t.TickStyle = TickStyle.BottomRight; Assert.Equal("B", ticks());
                t.TickStyle = TickStyle.Both; Assert.Equal("AB", ticks());
                // Hiding the ticks overrides TickStyle, which is still Both at this point.
                t.TicksVisible = false; Assert.Equal("", ticks());
            }
        }

        /// <summary>
        /// The 100 x 30 size puts Face's probe rows 2 and 27 inside the face, and column 30 left of
        /// centre.
        /// </summary>
        static WelrevexButton NewButton(string text) => new WelrevexButton { Size = new Size(100, 30), Text = text };

        [Fact]
        public void Button_MouseClickAndSpacePressEachRaiseClickOnce()
        {
            var b = NewButton("Go");
            int clicks = 0, downs = 0, ups = 0;
            b.Click += (s, e) => clicks++;
            b.KeyDown += (s, e) => downs++;
            b.KeyUp += (s, e) => ups++;
            using (new FormHost(b))
            {
                // A mouse click alone raises Click once.
                Click(b, 50, 15);
                Assert.Equal(1, clicks);
                Send(b, WM_KEYDOWN, (int)Keys.Space);
                Send(b, WM_KEYUP, (int)Keys.Space);
                // Space going down and up through WndProc raises one more Click, and KeyDown and
                // KeyUp fire once each.
                Assert.Equal((2, 1, 1), (clicks, downs, ups));
            }
        }

        /// <summary>The face is a top-to-bottom gradient: rows 2 and 27 show about its two colours.</summary>
        static void Face(Control b, int top, int bottom)
        {
            Bitmap bmp = Render(b);
            // Shifts 0, 8 and 16 select the blue, green and red bytes of ToArgb, leaving alpha
            // unchecked. Each byte must lie within 12 of the expected one; for example, 0xED = 237
            // allows 225..249.
            for (int shift = 0; shift < 24; shift += 8)
            {
                Assert.InRange((bmp.GetPixel(30, 2).ToArgb() >> shift) & 0xFF, ((top >> shift) & 0xFF) - 12, ((top >> shift) & 0xFF) + 12);
                Assert.InRange((bmp.GetPixel(30, 27).ToArgb() >> shift) & 0xFF, ((bottom >> shift) & 0xFF) - 12, ((bottom >> shift) & 0xFF) + 12);
            }
        }

        [Fact]
        public void Button_HoverPressedDisabledAndMainFeatureLooks()
        {
            var b = NewButton("Go");
            using (new FormHost(b))
            {
                Face(b, 0xEDEDED, 0xCACACA);
                // The handlers are called directly, so hover and press states change without a
                // real pointer over the form.
                On(b, "OnMouseEnter", EventArgs.Empty);
                Face(b, 0xD8F3F1, 0xA0E0DC);
                On(b, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 30, 15, 0));
                Face(b, 0x98F3EC, 0x1DD3D2);
                On(b, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 30, 15, 0));
                // Releasing and leaving first means the MainFeature look is checked from the
                // normal state, not the hover or pressed state.
                On(b, "OnMouseLeave", EventArgs.Empty);
                b.MainFeature = true;
                Face(b, 0xD8F3F1, 0x9FE0DC);
                b.MainFeature = false;
                // MainFeature is switched off first, so the disabled look is checked on its own.
                b.Enabled = false;
                Face(b, 0xF0F0F0, 0xF6F6F6);
            }
        }

        [Theory]
        [InlineData("Save", "&Save")]
        [InlineData("A", "&A")]
        public void Button_AmpersandCaptionIsDrawnWithoutTheAmpersand(string text, string withAmpersand)
        {
            var b = NewButton(text);
            using (new FormHost(b))
            {
                // The same button is rendered without and then with the ampersand, at the same
                // size and position, so any pixel difference comes from the ampersand.
                Bitmap plain = Render(b);
                b.Text = withAmpersand;
                Bitmap marked = Render(b);
                // The same text in the same place; only the underline differs, in one or two rows.
                int top = int.MaxValue, bottom = -1;
                for (int x = 0; x < plain.Width; x++)
                    for (int y = 0; y < plain.Height; y++)
                        if (plain.GetPixel(x, y) != marked.GetPixel(x, y)) { top = Math.Min(top, y); bottom = Math.Max(bottom, y); }
                // If no pixel differed, top stays int.MaxValue and bottom stays -1, so the
                // difference is negative and fails the range. The test therefore also requires a
                // visible underline.
                Assert.InRange(bottom - top, 0, 1);
            }
        }

        [Fact]
        public void TrackBar_NarrowingTheRangeCarriesTheValueAlongAndStillPaints()
        {
            var t = Track();
            using (new FormHost(t))
            {
                t.Value = 8;
                // Lowering Maximum to 5 pulls the value of 8 down to it. Rendering after each
                // change checks that painting still succeeds.
                t.Maximum = 5; Render(t); Assert.Equal(5, t.Value);
                // Minimum equal to Maximum leaves a one-value range, which must still hold 5 and
                // still paint.
                t.Minimum = 5; Render(t); Assert.Equal(5, t.Value);
                t.Minimum = 0; t.Maximum = 10; t.Value = 2;
                // Raising Minimum above the value 2 pushes the value up to 4.
                t.Minimum = 4; Render(t); Assert.Equal(4, t.Value);
            }
        }

        [Fact]
        public void ControlsClearToTheirParentsColour()
        {
            // Five controls of different kinds, each sized so that its top-right pixel is inside
            // its own bounds.
            Control[] controls = { new WelrevexGroupBox { Size = new Size(200, 120) }, Track(), new WelrevexVScrollBar { Size = new Size(20, 200) },
                new WelrevexButton { Size = new Size(100, 30) }, new WelrevexHScrollBar { Size = new Size(200, 20) } };
            using (var host = new FormHost(controls))
            {
                host.Form.BackColor = Color.FromArgb(200, 100, 50);
                // The top-right pixel of each render must exactly equal the parent form's colour,
                // alpha included.
                foreach (Control c in controls)
                    Assert.Equal(host.Form.BackColor.ToArgb(), Render(c).GetPixel(c.Width - 1, 0).ToArgb());
            }
        }

        [Fact]
        public void GroupBox_TitleShowsWhenEnabledAndBackgroundColorFillsThePanel()
        {
            var g = new WelrevexGroupBox { Size = new Size(200, 120), Text = "Title", BackgroundColor = Color.Red };
            using (new FormHost(g))
            {
                Bitmap b = Render(g);
                // A dark pixel in the top-left 60 x 12 area shows that the title text is drawn.
                Assert.True(Dark(b, 0, 0, 60, 12, 100));
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(100, 70).ToArgb());
                // Row 8 lies in the title band, which is not filled red while the title is shown.
                Assert.NotEqual(Color.Red.ToArgb(), b.GetPixel(100, 8).ToArgb());

                g.TitleEnable = false;
                b = Render(g);
                Assert.False(Dark(b, 0, 0, 60, 12, 100));
                // With the title off, the red fill reaches row 8 and no dark text remains.
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(100, 8).ToArgb());
            }
        }

        [Fact]
        public void ValueClass_BadTextAndFloatStepsStayWithinBounds()
        {
            // Text that does not parse gives 0, then the bounds apply.
            var v = new ValueClass { intMinimum = -2, intMaximum = 3 };
            // "x" parses to 0, which already lies within -2..3.
            v.ToValue("x"); Assert.Equal(0, v.ToValueInt());
            // With Minimum raised to 1, the unparsed 0 is clamped up to 1.
            v.intMinimum = 1; v.ToValue("x"); Assert.Equal(1, v.ToValueInt());

            var f = new ValueClass { ValueType = eValueType.Float, floatMinimum = -1, floatMaximum = 1, floatInc = 0.75 };
            // The float steps go 0 to 0.75, then to 1.5, which is clamped to Maximum 1.
            f.IncValue(); f.IncValue(); Assert.Equal(1.0, f.ToValueFloat());
            // Parsed text is clamped as well, so -7.5 becomes Minimum -1.
            f.ToValue("-7.5"); Assert.Equal(-1.0, f.ToValueFloat());
            // A pending text is parsed before the next step.
            f.ValueAsString = "0.25"; f.IncValue(); Assert.Equal(1.0, f.ToValueFloat());
        }

        [Fact]
        public void ValueClass_FormatsAndParsesEachType()
        {
            // The ±5,000,000 bounds leave room for the values parsed below.
            var v = new ValueClass { intMinimum = -5000000, intMaximum = 5000000 };
            v.SetValue(-1234); Assert.Equal("-1234", v.ToString());
            v.Thousands = true; Assert.Equal("-1,234", v.ToString());
            // The test expects both ',' and '.' to be dropped from integer text, giving 1234567
            // rather than 1234.
            v.ToValue("1,234.567"); Assert.Equal(1234567, v.ToValueInt());

            v.ValueType = eValueType.Hex;
            // Lower-case hex digits parse, and output is upper case.
            v.ToValue("1f"); Assert.Equal(31, v.ToValueInt());
            Assert.Equal("1F", v.ToString());

            // Binary shows the low byte; parsing reads from the right and stops at a bad digit.
            v.ValueType = eValueType.Binary;
            v.ToValue("101"); Assert.Equal(5, v.ToValueInt());
            // 0x1A5 is 421; its low byte 0xA5 is shown as 10100101.
            v.SetValue(0x1A5); Assert.Equal("10100101", v.ToString());
            // Reading from the right, the last '1' counts, and 'x' stops the parse, leaving 1.
            v.ToValue("1x1"); Assert.Equal(1, v.ToValueInt());

            // Float Maximum is set to 10, which 2.25 lies within.
            v.ValueType = eValueType.Float; v.floatMaximum = 10;
            v.ToValue("2.25"); Assert.Equal(2.25, v.ToValueFloat());
            // The test expects three decimal places here, because floatDecimalPlaces has not been
            // set yet.
            Assert.Equal("2.250", v.ToString());
            // Zero decimal places show 2.25 as "2".
            v.floatDecimalPlaces = 0; Assert.Equal("2", v.ToString());
        }

        static LineEditor Editor(string text, eValueType type)
        {
            // The rectangle and timer are placeholders, and the throwaway up-down acts as the
            // owner. Only the key handling and the text are exercised.
            var e = new LineEditor(Rectangle.Empty, new Timer(), text, Nud());
            // The editor's value class is replaced so each test chooses the value type, with
            // maxima of 1000.
            e.valueClass = new ValueClass { ValueType = type, intMaximum = 1000, floatMaximum = 1000 };
            // StartEditing must run before keys are sent.
            e.StartEditing();
            return e;
        }

        [Fact]
        public void LineEditor_CursorStopsAtBothEndsAndBackspaceAtTheStartDoesNothing()
        {
            var e = Editor("12", eValueType.Integer);
            e.ExtendedKeyPressed(eExtendedKey.eKey_Right);
            // Right stops at the end, so Backspace removes the trailing '2'.
            e.ExtendedKeyPressed(eExtendedKey.eKey_BackSpace); Assert.Equal("1", e.stringValue);
            e.ExtendedKeyPressed(eExtendedKey.eKey_Left); e.ExtendedKeyPressed(eExtendedKey.eKey_Left);
            // The second Left stops at the start, and Backspace there leaves "1" untouched.
            e.ExtendedKeyPressed(eExtendedKey.eKey_BackSpace); Assert.Equal("1", e.stringValue);
            // A character typed at the start goes in front, giving "31".
            e.ExtendedKeyPressed(eExtendedKey.eKey_Character, '3'); Assert.Equal("31", e.stringValue);
        }

        [Fact]
        public void LineEditor_AcceptsOnlyTheValueTypesCharacters()
        {
            // Each case lists the accepted keys first; 188, 190 and 110 are the comma, period and
            // decimal key codes.
            foreach (var c in new[] {
                Tuple.Create(eValueType.Integer, new[] { '-', '7', (char)188, (char)190, 'A' }, "-7,."),
                Tuple.Create(eValueType.Hex, new[] { 'a', 'F', '9', 'G', '-' }, "AF9"),
                Tuple.Create(eValueType.Binary, new[] { '1', '0', '2' }, "10"),
                Tuple.Create(eValueType.Float, new[] { '-', '1', (char)190, '5', (char)110, (char)188 }, "-1.5.") })
            {
                // Each case starts from an empty editor.
                var e = Editor("", c.Item1);
                for (int i = 0; i < c.Item2.Length; i++)
                    Assert.Equal(i < c.Item3.Length, e.ExtendedKeyPressed(eExtendedKey.eKey_Character, c.Item2[i]));
                Assert.Equal(c.Item3, e.stringValue);
            }
        }
    }
}
