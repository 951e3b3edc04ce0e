/*
 * Drives the register viewer through its public methods, its buttons and its private child
 * controls, using a register description loaded from the Data folder. Each test creates a viewer
 * whose read, write and send-all callbacks record into the test's own lists, so assertions can
 * check which register index and value reached the callbacks. Private fields are read by
 * reflection. Protected Control handlers such as OnPaint, OnMouseClick and OnKeyPress are invoked
 * the same way to simulate painting, clicks and Enter presses. Clicks aim at each field's
 * ValueRectangle, so tests paint the register control before clicking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AlraVio.Tests
{
    /// <summary>
    /// The register viewer (DalvaTix, RegisterControl) on tests/Data/Registers.xml: 0 CHIP_ID (8 bits,
    /// ReadOnly), 1 GPIO_CFG (16), 2 PLL_CFG (24), 3 TIMER_CFG (32), 4 COMMAND (8, WriteOnly).
    /// </summary>
    public class RegisterViewerTests
    {
        /// <summary>
        /// The path is resolved beside the test assembly, so the data file must be copied to a Data
        /// folder in the output directory.
        /// </summary>
        static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Registers.xml");

        /// <summary>
        /// xUnit creates a new class instance for each test, so these lists start empty in every
        /// test.
        /// </summary>
        readonly List<(int Index, uint Value)> writes = new List<(int, uint)>();
        readonly List<int> reads = new List<int>();
        List<Register> sentAll;

        DalvaTix NewViewer(string file = null)
        {
            var viewer = new DalvaTix();
            // The write callback takes data by ref, so the lambda spells out its parameter types.
            // Each entry records the value as it was at the time of the call.
            viewer.WriteRegisterCallback = (int index, ref uint data) => writes.Add((index, data));
            // Every read returns 0x1234, whatever the index.
            viewer.ReadRegisterCallback = index => { reads.Add(index); return 0x1234; };
            viewer.SendAllRegistersCallback = registers => sentAll = registers;
            viewer.LoadDescriptionData(file ?? DataFile);
            return viewer;
        }

        /// <summary>
        /// Looks the field up on the runtime type only, so private fields declared in a base class
        /// are not found. A missing name makes GetField return null, and the call then throws
        /// NullReferenceException.
        /// </summary>
        static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Finds the method on Control and invokes it through reflection. Invoking a virtual method
        /// this way still dispatches to the control's override, so the control's own handling runs.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>Paints the control into a bitmap through its own OnPaint; throws if painting fails.</summary>
        static void Paint(Control control)
        {
            using (var bmp = new Bitmap(control.Width, control.Height))
            using (Graphics g = Graphics.FromImage(bmp))
                Raise(control, "OnPaint", new PaintEventArgs(g, new Rectangle(Point.Empty, bmp.Size)));
        }

        /// <summary>
        /// Single throws if the name is missing or appears twice in the shown register. The click
        /// lands at the centre of the field's rectangle, so that register must already have been
        /// painted.
        /// </summary>
        static void ClickField(RegisterControl register, string name)
        {
            Rectangle r = Get<Register>(register, "currentRegister").BitInfo.Single(b => b.Name == name).ValueRectangle;
            Raise(register, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
        }

        [Fact]
        public void LoadListsEveryRegisterAndShowsRegisterZero()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                // Each node's text is the address as two digits followed by the register name.
                string[] nodes = Get<TreeView>(viewer, "treeView1").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                Assert.Equal(new[] { "00 CHIP_ID", "01 GPIO_CFG", "02 PLL_CFG", "03 TIMER_CFG", "04 COMMAND" }, nodes);
                Assert.Same(viewer.RegisterByAddress(0), Get<Register>(Get<RegisterControl>(viewer, "register1"), "currentRegister"));
                // With five registers, the valid indices are 0..4; 5 is out of range and looks up
                // to null.
                Assert.True(viewer.RegisterIndexValid(4));
                Assert.False(viewer.RegisterIndexValid(5));
                Assert.Null(viewer.RegisterByAddress(5));
            }
        }

        [Fact]
        public void SelectRegisterShowsItsFieldsAndValue()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                // Passing true is expected to store the value without reaching the write callback;
                // the SetBits test checks this by finding only its own write.
                viewer.SetValue(3, 0x12345678, true);
                viewer.SelectRegister(3);
                var register = Get<RegisterControl>(viewer, "register1");
                Assert.Same(viewer.RegisterByAddress(3), Get<Register>(register, "currentRegister"));
                Assert.Equal((decimal)0x12345678, Get<NumericUpDown>(viewer, "udNewValue").Value);
                Paint(register);
                // After painting, every field has a laid-out value rectangle.
                Assert.All(viewer.RegisterByAddress(3).BitInfo, b => Assert.False(b.ValueRectangle.IsEmpty));
            }
        }

        [Fact]
        public void SetBitsGetBitsAndSetValue()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                viewer.SetValue(3, 0x12345678, true);
                // Worked example: bits 7..4 of 0x12345678 hold 0x7, and replacing them with 0xA
                // gives 0x123456A8. Only this call is recorded as a write.
                viewer.SetBits(3, 7, 4, 0xA);
                Assert.Equal(0x123456A8u, viewer.RegisterByAddress(3).GetValue());
                Assert.Equal(0xAul, viewer.GetBits(3, 7, 4));
                Assert.Equal((3, 0x123456A8u), writes.Single());

                // With true, the bits are stored but no write is recorded.
                viewer.SetBits(3, 31, 24, 0x55, true);
                Assert.Single(writes);
                Assert.Equal(0x55ul, viewer.GetBits(3, 31, 24));

                // 0x10 needs five bits and does not fit the 4-bit range 7..4. Register 9 does not
                // exist, and a high bit below the low bit is refused. Each call must throw exactly
                // Exception, because Assert.Throws does not accept subclasses.
                Assert.Throws<Exception>(() => viewer.SetBits(3, 7, 4, 0x10));
                Assert.Throws<Exception>(() => viewer.SetBits(9, 7, 4, 1));
                Assert.Throws<Exception>(() => viewer.GetBits(3, 3, 4));
            }
        }

        [Fact]
        public void ReadWriteAndWriteAllButtonsCallBack()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                var read = Get<WelrevexButton>(viewer, "btnReadRegister");
                var write = Get<WelrevexButton>(viewer, "btnSendRegister");
                Assert.True(read.Visible);
                Assert.False(write.Visible);       // register 0 is ReadOnly

                viewer.SelectRegister(1);
                // Reading calls the read callback with index 1 and stores the 0x1234 it returns.
                // The first field then holds 0x12, and the value box shows the whole value.
                read.PerformClick();
                Assert.Equal(new[] { 1 }, reads);
                Assert.Equal(0x1234u, viewer.RegisterByAddress(1).GetValue());
                Assert.Equal(0x12u, viewer.RegisterByAddress(1).BitInfo[0].Value);
                Assert.Equal((decimal)0x1234, Get<NumericUpDown>(viewer, "udNewValue").Value);

                // Writing sends the value that is stored at that moment.
                write.PerformClick();
                Assert.Equal((1, 0x1234u), writes.Single());

                // Send-all passes the full list of five registers.
                Get<WelrevexButton>(viewer, "btnResendAll").PerformClick();
                Assert.Equal(5, sentAll.Count);

                viewer.SelectRegister(4);
                Assert.False(read.Visible);        // register 4 is WriteOnly
                Assert.True(write.Visible);
            }
        }

        [Fact]
        public void SearchListsMatchesAndPickingOneSelectsItsRegister()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                var search = Get<ComboBox>(viewer, "cboSearch");
                // Enter runs the search; "*" matches 23 field names.
                search.Text = "*";
                Raise(search, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal(23, search.Items.Count);

                // Matching ignores case, so "pll" finds the four PLL_ fields, and the box text
                // becomes a count message.
                search.Text = "pll";
                Raise(search, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal(new[] { "PLL_EN", "PLL_BYPASS", "PLL_MULT", "PLL_FRAC" }, search.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal("4 items found---->", search.Text);

                // Choosing a match shows the register that owns the field and adds the field name
                // to the history list.
                search.SelectedIndex = 2;
                Assert.Same(viewer.RegisterByAddress(2), Get<Register>(Get<RegisterControl>(viewer, "register1"), "currentRegister"));
                Assert.Equal(new[] { "PLL_MULT" }, Get<ComboBox>(viewer, "cboHistory").Items.Cast<object>().Select(i => i.ToString()));
            }
        }

        [Fact]
        public void SavedValuesComeBackThroughDefaultBits()
        {
            string saved = Path.GetTempFileName();
            // The finally block deletes the temp file even when an assertion fails.
            try
            {
                DalvaTix viewer = NewViewer();
                using (new FormHost(viewer))
                {
                    viewer.SetValue(1, 0xABCD, true);
                    viewer.SetBits(3, 15, 8, 0xE8, true);
                    viewer.Save(saved);
                }

                // The saved file is expected to carry the current field values as reset values, so
                // GPIO_CFG's first field now reads "0xAB" from 0xABCD.
                DalvaTix reloaded = NewViewer(saved);
                Register gpio = reloaded.RegisterByAddress(1), timer = reloaded.RegisterByAddress(3);
                Assert.Equal("0xAB", gpio.BitDescriptions[0].ResetValue);
                foreach (Register reg in new[] { gpio, timer })
                {
                    // DefaultBits and then BitsToValue rebuild each value from the reset values.
                    // The timer has only 0xE8 in bits 15..8, which gives 0xE800.
                    RegisterControl.DefaultBits(reg);
                    RegisterControl.BitsToValue(reg);
                }
                Assert.Equal(0xABCDu, gpio.GetValue());
                Assert.Equal(0xE800u, timer.GetValue());
                reloaded.Dispose();
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void FieldEditThroughMouseClickWritesTheRegister()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                var register = Get<RegisterControl>(viewer, "register1");

                Paint(register);
                ClickField(register, "REV_MAJOR");      // register 0 is ReadOnly: no edit box
                Assert.Empty(register.Controls.OfType<TextBox>());

                viewer.SelectRegister(2);
                Paint(register);
                // The 8-bit field opens an edit box showing two hex digits, "00".
                ClickField(register, "PLL_MULT");
                TextBox box = register.Controls.OfType<TextBox>().Single();
                Assert.Equal("00", box.Text);
                box.Text = "5A";
                // Enter commits the entry: the box is removed, and 0x5A in bits 15..8 gives
                // 0x5A00, which is written and shown in the value box.
                Raise(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Empty(register.Controls.OfType<TextBox>());
                Assert.Equal((2, 0x5A00u), writes.Last());
                Assert.Equal((decimal)0x5A00, Get<NumericUpDown>(viewer, "udNewValue").Value);

                ClickField(register, "PLL_EN");         // a 1-bit field toggles
                // Toggling PLL_EN from 0 to 1 sets bit 23 on top of 0x5A00, which gives 0x805A00.
                Assert.Equal((2, 0x805A00u), writes.Last());
                Assert.Equal(1u, viewer.RegisterByAddress(2).BitInfo[0].Value);
            }
        }

        [Fact]
        public void Fault1_A24BitRegisterPaintsThreeRows()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                // The 24-bit register's field rectangles are expected to fall on three distinct
                // rows, in ascending order along BitInfo.
                viewer.SelectRegister(2);
                var register = Get<RegisterControl>(viewer, "register1");
                Paint(register);
                List<BitInfo> bits = viewer.RegisterByAddress(2).BitInfo;
                int[] rows = bits.Select(b => b.ValueRectangle.Y).Distinct().ToArray();
                Assert.Equal(3, rows.Length);
                Assert.True(rows[0] < rows[1] && rows[1] < rows[2]);
            }
        }

        [Fact]
        public void Fault2_FieldsFollowTheStoredValueOffScreen()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                // Without any paint, SetValue and SetBits are expected to keep the field values in
                // step: 0xABCD gives GPIO_CFG's first field 0xAB, and 0xE8 in bits 15..8 shows in
                // TIMER_CFG's field at index 4.
                viewer.SetValue(1, 0xABCD, true);
                Assert.Equal(0xABu, viewer.RegisterByAddress(1).BitInfo[0].Value);
                viewer.SetBits(3, 15, 8, 0xE8, true);
                Assert.Equal(0xE8u, viewer.RegisterByAddress(3).BitInfo[4].Value);
            }
        }

        [Fact]
        public void Fault3_DefaultBitsReadsHexAndDecimalResetValues()
        {
            DalvaTix viewer = NewViewer();
            Register gpio = viewer.RegisterByAddress(1), pll = viewer.RegisterByAddress(2);
            foreach (Register reg in new[] { gpio, pll })
            {
                // The reset texts are parsed as hex when they have a "0x" prefix and as decimal
                // otherwise. For example, 0x413200 is the sum 0x400000 + 0x010000 + 0x3200.
                RegisterControl.DefaultBits(reg);
                RegisterControl.BitsToValue(reg);
            }
            Assert.Equal(0x00F4u, gpio.GetValue());     // PULL_EN "0xF", DRIVE "1"
            Assert.Equal(0x413200u, pll.GetValue());    // PLL_BYPASS "1", PRE_DIV "1", PLL_MULT "0x32"
            viewer.Dispose();
        }
        [Fact]
        public void FieldEditTakesTheFieldsWholeRangeAndARejectedEntryWritesNothing()
        {
            DalvaTix viewer = NewViewer();
            using (new FormHost(viewer))
            {
                var register = Get<RegisterControl>(viewer, "register1");
                viewer.SelectRegister(2);
                // The decimal format sizes the edit box for the field's largest value.
                viewer.RegisterByAddress(2).BitInfo.Single(b => b.Name == "PLL_MULT").bitFormat = eBitFormat.eDec;
                Paint(register);
                ClickField(register, "PLL_MULT");
                TextBox box = register.Controls.OfType<TextBox>().Single();
                Assert.Equal(3, box.MaxLength);         // room for "255"
                box.Text = "200";
                Raise(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                // 200 placed in bits 15..8 gives 200 << 8 = 0xC800.
                Assert.Equal((2, 200u << 8), writes.Last());

                int writeCount = writes.Count;
                ClickField(register, "PLL_FRAC");
                register.Controls.OfType<TextBox>().Single().Text = "zz";
                // The rejection shows a message box; a timer closes it from inside its modal loop.
                var closer = new Timer { Interval = 200 };
                // A Windows Forms timer ticks on the UI thread, so it fires while the message
                // box's modal loop pumps messages. It closes every open form except the one
                // hosting the viewer.
                closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (!f.Controls.Contains(viewer)) f.Close(); };
                closer.Start();
                Raise(register.Controls.OfType<TextBox>().Single(), "OnKeyPress", new KeyPressEventArgs('\r'));
                closer.Dispose();
                // The rejected entry writes nothing, and the stored value keeps its 200 << 8.
                Assert.Equal(writeCount, writes.Count);
                Assert.Equal(200u << 8, viewer.RegisterByAddress(2).GetValue());
            }
        }

        [Fact]
        public void ValueBoxWritesTheRegisterAndShowsWhatTheCallbackReturns()
        {
            DalvaTix viewer = NewViewer();
            // The callback rewrites the value by ref, keeping only bits 15..8.
            viewer.WriteRegisterCallback = (int index, ref uint data) => data &= 0xFF00;
            using (new FormHost(viewer))
            {
                viewer.SelectRegister(1);
                // Setting the box to 0xABCD passes through the callback, so the register is
                // expected to store the returned 0xAB00. The fields follow with 0xAB and 0.
                Get<NumericUpDown>(viewer, "udNewValue").Value = 0xABCD;
                Assert.Equal(0xAB00u, viewer.RegisterByAddress(1).GetValue());
                Assert.Equal(new uint[] { 0xAB, 0 }, viewer.RegisterByAddress(1).BitInfo.Take(2).Select(b => b.Value));
            }
        }

        [Fact]
        public void AddressesThatAreNotNodePositionsAreFoundShownReadAndWritten()
        {
            // With nothing loaded, a press of send must neither write nor throw.
            var unloaded = new DalvaTix();
            using (new FormHost(unloaded))
                Get<WelrevexButton>(unloaded, "btnSendRegister").PerformClick();   // nothing loaded: no write, no throw

            string file = Path.GetTempFileName();
            try
            {
                // Registers 0x10 to 0x14: none at 0, and none at its node position.
                File.WriteAllText(file, File.ReadAllText(DataFile).Replace("<RegIndex>0x0", "<RegIndex>0x1"));
                DalvaTix viewer = NewViewer(file);
                viewer.ReadRegisterCallback = index => { reads.Add(index); return 0x12; };
                using (new FormHost(viewer))
                {
                    // The read goes to the first shown register at address 0x10, not to index 0.
                    Get<WelrevexButton>(viewer, "btnReadRegister").PerformClick();
                    Assert.Equal(new[] { 0x10 }, reads);
                    Get<WelrevexButton>(viewer, "btnSendRegister").PerformClick();

                    var search = Get<ComboBox>(viewer, "cboSearch");
                    search.Text = "pll";
                    Raise(search, "OnKeyPress", new KeyPressEventArgs('\r'));
                    Assert.Equal(4, search.Items.Count);
                    // Choosing PLL_MULT shows address 0x12, not the register at list position 2.
                    search.SelectedIndex = 2;
                    var register = Get<RegisterControl>(viewer, "register1");
                    Assert.Same(viewer.RegisterByAddress(0x12), Get<Register>(register, "currentRegister"));

                    viewer.SelectRegister(0);
                    // Choosing from the history brings back address 0x12, whatever
                    // SelectRegister(0) showed.
                    Get<ComboBox>(viewer, "cboHistory").SelectedIndex = 0;
                    Assert.Same(viewer.RegisterByAddress(0x12), Get<Register>(register, "currentRegister"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
