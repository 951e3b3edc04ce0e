/*
 * Keeps a bounded list of x, y pairs for one plotted series and tracks the extreme x and y of
 * everything added since the last ClearData. Both Add overloads append, widen the extremes and
 * then drop the oldest pairs beyond pointBufferSize; the extremes are not recomputed after that
 * drop. CalculatedDisplayedRange scans the index window set through DisplayedIndexMin and
 * DisplayedIndexMax, and the AutoAxis methods turn the x extremes into a rounded step and axis
 * limits.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace AlraVio.Support
{
    public class Series
    {
        public System.Drawing.Point ScreenSpaceOrigin { get; set; }

        /// <summary>
        /// Extremes start at opposite sentinels so the first Add sets both bounds; until then MaxX
        /// is below MinX.
        /// </summary>
        public Series(String name, Color color, int bufferSize)
        {
            Name = name;
            seriesColor = color;

            pointBufferSize = bufferSize;

            minX = double.MaxValue;
            maxX = double.MinValue;
            minY = double.MaxValue;
            maxY = double.MinValue;

            DrawSymbolAtPoints = false;

            xyPairDisplayedMinMax[0] = new XYPair(); // only two instances needed
            xyPairDisplayedMinMax[1] = new XYPair(); 
        }

        public int DisplayedIndexMin { get; set; }
        public int DisplayedIndexMax { get; set; }

        public void ClearData()
        {
            dataPairList.Clear();

            minX = double.MaxValue;
            maxX = double.MinValue;
            minY = double.MaxValue;
            maxY = double.MinValue;
        }

        /// <summary>
        /// Returns the same two-element array on every call, index 0 holding the minima and index 1
        /// the maxima, so earlier results are overwritten. If the window fails the bounds checks or
        /// DisplayedIndexMin exceeds DisplayedIndexMax, the loop does not run and the sentinels
        /// come back unchanged.
        /// </summary>
        public XYPair[] CalculatedDisplayedRange()
        {
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            if ((this.Data.Count >= DisplayedIndexMin) &&
                 (this.Data.Count > DisplayedIndexMax) &&
                 (DisplayedIndexMin >= 0) &&
                 (DisplayedIndexMax >= 0))
            {
                for (int i = DisplayedIndexMin; i <= DisplayedIndexMax; i++)
                {
                    if (Data[i].x < minX) minX = Data[i].x;
                    if (Data[i].x > maxX) maxX = Data[i].x;

                    if (Data[i].y < minY) minY = Data[i].y;
                    if (Data[i].y > maxY) maxY = Data[i].y;
                }
            }

            xyPairDisplayedMinMax[0].x = minX;
            xyPairDisplayedMinMax[0].y = minY;
            xyPairDisplayedMinMax[1].x = maxX;
            xyPairDisplayedMinMax[1].y = maxY;

            return xyPairDisplayedMinMax;  // interface for accessing the range of data displayed on the screen
        }

        public void Add(double time, double value)
        {
            dataPairList.Add(new XYPair(time, value));

            if (time < minX) minX = time;
            if (time > maxX) maxX = time;
            if (value < minY) minY = value;
            if (value > maxY) maxY = value;

            // With a buffer of 3 and a fourth pair, index is 1 and the three newest pairs are
            // kept. GetRange builds a new list, so a list taken earlier from Data no longer sees
            // later additions.
            if (dataPairList.Count > pointBufferSize)
            {   // If buffer limit reached, remove excess
                int index = dataPairList.Count - pointBufferSize;
                dataPairList = dataPairList.GetRange(index, pointBufferSize);
            }
        }

        private double simpleTime = 0;
        /// <summary>
        /// x comes from a counter that starts at 0 and rises by one per call; ClearData does not
        /// reset it.
        /// </summary>
        public void Add(double value)
        {
            dataPairList.Add(new XYPair(simpleTime, value));

            if (simpleTime < minX) minX = simpleTime;
            if (simpleTime > maxX) maxX = simpleTime;
            if (value < minY) minY = value;
            if (value > maxY) maxY = value;

            if (dataPairList.Count > pointBufferSize)
            {   // If buffer limit reached, remove excess
                int index = dataPairList.Count - pointBufferSize;
                dataPairList = dataPairList.GetRange(index, pointBufferSize);
            }

            simpleTime++;
        }

        public double MaxX()
        {
            return maxX;
        }

        public double MaxY()
        {
            return maxY;
        }

        public double MinX()
        {
            return minX;
        }

        public double MinY()
        {
            return minY;
        }

        #region AutoAxis
        /// <summary>
        /// A span of 0.5 gives Log10 of about -0.30, floored to -1 and lowered to -2, so the step
        /// is 0.01. A zero span makes Log10 negative infinity and the step 0.
        /// </summary>
        public double AutoAxisXDelta()
        {
            // Base the scale off the XSpan as a power of 10, one decade below the span's own,
            // e.g. a span of 254 gives a step of 10.
            double range = this.MaxX() - this.MinX();
            double d = Math.Floor(Math.Log10(range));
            d -= 1.0f;

            return Math.Pow(10.0f, d);
        }

        // MinX and MaxX rounded outward to multiples of the step, e.g. 3..257 gives 0..260.
        public double AutoAxisXMin()
        {
            double step = AutoAxisXDelta();
            return Math.Floor(this.MinX() / step) * step;
        }

        public double AutoAxisXMax()
        {
            double step = AutoAxisXDelta();
            return Math.Ceiling(this.MaxX() / step) * step;
        }
        #endregion

        public int AxisIndex;
        private double minX, maxX;
        private double minY, maxY;

        /// <summary>
        /// The setter discards the value; the span always comes from the tracked extremes.
        /// </summary>
        public double XSpan 
        {
            get
            {
                return maxX - minX;
            }
            set
            {
            }
        }

        public double YSpan
        {
            get
            {
                return maxY - minY;
            }
            set
            {
            }
        }

        public String Name;
        
#region Properties

        public bool DrawSymbolAtPoints { get; set; }
        
        public void SetAxisYIndex(int index)
        {
            AxisIndex = index;
        }
        
        // The list the actual properties need to reference
        private List<XYPair> dataPairList = new List<XYPair>();
        /// <summary>
        /// Returns the live list, not a copy; changing it directly bypasses the extreme tracking
        /// and the buffer limit.
        /// </summary>
        public List<XYPair> Data
        {
            get { return dataPairList; }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (visible != value)
                {
                    visible = value;
                }
            }
        }
#endregion Properties

#region PrivateData

        public int pointBufferSize;
        public Color seriesColor = Color.White;
        public bool showMarkers = true;
        private bool visible = true;
        public _CCGraphHelper.LinePattern linePattern = _CCGraphHelper.LinePattern.Solid;
        /// <summary>
        /// Filled in place by CalculatedDisplayedRange; the constructor creates both XYPair
        /// instances.
        /// </summary>
        private XYPair [] xyPairDisplayedMinMax = new XYPair[2];
#endregion PrivateData
    }
}
