using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlraVio
{
    /// <summary>
    /// Drawing set-up shared by the Welrevex controls.
    /// </summary>
    internal static class CommonGraphics
    {
        /// <summary>
        /// Anti-aliased drawing, as every Welrevex control paints.
        /// </summary>
        public static void InitializeDefaultMode(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        /// <summary>
        /// Clears the control to the opaque white background.
        /// </summary>
        public static void ClearBackground(Graphics g, Control control)
        {
            Color parentColor = Color.White;
            if (control.Parent != null)
            {
                parentColor = Color.FromArgb(255, parentColor.R, parentColor.G, parentColor.B);
            }
            g.Clear(parentColor);
        }
    }
}
