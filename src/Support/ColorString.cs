/*
 * Parses a colour from a string whose first six characters are three two-digit hex pairs for red,
 * green and blue, returning an opaque Color. Characters after the sixth are ignored. A non-hex
 * pair raises an Exception, and fewer than six characters make Substring throw first.
 */
using System;
using System.Drawing;

namespace AlraVio.Support
{
    public class ColorString
    {
        /// <summary>
        /// Define data format  hexstring = "A23000";
        /// </summary>
        public static Color Parse(string str)
        {
            int R = 0, G = 0, B = 0;
            bool failedParse = false;
            while (true)
            {
                if (!Int32.TryParse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber, null, out R)) { failedParse = true; break; }
                if (!Int32.TryParse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber, null, out G)) { failedParse = true; break; }
                if (!Int32.TryParse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber, null, out B)) { failedParse = true; break; }
                break;
            }
            if (failedParse) throw new Exception("Invalid hex input string!");
            return Color.FromArgb(R, G, B);
        }
    }
}
