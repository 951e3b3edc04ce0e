/*
 * Scroll bar subclass whose constructor only sets the dominant axis to the X axis.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlraVio
{
    [ToolboxBitmap(typeof(ScrollBar))]
    public class WelrevexHScrollBar : WelrevexScrollBar
    {
        public WelrevexHScrollBar()
        {
            dominateAxis = eDominateAxis.eXAxis;
        }
    }
}
