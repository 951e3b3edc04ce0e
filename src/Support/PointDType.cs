/*
 * Holds a point in double precision and converts it to a GDI+ PointF or tests it against an
 * integer rectangle.
 */
using System;
using System.Drawing;


namespace AlraVio.Support
{
    public class PointDType
    {
        public double X;
        public double Y;
        PointF pointf;

    
        public PointDType(double x, double y)
        {
            X = x;
            Y = y;
        }
        
        public PointDType()
        {
            
        }

        /// <summary>
        /// Coordinates beyond the float range are clamped in place, so X and Y themselves change;
        /// the returned PointF is a copy of the struct field.
        /// </summary>
        public PointF ToPointF()
        {
            // Clip
            if (X > float.MaxValue)  X = float.MaxValue;
            if (X < float.MinValue)  X = float.MinValue;
            if (Y > float.MaxValue)  Y = float.MaxValue;
            if (Y < float.MinValue) Y = float.MinValue;     // clip 

            pointf.X = (float) X;
            pointf.Y = (float) Y;
            
            return pointf;
        }
        
        public bool IsContained(Rectangle rect )
        {
            return rect.Contains((int)X, (int)Y);
        }
        
        public PointDType InvertY()
        {
            return new PointDType(X, Y);
        }
    }

    
    

}
