using System.Collections.Generic;
using System.Drawing;

namespace AlraVio.Support
{
    /// <summary>
    /// Line patterns for series and the line clipping the graph uses for series and overlays.
    /// </summary>
    public static class _CCGraphHelper
    {
        public enum LinePattern
        {
            Solid,
            Dash,
            Dot,
            DashDot,
            DashDotDot
        }

        /// <summary>
        /// Returns the part of p0-p1 inside rect as two points, or null when no part lies inside.
        /// </summary>
        public static List<PointDType> ClipLine(PointDType p0, PointDType p1, Rectangle rect)
        {
            return CohenSutherland.CohenSutherlandLineClip(rect, p0, p1);
        }
    }
}
