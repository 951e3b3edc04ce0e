/*
 * Scans a series once in order, classing each step as rising, flat or falling and comparing the
 * signs of consecutive y values. Analyse clears and refills the four public lists: a pair is a
 * positive or negative peak when a rise turns straight into a fall or the reverse, and a zero
 * crossing when y goes strictly from one sign to the other. Crossing pairs get their
 * RenderedPointY moved onto the series' screen origin, so Analyse changes the series it reads.
 */
using System;
using System.Collections.Generic;

namespace AlraVio.Support
{
    /// <summary>
    /// Finds the peaks and zero crossings of a series.
    /// </summary>
    public class QuerySeries
    {
        private enum eBehaviour
        {
            eIncreasing,
            eNochange,
            eDecreasing
        }

        public List<XYPair> PositivePeaks { get; set; }
        public List<XYPair> NegativePeaks { get; set; }

        public List<XYPair> ZeroCrossingsHighToLow { get; set; }
        public List<XYPair> ZeroCrossingsLowToHigh { get; set; }

        public QuerySeries()
        {
            PositivePeaks = new List<XYPair>();
            NegativePeaks = new List<XYPair>();

            ZeroCrossingsHighToLow = new List<XYPair>();
            ZeroCrossingsLowToHigh = new List<XYPair>();
        }

        /// <summary>
        /// Writes one comma-separated line per pair: x and y in invariant culture, then the
        /// rendered coordinates in the current culture. File.CreateText replaces an existing file.
        /// </summary>
        public void DumpSeriesToFile(String filename, Series series)
        {
            using (System.IO.TextWriter writer = System.IO.File.CreateText(filename))
            {
                for (int i = 0; i < series.Data.Count; i++)
                {
                    writer.WriteLine(String.Format("{0},{1},{2},{3}", series.Data[i].x.ToString(System.Globalization.CultureInfo.InvariantCulture), series.Data[i].y.ToString(System.Globalization.CultureInfo.InvariantCulture), series.Data[i].RenderedPointX.ToString(), series.Data[i].RenderedPointY.ToString()));
                }
            }
        }

        public void Analyse(Series series)
        {
            // On missing or empty input the lists keep the results of the previous call.
            if (series == null || series.Data == null || series.Data.Count == 0)
                return;

            PositivePeaks.Clear();
            NegativePeaks.Clear();

            ZeroCrossingsHighToLow.Clear();
            ZeroCrossingsLowToHigh.Clear();

            double lastValue = series.Data[0].y;
            eBehaviour lastBehaviour = eBehaviour.eNochange;
            eBehaviour thisBehaviour = eBehaviour.eNochange;

            XYPair lastPair = series.Data[0];

            // The first pair is compared with itself, so it is flat and never a peak or crossing.
            foreach (XYPair thisPair in series.Data)
            {
                if (thisPair.y == lastValue)
                {
                    thisBehaviour = eBehaviour.eNochange;
                }

                if (thisPair.y > lastValue)
                {
                    thisBehaviour = eBehaviour.eIncreasing;
                }

                if (thisPair.y < lastValue)
                {
                    thisBehaviour = eBehaviour.eDecreasing;
                }

                // Latch on previous behavior
                if (thisBehaviour == eBehaviour.eDecreasing && lastBehaviour == eBehaviour.eIncreasing)
                {
                    // Mechanism for finding the positive
                    PositivePeaks.Add(lastPair);
                }

                // Both peak tests record the pair before the turn, and only a direct turn counts:
                // for y 1, 3, 3, 2 the flat step sets lastBehaviour to eNochange, so 3 is not
                // added.
                if (thisBehaviour == eBehaviour.eIncreasing && lastBehaviour == eBehaviour.eDecreasing)
                {
                    // Mechanism for finding the negative
                    NegativePeaks.Add(lastPair);
                }
                /* Find the zero Crossing */

                if (thisPair.y < 0 && lastValue > 0)
                {
                    // The pair after the sign change is recorded; a zero value fails the strict
                    // tests, so y 2, 0, -1 yields no crossing.
                    thisPair.RenderedPointY = series.ScreenSpaceOrigin.Y;   // crosses the "X" axis
                    ZeroCrossingsHighToLow.Add(thisPair);
                }
                if (thisPair.y > 0 && lastValue < 0)
                {
                    thisPair.RenderedPointY = series.ScreenSpaceOrigin.Y;
                    ZeroCrossingsLowToHigh.Add(thisPair);
                }
                lastBehaviour = thisBehaviour;
                lastValue = thisPair.y;
                lastPair = thisPair;
            }
        }
    }
}
