using System.Collections.Generic;
using System.Drawing;

namespace AlraVio.Support
{
    /// <summary>
    /// Cohen-Sutherland clipping algorithm clips a line from
    /// P0 = (x0, y0) to P1 = (x1, y1) against a rectangle with 
    /// diagonal from (xmin, ymin) to (xmax, ymax).
    ///
    /// Reference:
    /// http://en.wikipedia.org/wiki/Cohen%E2%80%93Sutherland
    /// </summary>
    internal class CohenSutherland
    {
        // Outcodes for Cohen-Sutherland algorithm
        const byte INSIDE = 0; // 0000
        /// <summary>
        /// Bit flags combine, so a point beyond a corner carries two bits, such as LEFT|TOP = 9.
        /// </summary>
        const byte LEFT = 1;   // 0001
        const byte RIGHT = 2;  // 0010
        const byte BOTTOM = 4; // 0100
        const byte TOP = 8;    // 1000

        /// <summary>
        /// Returns the outcode of (x, y) against rect. A point exactly on an edge counts as inside,
        /// because the tests are strict.
        /// </summary>
        static byte ComputeOutCode(Rectangle rect, double x, double y)
        {
            byte code;

            code = INSIDE; // initialised as being inside of clip window

            if (x < rect.Left)           // to the left of clip window
                code |= LEFT;
            else if (x > rect.Right)      // to the right of clip window
                code |= RIGHT;
            // In screen space y grows downward, so y past rect.Bottom gets the TOP bit and y
            // before rect.Top gets the BOTTOM bit. The intersection branches below use the
            // matching edges.
            if (y > rect.Bottom)           // below the clip window   screen space
                code |= TOP;
            else if (y < rect.Top)      // above the clip window
                code |= BOTTOM;

            return code;
        }

        /// <summary>
        /// Returns the two endpoints of the part of p0-p1 inside rect, or null when no part lies
        /// inside. Each pass moves one outside endpoint onto an edge, so the loop ends once both
        /// outcodes are zero or share a bit.
        /// </summary>
        public static List<PointDType> CohenSutherlandLineClip(Rectangle rect, PointDType p0, PointDType p1)
        {
            double x0 = p0.X;
            double y0 = p0.Y;
            double x1 = p1.X;
            double y1 = p1.Y;

            // compute outcodes
            byte outcode0 = ComputeOutCode(rect, x0, y0);
            byte outcode1 = ComputeOutCode(rect, x1, y1);
            bool accept = false;

            while (true)
            {
                if ((outcode0 | outcode1) == 0)
                {// bitwise OR is 0: both points inside window; trivially accept and exit loop
                    accept = true;
                    break;
                }
                else if ((outcode0 & outcode1) != 0)
                {// bitwise AND is not 0: both points share an outside zone (LEFT, RIGHT, TOP,
                    // or BOTTOM), so both must be outside window; exit loop (accept is false)
                    break;
                }
                else
                {
                    // failed both tests, so calculate the line segment to clip
                    // from an outside point to an intersection with clip edge

                    double x, y;

                    // At least one endpoint is outside the clip rectangle; pick it.   screen space
                    byte outcodeOut = outcode0 != 0 ? outcode0 : outcode1;
                    // Now find the intersection point;
                    // use formulas:
                    //   slope = (y1 - y0) / (x1 - x0)
                    //   x = x0 + (1 / slope) * (ym - y0), where ym is ymin or ymax
                    //   y = y0 + slope * (xm - x0), where xm is xmin or xmax
                    // No need to worry about divide-by-zero because, in each case, the
                    // outcode bit being tested guarantees the denominator is non-zero
                    if ((outcodeOut & TOP) != 0)
                    {           // point is above   screen space
                        // The TOP bit means y0 and y1 lie on opposite sides of rect.Bottom, so y1
                        // - y0 is non-zero. For example, from (0,0) to (10,20) with Bottom 10, x =
                        // 0 + 10*10/20 = 5.
                        x = x0 + (x1 - x0) * (rect.Bottom - y0) / (y1 - y0);
                        y = rect.Bottom;
                    }
                    else if ((outcodeOut & BOTTOM) != 0)
                    { // point is below the clip window   screen space
                        x = x0 + (x1 - x0) * (rect.Top - y0) / (y1 - y0);
                        y = rect.Top;
                    }
                    else if ((outcodeOut & RIGHT) != 0)
                    {  // point is to the right of clip window
                        y = y0 + (y1 - y0) * (rect.Right - x0) / (x1 - x0);
                        x = rect.Right;
                    }
                    else if ((outcodeOut & LEFT) != 0)
                    {   // point is to the left of clip window
                        y = y0 + (y1 - y0) * (rect.Left - x0) / (x1 - x0);
                        x = rect.Left;
                    }
                    else
                    {
                        // Not reachable while outcodeOut is non-zero, since one of the four bits
                        // is always set.
                        x = double.NaN;
                        y = double.NaN;
                    }

                    // Now we move outside point to intersection point to clip
                    // and get ready for next pass.
                    if (outcodeOut == outcode0)
                    {
                        x0 = x;
                        y0 = y;
                        outcode0 = ComputeOutCode(rect, x0, y0);
                    }
                    else
                    {
                        x1 = x;
                        y1 = y;
                        outcode1 = ComputeOutCode(rect, x1, y1);
                    }
                }
            }

            // Points are returned as doubles. Callers convert them when drawing.
            if(accept)
            {
                List<PointDType> clippedLine = new List<PointDType>();
                clippedLine.Add(new PointDType(x0, y0));
                clippedLine.Add(new PointDType(x1, y1));

                return clippedLine;
            }

            return null;
        }
    }
}
