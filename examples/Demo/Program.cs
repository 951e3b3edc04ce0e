using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AlraVio.Demo
{
    /// <summary>
    /// Hosts the library's controls the way a caller does: the splash panel first, then one tab
    /// per part.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread; clipboard and
        /// drag-and-drop depend on it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The splash runs its own message loop and returns only when its form has closed, so
            // the main form opens after it.
            ShowSplash();
            Application.Run(new MainForm());
        }

        static void ShowSplash()
        {
            var splash = new RalbeRix { ApplicationName = "AlraVio Demo", VersionString = "Version 1.0", SybeDexCopyrightString = "Controls: AlraVio", DismissTime = 3 };
            // The borderless form's client area is set to the panel's size, so the splash fills it
            // exactly with no frame.
            var form = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, ClientSize = splash.Size, Text = "Splash" };
            form.Controls.Add(splash);
            var timer = new Timer();
            // The handler stops the timer before closing the form, so a later tick cannot close
            // the form a second time.
            splash.ConfigureTimer(timer, (s, e) => { timer.Stop(); form.Close(); });
            Application.Run(form);
            // The timer is disposed only after the splash loop has returned, when no tick can
            // still arrive.
            timer.Dispose();
        }
    }

    class MainForm : Form
    {
        // The register bank the viewer's callbacks read and write, keyed by register index.
        readonly Dictionary<int, uint> bank = new Dictionary<int, uint>();

        public MainForm()
        {
            Text = "AlraVio Demo";
            ClientSize = new Size(1000, 640);
            StartPosition = FormStartPosition.Manual;
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(RegistersPage());
            tabs.TabPages.Add(GaugePage());
            tabs.TabPages.Add(ControlsPage());
            tabs.TabPages.Add(GraphPage());
            Controls.Add(tabs);
        }

        TabPage RegistersPage()
        {
            var viewer = new DalvaTix { Dock = DockStyle.Fill };
            // An index that has never been written reads as 0 instead of throwing.
            viewer.ReadRegisterCallback = index => bank.TryGetValue(index, out uint value) ? value : 0;
            // A lambda with a ref parameter needs explicit parameter types.
            viewer.WriteRegisterCallback = (int index, ref uint data) => bank[index] = data;
            viewer.SendAllRegistersCallback = registers =>
            {
                // The indexer overwrites existing entries, so a later register with the same
                // converted index wins.
                foreach (Register register in registers) bank[ConvertRegIndex.Convert(register.RegIndex)] = register.GetValue();
            };
            // Loaded once the form is laid out: Mono does not move a hidden anchored button (Write
            // Register hides for a read-only register) when its parent is resized.
            Load += (s, e) => viewer.LoadDescriptionData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Registers.xml"));
            var page = new TabPage("Registers");
            page.Controls.Add(viewer);
            return page;
        }

        TabPage GaugePage()
        {
            var gauge = new BelleRia { Location = new Point(20, 20), Size = new Size(400, 200), Minimum = 0, Maximum = 100, Value = 0 };
            // Ten slots are defined: 0..5 blend green to yellow, 6..9 blend orange to red.
            gauge.DefineColorSlots(10);
            gauge.GetColorSlots.Interpolate(0, 5, Color.LimeGreen, Color.Yellow);
            gauge.GetColorSlots.Interpolate(6, 9, Color.Orange, Color.Red);
            // Initialize takes the owning form, and the gauge's animation thread stops when that
            // form closes.
            gauge.Initialize(this);
            var track = new WelrevexHTrackBar { Location = new Point(20, 240), Width = 400, Minimum = 0, Maximum = 100, Value = 0, SmallChange = 1, LargeChange = 10 };
            var label = new Label { Location = new Point(440, 245), AutoSize = true, Text = "Value: 0" };
            // The gauge and the track bar share the range 0..100, so the gauge never has to clamp
            // a value from the bar.
            track.ValueChanged += (s, e) => { gauge.Value = track.Value; label.Text = "Value: " + track.Value; };
            var page = new TabPage("Gauge");
            page.Controls.AddRange(new Control[] { gauge, track, label });
            return page;
        }

        TabPage ControlsPage()
        {
            var page = new TabPage("Controls");
            var upDown = new WelrevexNumericUpDown { Location = new Point(20, 20), Size = new Size(140, 26), Minimum = 0, Maximum = 1000 };
            Watch(page, upDown, 180, 24, () => upDown.Value, h => upDown.ValueChanged += h);
            var hBar = new WelrevexHScrollBar { Location = new Point(20, 70), Size = new Size(260, 20), Minimum = 0, Maximum = 100, SmallChange = 5 };
            Watch(page, hBar, 300, 72, () => hBar.Value, h => hBar.ValueChanged += h);
            var vBar = new WelrevexVScrollBar { Location = new Point(20, 110), Size = new Size(20, 200), Minimum = 0, Maximum = 100, SmallChange = 5 };
            Watch(page, vBar, 50, 200, () => vBar.Value, h => vBar.ValueChanged += h);

            var group = new WelrevexGroupBox { Location = new Point(420, 20), Size = new Size(300, 140), Text = "Actions", TitleEnable = true, BackColor = Color.White };
            // The transparent background lets the group box's white show through behind the label.
            var clicks = new Label { Location = new Point(20, 100), AutoSize = true, Text = "No click yet", BackColor = Color.Transparent };
            // The ampersand marks the mnemonic letter. MainFeature draws the face in the hover
            // colours even when the mouse is elsewhere.
            var start = new WelrevexButton { Location = new Point(20, 40), Size = new Size(110, 34), Text = "&Start", MainFeature = true };
            var stop = new WelrevexButton { Location = new Point(150, 40), Size = new Size(110, 34), Text = "Sto&p" };
            start.Click += (s, e) => clicks.Text = "Start clicked";
            stop.Click += (s, e) => clicks.Text = "Stop clicked";
            group.Controls.AddRange(new Control[] { start, stop, clicks });
            page.Controls.Add(group);
            return page;
        }

        // Adds the control with a label beside it that shows its Value as it changes.
        static void Watch(TabPage page, Control control, int labelX, int labelY, Func<int> value, Action<EventHandler> subscribe)
        {
            var label = new Label { Location = new Point(labelX, labelY), AutoSize = true, Text = "Value: " + value() };
            // The label calls the delegate on every change, so it always shows the current value
            // rather than a copy taken at setup.
            subscribe((s, e) => label.Text = "Value: " + value());
            page.Controls.AddRange(new Control[] { control, label });
        }

        TabPage GraphPage()
        {
            var graph = new WelrevexGraph { Location = new Point(10, 10), Size = new Size(760, 420) };
            var axis = new AlraVio.Support.AxisInfo
            {
                AxisXMin = 0, AxisXMax = 100, Title = "Sine wave", XAxis_Label = "Sample", YAxis_Label = "Amplitude",
                DisplayLimitXMin = 0, DisplayLimitXMax = 400, DisplayLimitYMin = -2, DisplayLimitYMax = 2,
                DrawAxisXTicks = true, DrawAxisYTicks = true, MinorTickLength = 4, MajorTickLength = 8,
                GridXMajor = 10, GridXMinor = 2, GridYMajor = 0.5, GridYMinor = 0.1
            };
            axis.axisY[0] = new AlraVio.Support.AxisY { AxisYMin = -1.5, AxisYMax = 1.5 };
            // The capacity of 400 matches the number of samples added, so none of the oldest
            // points are dropped.
            var series = new AlraVio.Support.Series("sine", Color.SteelBlue, 400);
            // sin(i / 15) has a period of 2π·15 ≈ 94 samples, so the 400 samples show about 4.2
            // cycles.
            for (int i = 0; i < 400; i++) series.Add(i, Math.Sin(i / 15.0));
            graph.Backend.VisibleTitle = graph.Backend.VisibleXLabel = graph.Backend.VisibleYLabel = true;
            graph.Backend.Axis = axis;
            graph.Backend.Series = series;
            var page = new TabPage("Graph");
            page.Controls.Add(graph);
            int x = 10;
            foreach (var pair in new (string, Action)[] { ("Zoom In", graph.ZoomIn), ("Zoom Out", graph.ZoomOut), ("Scroll To End", () => graph.ScrollToEnd(series)) })
            {
                var button = new WelrevexButton { Location = new Point(x, 440), Size = new Size(120, 32), Text = pair.Item1 };
                // Each foreach iteration has its own variable, so every button runs its own
                // action.
                button.Click += (s, e) => pair.Item2();
                page.Controls.Add(button);
                // Buttons are 120 wide and placed 130 apart, at x = 10, 140 and 270, leaving
                // 10-pixel gaps.
                x += 130;
            }
            return page;
        }
    }
}
