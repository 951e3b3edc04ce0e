using System;

namespace AlraVio.Support
{
    /// <summary>
    /// Turns an axis range into a tidy step and padded limits that are multiples of the resolution.
    /// </summary>
    public class NormalizeAxisValues
    {
        private double RESOLUTION_MULTIPLIER = 1000;
        private NormalizedAxisValues normalizedAxisValues = new NormalizedAxisValues();

        public class NormalizedAxisValues
        {
            public double axisMinNormalized;
            public double axisMaxNormalized;
            public double axisStepNormalized = 0;
        }

        public NormalizeAxisValues(double axisMin, double axisMax, double resolution, double maxNumberOfDivisions)
        {
            this.axisMin = axisMin;
            this.axisMax = axisMax;
            axisSpan = axisMax - axisMin;
            this.maxNumberOfDivisions = maxNumberOfDivisions;

            // Axis values are scaled into resolution units, e.g. a resolution of 0.001 gives a
            // multiplier of 1000. A zero resolution makes this infinite.
            RESOLUTION_MULTIPLIER = 1 / resolution;

            // The step is in resolution units, e.g. a span of 10 over 10 divisions at resolution
            // 0.1 gives 1 * 10 = 10.
            axisStep = (axisSpan / maxNumberOfDivisions) * RESOLUTION_MULTIPLIER;

            // Scale resolution the same way as the axis values
            RESOLUTION = resolution * RESOLUTION_MULTIPLIER;
            // Five resolutions, scaled like RESOLUTION
            RESOLUTION_Y_MULTIPLY_5 = RESOLUTION * 5;

            trueResolution = RESOLUTION / RESOLUTION_MULTIPLIER;
        }

        public NormalizedAxisValues CalculateNormals()
      {
        // For small steps, try 1 to 5 times the resolution and keep the first that gives between 1
        // and maxNumberOfDivisions divisions. If none fits, the step stays at one resolution.
        if (axisStep < 5)   // Arbitrary
        {
          // Iterate {1..5}
          double numberOfDivisions = 0;
          double intervalStep = trueResolution;                        // Start with the resolution
          normalizedAxisValues.axisStepNormalized = trueResolution;    // Start with the resolution
          for (int i = 0; i < 5; i++)
          {
            numberOfDivisions = axisSpan / intervalStep;

            if (numberOfDivisions >= 1 && numberOfDivisions <= maxNumberOfDivisions)
            {
              normalizedAxisValues.axisStepNormalized = intervalStep;
              break;
            }
            intervalStep = intervalStep + trueResolution;
          }
        }
        else // Base normalization on the "resolution"
        {
          temp = axisStep / (RESOLUTION_Y_MULTIPLY_5);    /* Normalize: Resolution * 5 */
          // Truncating rounds the step down to whole multiples, e.g. temp 2.4 becomes 2.
          normal = Math.Truncate(temp) * (RESOLUTION_Y_MULTIPLY_5);
          normalizedAxisValues.axisStepNormalized = normal / RESOLUTION_MULTIPLIER;      // Resolution
        }

        // Normalize axis.Min
        temp = axisMin / normalizedAxisValues.axisStepNormalized;
        // The minimum is floored and the maximum ceiled to whole steps, so the range never cuts off
        // data. The two-resolution margin widens it further, e.g. min -3.7, step 1 and resolution
        // 0.5 give -4 - 1 = -5.
        normal = Math.Floor(temp) * normalizedAxisValues.axisStepNormalized;
        normalizedAxisValues.axisMinNormalized = normal - 2 * trueResolution;  // Make this more nice (2 steps)

        // Normalize axis.Max
        temp = axisMax / normalizedAxisValues.axisStepNormalized;
        normal = Math.Ceiling(temp) * normalizedAxisValues.axisStepNormalized;
        // Make this more nice (2 steps)
        normalizedAxisValues.axisMaxNormalized = normal + 2 * trueResolution;

        // The same instance is returned on every call, so callers share it.
        return normalizedAxisValues;
      }

        private double RESOLUTION;
        private double RESOLUTION_Y_MULTIPLY_5;
        private double trueResolution;
        private double maxNumberOfDivisions;
        private double axisSpan;
        private double axisMin;
        private double axisMax;
        private double axisStep;
        private double temp;
        private double normal;
    }
}
