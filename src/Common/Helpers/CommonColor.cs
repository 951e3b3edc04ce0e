using System.Drawing;

namespace AlraVio.Common.Helpers
{
    /// <summary>
    /// Colour helpers shared by the Welrevex controls.
    /// </summary>
    public static class CommonColor
    {
        /// <summary>
        /// Blends the colour toward the white background by (1 - contrast): 1.0 keeps it as it
        /// is, 0.55 (a disabled control) gives a paler colour.
        /// </summary>
        public static Color SetContrast(float contrast, Color color)
        {
            int Blend(int channel) => (int)(255 - (255 - channel) * contrast);
            return Color.FromArgb(color.A, Blend(color.R), Blend(color.G), Blend(color.B));
        }
    }
}
