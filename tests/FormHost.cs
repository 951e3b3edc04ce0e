using System;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlraVio.Tests
{
    /// <summary>
    /// Shows controls on a real form under the X display, the way a caller hosts them.
    /// </summary>
    internal sealed class FormHost : IDisposable
    {
        public readonly Form Form = new Form { Width = 900, Height = 700 };

        public FormHost(params Control[] controls)
        {
            Form.Controls.AddRange(controls);
            Form.Show();
            Pump();
        }

        /// <summary>Lets the form handle its pending messages (paints, timers, invokes).</summary>
        public static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(5); } while (DateTime.Now < end);
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
