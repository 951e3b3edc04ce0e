/*
 * Holds a data point as doubles x and y, alongside its rendered pixel position, whether it is
 * visible when rendered, and which edge it lies past when it is not.
 */
namespace AlraVio.Support
{
    public class XYPair
    {
        public double x;
        public double y;

        public int RenderedPointX { get; set; }
        public int RenderedPointY { get; set; }

        public bool IsRenderedVisible { get; set; }

        public enum eRenderedNotVisibleEdge { eLeftEdge, eRightEdge, eTopEdge, eBottomEdge};
        public eRenderedNotVisibleEdge RenderedNotVisibleEdge { get; set; }

        public XYPair()
        {
            this.x = 0.0;
            this.y = 0.0;
        }
        public XYPair(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
        /// <summary>
        /// Combines the two rendered coordinates into a Point, built fresh on each read.
        /// </summary>
        public System.Drawing.Point RenderedPoint
        {
            get { return new System.Drawing.Point(RenderedPointX, RenderedPointY); }
        }
    }
}
