using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlraVio.Support
{
    /// <summary>
    /// A thin scroll bar that WelrevexGraphBackend draws inside the graph. Dragging its thumb pans
    /// the axis window over the data in AxisInfo.seriesInfo.
    /// </summary>
    public abstract class NarrowScrollBar
    {
        protected AxisInfo axisInfo;
        protected bool dragging = false;
        // Mouse position and window edge when the drag began. Each move is measured from these.
        protected int dragStart;
        protected double dragStartValue;

        private Color colorTrack = Color.FromArgb(235, 235, 235);
        private Color colorThumb = Color.FromArgb(180, 180, 180);

        /// <summary>
        /// The backend sets Visible and ScrollBarSizeRatio on every draw.
        /// </summary>
        public bool Visible { get; set; }
        public int ScrollBarWidth { get; set; }
        /// <summary>
        /// The thumb's share of the bar: the visible part of the data span.
        /// </summary>
        public float ScrollBarSizeRatio { get; set; }

        protected NarrowScrollBar(AxisInfo axisInfo)
        {
            this.axisInfo = axisInfo;
            ScrollBarWidth = 8;
        }

        public void OnMouseUp(MouseEventArgs mevent)
        {
            dragging = false;
        }

        /// <summary>
        /// The thumb is cut to the track, so a window reaching past the data does not draw outside
        /// the bar.
        /// </summary>
        protected void DrawBar(Graphics graphics, RectangleF track, RectangleF thumb)
        {
            thumb.Intersect(track);
            using (SolidBrush brush = new SolidBrush(colorTrack))
            {
                graphics.FillRectangle(brush, track);
            }
            using (SolidBrush brush = new SolidBrush(colorThumb))
            {
                graphics.FillRectangle(brush, thumb);
            }
        }
    }

    /// <summary>
    /// Pans AxisXMin/AxisXMax across seriesInfo's X range.
    /// </summary>
    public class NarrowHScrollBar : NarrowScrollBar
    {
        public Rectangle ControlRectangle { get; set; }

        public NarrowHScrollBar(AxisInfo axisInfo)
            : base(axisInfo)
        {
        }

        /// <summary>
        /// The thumb stands where AxisXMin lies in the data's X range.
        /// </summary>
        RectangleF ThumbRectangle()
        {
            SeriesInfo info = axisInfo.seriesInfo;
            float x = ControlRectangle.X + (float)((axisInfo.AxisXMin - info.MinX()) / info.XSpan) * ControlRectangle.Width;
            return new RectangleF(x, ControlRectangle.Y, ControlRectangle.Width * ScrollBarSizeRatio, ControlRectangle.Height);
        }

        public void Draw(Graphics graphics)
        {
            DrawBar(graphics, ControlRectangle, ThumbRectangle());
        }

        public void OnMouseDown(MouseEventArgs mevent)
        {
            if (!Visible || !ThumbRectangle().Contains(mevent.Location)) return;
            dragging = true;
            dragStart = mevent.X;
            dragStartValue = axisInfo.AxisXMin;
        }

        /// <summary>
        /// Returns true when a drag moved the window, so the graph must be redrawn. The window
        /// keeps its width and stays within the data's X range.
        /// </summary>
        public bool OnMouseMove(MouseEventArgs mevent)
        {
            if (!dragging) return false;
            SeriesInfo info = axisInfo.seriesInfo;
            double span = axisInfo.AxisXSpan;
            double min = dragStartValue + (mevent.X - dragStart) * info.XSpan / ControlRectangle.Width;
            min = Math.Max(info.MinX(), Math.Min(min, info.MaxX() - span));
            axisInfo.AxisXMin = min;
            axisInfo.AxisXMax = min + span;
            return true;
        }
    }

    /// <summary>
    /// Pans axisY[0]'s window across seriesInfo's Y range. The top of the bar stands for the
    /// largest Y, as on the plot.
    /// </summary>
    public class NarrowVScrollBar : NarrowScrollBar
    {
        public RectangleF ClientRectangleF { get; set; }

        public NarrowVScrollBar(AxisInfo axisInfo)
            : base(axisInfo)
        {
        }

        /// <summary>
        /// The thumb's top stands where AxisYMax lies below the data's largest Y.
        /// </summary>
        RectangleF ThumbRectangle()
        {
            SeriesInfo info = axisInfo.seriesInfo;
            float y = ClientRectangleF.Y + (float)((info.MaxY() - axisInfo.axisY[0].AxisYMax) / info.YSpan) * ClientRectangleF.Height;
            return new RectangleF(ClientRectangleF.X, y, ClientRectangleF.Width, ClientRectangleF.Height * ScrollBarSizeRatio);
        }

        public void Draw(Graphics graphics)
        {
            DrawBar(graphics, ClientRectangleF, ThumbRectangle());
        }

        public void OnMouseDown(MouseEventArgs mevent)
        {
            if (!Visible || !ThumbRectangle().Contains(mevent.Location)) return;
            dragging = true;
            dragStart = mevent.Y;
            dragStartValue = axisInfo.axisY[0].AxisYMax;
        }

        /// <summary>
        /// Returns true when a drag moved the window. Dragging down moves the window to smaller Y.
        /// </summary>
        public bool OnMouseMove(MouseEventArgs mevent)
        {
            if (!dragging) return false;
            SeriesInfo info = axisInfo.seriesInfo;
            AxisY axisY = axisInfo.axisY[0];
            double span = axisY.AxisYSpan;
            double max = dragStartValue - (mevent.Y - dragStart) * info.YSpan / ClientRectangleF.Height;
            max = Math.Min(info.MaxY(), Math.Max(max, info.MinY() + span));
            axisY.AxisYMax = max;
            axisY.AxisYMin = max - span;
            return true;
        }
    }
}
