/*
 * Builds the bounding rectangle of a measured string anchored at a point, shifting it according to
 * the chosen position.
 */
using System;
using System.Drawing;

namespace AlraVio.Support
{
    public class TextLayoutHelper
    {
        public enum eTextRectPosition
        {
            eTopCenter,
            eTopLeft,
            eTopRight,
            eBottomCenter,
            eBottomLeft,
            eBottomRight
        }
        
        // This function makes a rectangle from a string
        public static Rectangle BuildTextRectangle(Graphics graphics, 
                                                   Font font, 
                                                   String str, 
                                                   Point pt, 
                                                   eTextRectPosition position)
        {
            SizeF textSize = graphics.MeasureString(str, font);
            // The width gets 10 pixels of padding and both sizes are truncated to int; pt starts
            // as the top-left corner.
            Rectangle textRect = new Rectangle(pt.X, pt.Y, ((int)textSize.Width)+10, (int)(textSize.Height));
            
            // Only the two center positions move the rectangle, by half the unpadded width; the
            // left and right cases leave pt as the top-left corner. Each position matches at most
            // one of the two switches. For a 60 by 14 string at (100, 50), eBottomCenter gives x
            // 70, y 36, width 70 and height 14.
            switch (position)
            {
              case eTextRectPosition.eTopCenter:
                textRect.Offset(-(int)(textSize.Width/2), 0);
                break;
                
              case eTextRectPosition.eTopLeft:
                break;
                
              case eTextRectPosition.eTopRight:
                break;
            } 
            
            switch ( position )
            {
                
              case eTextRectPosition.eBottomCenter:
                textRect.Offset(-(int)(textSize.Width/2), -(int)(textSize.Height));
                break;
            
              case eTextRectPosition.eBottomLeft:
                break;
                
              case eTextRectPosition.eBottomRight:
                break;
                
            }
            return textRect;
        }
    }
}
