using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AlraVio.Tests
{
    public class SplashAndPaintTests
    {
        [Fact]
        public void SplashLoadsItsBannerAndShowsTheTexts()
        {
            var splash = new RalbeRix { ApplicationName = "Demo App", VersionString = "Version 2.1", CopyrightString = "(c) 2026 Demo" };
            using (new FormHost(splash))
            {
                string[] texts = splash.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                Assert.Contains("Demo App", texts);
                // The second label joins the name and version with a comma and a space.
                Assert.Contains("Demo App, Version 2.1", texts);
                Assert.Contains("(c) 2026 Demo", texts);
                // Only checks that drawing the whole splash completes without throwing; no pixel
                // is inspected.
                using (var bmp = new Bitmap(splash.Width, splash.Height))
                    splash.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            }
        }

        [Fact]
        public void SplashCheckBoxFollowsCheckedAndItsClickIsReported()
        {
            var splash = new RalbeRix();
            using (new FormHost(splash))
            {
                var box = splash.Controls.OfType<WelrevexListCheckBox>().Single();
                splash.Checked = true;
                Assert.True(box.Checked);
                object sender = null;
                splash.DisableSplashScreenClicked += (s, e) => sender = s;
                // OnClick is protected on Control, so reflection raises a click without real
                // input. The handler must receive the box as sender, and the click flips Checked
                // from true to false.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
                Assert.Same(box, sender);
                Assert.False(splash.Checked);
            }
        }

        [Fact]
        public void SplashTimerFiresAfterDismissTime()
        {
            var splash = new RalbeRix { DismissTime = 1 };
            using (new FormHost(splash))
            using (var timer = new Timer())
            {
                var watch = Stopwatch.StartNew();
                long firedAt = -1;
                // The handler stops the timer, so firedAt records only the first tick.
                splash.ConfigureTimer(timer, (s, e) => { timer.Stop(); firedAt = watch.ElapsedMilliseconds; });
                while (firedAt < 0 && watch.ElapsedMilliseconds < 5000) FormHost.Pump();
                Assert.InRange(firedAt, 900, 3000);
            }
        }

        [Fact]
        public void DisabledNumericUpDownPaintsPaler()
        {
            var upDown = new WelrevexNumericUpDown { Width = 120, Height = 24, Value = 88 };
            using (new FormHost(upDown))
            {
                float darkestEnabled = Darkest(upDown);
                upDown.Enabled = false;
                // GetBrightness runs from 0 for black to 1 for white, so the darkest disabled
                // pixel must be more than 0.2 lighter.
                Assert.True(Darkest(upDown) > darkestEnabled + 0.2f);
            }
        }

        /// <summary>
        /// The caller owns the returned bitmap and disposes it.
        /// </summary>
        static Bitmap Paint(Control control)
        {
            var bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            return bmp;
        }

        static float Darkest(Control control)
        {
            // Starts at 1, pure white, and scans every pixel for the lowest brightness.
            float darkest = 1f;
            using (Bitmap bmp = Paint(control))
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        darkest = Math.Min(darkest, bmp.GetPixel(x, y).GetBrightness());
            return darkest;
        }
    }
}
