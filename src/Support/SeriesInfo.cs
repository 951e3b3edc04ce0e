/*
 * Reports the x and y extremes and spans either of a single Series or across a list of them. When
 * Series is set it alone is used and SeriesList is ignored; otherwise each bound is the smallest
 * or largest over the whole list.
 */
using System.Collections.Generic;


namespace AlraVio.Support
{
    public class SeriesInfo
    {
        public List<Series> SeriesList { get; set; }
        public Series Series { get; set; } 

        public double XSpan
        {
            get
            {
                // Each read walks the list twice, once for each bound.
                return GetMaxX() - GetMinX();
            }
        }
        public double YSpan
        {
            get
            {
                return GetMaxY() - GetMinY();
            }
        }

        public double MinX()
        {
            return GetMinX();
        }
        public double MaxX()
        {
            return GetMaxX();
        }
        public double MinY()
        {
            return GetMinY();
        }
        public double MaxY()
        {
            return GetMaxY();
        }

        /// <summary>
        /// Defaults apply when neither Series nor a non-empty SeriesList is present: MinX 0, MaxX
        /// 20, MinY 0 and MaxY 1, which give an XSpan of 20 and a YSpan of 1.
        /// </summary>
        private double GetMinX()
        {
            double min = 0;
            if (Series != null)
                return Series.MinX();

            // A series with no data reports its sentinels, double.MaxValue as minimum and
            // double.MinValue as maximum, so it never wins a comparison against a series with
            // data; a list of only empty series returns those sentinels.
            if (SeriesList != null && SeriesList.Count > 0)
            {
                min = SeriesList[0].MinX();
                foreach (Series s in SeriesList)
                {
                    if (s.MinX() < min)
                        min = s.MinX();
                }
            }
            return min;
        }

        private double GetMaxX()
        {
            double max = 20;

            if (Series != null)
                return Series.MaxX();
            
            if (SeriesList != null && SeriesList.Count > 0)
            {
                max = SeriesList[0].MaxX();
                foreach (Series s in SeriesList)
                {
                    if (s.MaxX() > max)
                        max = s.MaxX();
                }
            }
            return max;
        }

        private double GetMinY()
        {
            double min = 0;

            if (Series != null)
                return Series.MinY();

            if (SeriesList != null && SeriesList.Count > 0)
            {
                min = SeriesList[0].MinY();
                foreach (Series s in SeriesList)
                {
                    if (s.MinY() < min)
                        min = s.MinY();
                }
            }
            return min;
        }
        
        private double GetMaxY()
        {
            double max = 1;

            if (Series != null)
                return Series.MaxY();

            if (SeriesList != null && SeriesList.Count > 0)
            {
                max = SeriesList[0].MaxY();
                foreach (Series s in SeriesList)
                {
                    if (s.MaxY() > max)
                        max = s.MaxY();
                }
            }
            return max;
        }
    }
}
