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
        /// Clears the control to its parent's colour, made opaque, or to white without a parent.
        /// </summary>
        public static void ClearBackground(Graphics g, Control control)
        {
            Color parentColor = Color.White;
            if (control.Parent != null)
            {
                parentColor = Color.FromArgb(255, control.Parent.BackColor.R, control.Parent.BackColor.G, control.Parent.BackColor.B);
            }
            g.Clear(parentColor);
        }
    }
}
