using System;
using System.Drawing;

namespace AlraVio.Support
{
    /// <summary>
    /// The window of one Y axis. A series draws against the entry its AxisIndex selects.
    /// </summary>
    public class AxisY
    {
        public double AxisYMin { get; set; }
        public double AxisYMax { get; set; }

        public double AxisYSpan
        {
            get { return AxisYMax - AxisYMin; }
        }
    }

    /// <summary>
    /// The X window and Y windows of a graph, its title, labels, ticks and grid, and the two narrow
    /// scroll bars that pan the windows over the data that seriesInfo describes.
    /// </summary>
    public class AxisInfo
    {
        /// <summary>
        /// The entries start empty. Each AxisIndex used by a series needs its own AxisY.
        /// </summary>
        public AxisY[] axisY = new AxisY[4];

        /// <summary>
        /// Set by WelrevexGraphBackend, so the scroll bars know the data's extent.
        /// </summary>
        public SeriesInfo seriesInfo;

        public NarrowHScrollBar narrowHScrollBar;
        public NarrowVScrollBar narrowVScrollBar;

        /// <summary>
        /// The grid and tick label flags start on, the tick flags off. The grid steps start at 0 and
        /// must be set before the axis is drawn. The X display limits start open, so ZoomOut is
        /// unbounded until they are set.
        /// </summary>
        public AxisInfo()
        {
            narrowHScrollBar = new NarrowHScrollBar(this);
            narrowVScrollBar = new NarrowVScrollBar(this);

            AxisFont = new Font("Arial", 8.0f, FontStyle.Regular);
            Title = "";
            XAxis_Label = "";
            YAxis_Label = "";

            DisplayLimitXMin = double.MinValue;
            DisplayLimitXMax = double.MaxValue;

            DrawGrid = true;
            DrawXTickLabels = true;
            DrawYTickLabels = true;
        }

        public double AxisXMin { get; set; }
        public double AxisXMax { get; set; }

        public double AxisXSpan
        {
            get { return AxisXMax - AxisXMin; }
        }

        public string Title { get; set; }
        public string XAxis_Label { get; set; }
        public string YAxis_Label { get; set; }
        public Font AxisFont { get; set; }

        /// <summary>
        /// ZoomOut does not widen the X window past DisplayLimitXMin..DisplayLimitXMax.
        /// </summary>
        public double DisplayLimitXMin { get; set; }
        public double DisplayLimitXMax { get; set; }
        public double DisplayLimitYMin { get; set; }
        public double DisplayLimitYMax { get; set; }

        public bool ShowXAxis { get; set; }
        public bool ShowYAxis { get; set; }

        public bool DrawAxisXTicks { get; set; }
        public bool DrawAxisYTicks { get; set; }
        public bool DrawGrid { get; set; }
        public bool DrawXTickLabels { get; set; }
        public bool DrawYTickLabels { get; set; }

        public float MinorTickLength { get; set; }
        public float MajorTickLength { get; set; }

        public double GridXMajor { get; set; }
        public double GridXMinor { get; set; }
        public double GridYMajor { get; set; }
        public double GridYMinor { get; set; }

        public bool SuppressShowingXNegativeValues { get; set; }
        public bool SuppressShowingYNegativeValues { get; set; }

        /// <summary>
        /// Halves the X window about its centre.
        /// </summary>
        public void ZoomIn()
        {
            double centre = (AxisXMin + AxisXMax) / 2;
            double span = AxisXSpan;
            AxisXMin = centre - span / 4;
            AxisXMax = centre + span / 4;
        }

        /// <summary>
        /// Doubles the X window about its centre. Each end stops at its display limit, so the
        /// window can come out narrower than double.
        /// </summary>
        public void ZoomOut()
        {
            double centre = (AxisXMin + AxisXMax) / 2;
            double span = AxisXSpan;
            AxisXMin = Math.Max(centre - span, DisplayLimitXMin);
            AxisXMax = Math.Min(centre + span, DisplayLimitXMax);
        }

        /// <summary>
        /// Moves the X window, keeping its width, so that it ends at the series' last X. An empty
        /// series leaves the window where it is.
        /// </summary>
        public void ScrollToEnd(Series series)
        {
            if (series.Data.Count == 0) return;
            double span = AxisXSpan;
            AxisXMax = series.Data[series.Data.Count - 1].x;
            AxisXMin = AxisXMax - span;
        }
    }
}
