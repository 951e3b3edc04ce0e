/*
 * Holds one numeric value for an editor, stored as an int for Integer, Hex and Binary or as a
 * double for Float, together with its bounds, step and display format. ToString formats the stored
 * value by ValueType, and ToValue parses text back and then clamps it. Setting ValueAsString only
 * records the text. The text is parsed on the next ToValueInt or ToValueFloat, which IncValue and
 * DecValue call before stepping, so a pending string overrides any SetValue made in between.
 */
using System;
using System.Linq;
using System.Text;

namespace AlraVio.Common.Helpers
{
    public enum eValueType { Integer, Hex, Binary, Character, String, Float };

    internal class ValueClass
    {
        private int intVal;
        public int intInc { get; set; }
        public int intMinimum { get; set; }
        public int intMaximum { get; set; }
        private bool thousands;

        private double floatVal;
        public double floatInc { get; set; }
        public double floatMinimum { get; set; }
        public double floatMaximum { get; set; }
        public int floatDecimalPlaces { get; set; }

        public bool EnforceMultiple { get; set; }

        /// <summary>
        /// Set by the ValueAsString setter and cleared when ToValueInt or ToValueFloat applies
        /// pendingValueString.
        /// </summary>
        private bool valueNeedsToBeUpdatedFromString = false;
        private string pendingValueString = string.Empty;
        public string ValueAsString
        {
            // Formats the stored value; text given to the setter is not reflected until it has
            // been applied.
            get
            {
                return this.ToString();
            }
            set
            {
                this.pendingValueString = value;
                this.valueNeedsToBeUpdatedFromString = true;
            }
        }

        private eValueType valueType;
        public eValueType ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        public bool Thousands
        {
            get { return thousands; }
            set { thousands = value; }
        }

        /// <summary>
        /// Defaults: integers from 0 to 5 in steps of 1, floats from 0 to 5 in steps of 0.5 shown
        /// with 3 decimals, and snapping off.
        /// </summary>
        public ValueClass()
        {
            this.intVal = 0;
            this.intInc = 1;
            this.intMinimum = 0;
            this.intMaximum = 5;
            this.thousands = false;

            this.floatVal = 0;
            this.floatInc = 0.5;
            this.floatMinimum = 0;
            this.floatMaximum = 5;
            this.floatDecimalPlaces = 3;
            this.EnforceMultiple = false;
        }


        /// <summary>
        /// Float values are clamped to the float bounds; every other ValueType, including Character
        /// and String, uses the int bounds.
        /// </summary>
        private void EnforceValueBounds()
        {
            if (valueType == eValueType.Float)
            {
                EnforceValueBounds_float();
            }
            else
            {
                EnforceValueBounds_int();
            }
        }
        /// <summary>
        /// Minimum is checked after maximum, so if the minimum exceeds the maximum the value ends
        /// at the minimum.
        /// </summary>
        private void EnforceValueBounds_float()
        {
            if (this.floatVal > this.floatMaximum)
            {
                this.floatVal = this.floatMaximum;
            }
            if (this.floatVal < this.floatMinimum)
            {
                this.floatVal = this.floatMinimum;
            }
            // Snaps the value to the nearest multiple of floatInc after clamping; a multiple past a
            // bound steps one increment back inside it. Example: with an increment of 0.5 and a
            // maximum of 4.8, 4.8 snaps to 5.0 and then to 4.5. A floatInc of 0 produces NaN.
            if (EnforceMultiple)
            {
                double mult = this.floatVal / this.floatInc;
                int intMultiple = (int)(Math.Round(mult));
                this.floatVal = (float)intMultiple * this.floatInc;
                if (this.floatVal > this.floatMaximum) this.floatVal -= this.floatInc;
                if (this.floatVal < this.floatMinimum) this.floatVal += this.floatInc;
            }

        }
        /// <summary>
        /// Same order as the float version: with a minimum of 5 and a maximum of 3, a value of 4
        /// becomes 3 and then 5.
        /// </summary>
        private void EnforceValueBounds_int()
        {
            if (this.intVal > this.intMaximum)
            {
                this.intVal = this.intMaximum;
            }
            if (this.intVal < this.intMinimum)
            {
                this.intVal = this.intMinimum;
            }
        }

        /// <summary>
        /// Returns text for Float, Integer, Hex and Binary; Character and String give an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            
            string str = string.Empty;
            switch (valueType)
            {
                case eValueType.Float:
                    System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                    // Builds a composite format with one 0 per decimal place: 3 places give
                    // {0:0.000} and 0 places give {0:0}, so the value is rounded to that many
                    // decimals.
                    strBuilder.Append(@"{0:0");
                    for (int q = 0; q < floatDecimalPlaces; q++)
                    {
                        if (q == 0)
                            strBuilder.Append(@".");
                        strBuilder.Append(@"0");
                    }
                    strBuilder.Append("}");
                    str = String.Format(strBuilder.ToString(), floatVal);
                    break;
                case eValueType.Integer:
                    str = intVal.ToString();
                    if (thousands)
                    {
                        // The "N" format groups thousands and adds decimals. With two decimal
                        // digits, as in en-US, 1234 becomes "1,234.00", and dropping the last
                        // three characters leaves "1,234".
                        str = intVal.ToString("N");
                        str = str.Substring(0, str.Length - 3);
                    }
                    break;
                case eValueType.Hex:
                    // Uppercase hex without a prefix; a negative value shows its 32-bit two's
                    // complement, so -1 gives FFFFFFFF.
                    str = intVal.ToString("X");
                    break;
                case eValueType.Binary:
                    // Only the low 8 bits are shown, so 5 gives 00000101.
                    str = HexToBinaryAscii((uint)intVal, 8);
                    break;
            }

            return str;
        }
        /// <summary>
        /// Writes span bits, most significant first. The mask is 1 &lt;&lt; (span - 1), which is
        /// 0x80 for a span of 8. Each pass tests the mask, then shifts the value left and truncates
        /// it to a byte, so the next bit moves under the mask.
        /// </summary>
        private string HexToBinaryAscii(uint val, int span)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            uint mask = (uint)(1 << span - 1);
            for (int i = 0; i < span; i++)
            {
                if (((val) & mask) == mask)
                {
                    sb.Append('1');
                }
                else
                {
                    sb.Append('0');
                }
                val = (byte)(val << 1);
            }
            return sb.ToString();

        }

        /// <summary>
        /// Parses text by ValueType into the stored value and then clamps it. A failed parse stores
        /// 0 before clamping, since TryParse sets its output to 0 on failure; Character and String
        /// parse nothing and only clamp.
        /// </summary>
        public void ToValue(string str)
        {
            double flt;
            int i;
            switch (this.ValueType)
            {
                case eValueType.Float:
                    double.TryParse(str, out flt);
                    this.floatVal = flt;
                    break;
                case eValueType.Integer:
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (char c in str)
                    {
                        // Group and decimal marks are removed before parsing, so "1,234" gives
                        // 1234 and "1.5" gives 15.
                        if (c == '.' || c == ',')
                        {
                            continue;
                        }
                        sb.Append(c);
                    }
                    int.TryParse(sb.ToString(), out i);
                    this.intVal = i;
                    break;
                case eValueType.Hex:
                    // HexNumber accepts hex digits only, without a 0x prefix: "FF" gives 255.
                    int.TryParse(str, System.Globalization.NumberStyles.HexNumber, null, out i);
                    this.intVal = i;
                    break;
                case eValueType.Binary:
                    uint val;
                    // The success flag is not checked. On an invalid character the value keeps the
                    // bits read so far from the right, so "1x1" gives 1.
                    this.BinaryAsciiToHex(str, out val);
                    this.intVal = (int)val;
                    break;
            }
            EnforceValueBounds();
        }


        /// <summary>
        /// Reads the string right to left and sets bit n for a '1' in the nth place from the end,
        /// so "101" gives 5. Returns false at the first character other than 0 or 1.
        /// </summary>
        private bool BinaryAsciiToHex(string str, out uint value)
        {
            value = 0;
            int placeIndex = 0;
            for (int i = str.Length - 1; i >= 0; i--)
            {
                switch (str[i])
                {
                    case '0':
                        placeIndex++;
                        break;
                    case '1':
                        value = value | (uint)(1 << placeIndex);
                        placeIndex++;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies any pending text, adds the increment and clamps: at a maximum of 5 with a step
        /// of 1, 5 becomes 6 and then 5 again.
        /// </summary>
        public void IncValue()
        {
            if (valueType == eValueType.Float)
            {
                ToValueFloat();
                this.floatVal += floatInc;
                EnforceValueBounds();
            }
            else
            {
                ToValueInt();
                this.intVal += this.intInc;
                EnforceValueBounds();
            }
        }

        /// <summary>
        /// Mirror of IncValue: applies pending text, subtracts the increment, then clamps, so this
        /// path never leaves the value below the minimum.
        /// </summary>
        public void DecValue()
        {
            if (valueType == eValueType.Float)
            {
                ToValueFloat();
                this.floatVal -= floatInc;
                EnforceValueBounds();
            }
            else
            {
                ToValueInt();
                this.intVal -= this.intInc;
                EnforceValueBounds();
            }
        }

        /// <summary>
        /// The flag is cleared before parsing, so the pending text is applied only once; a null
        /// pending string is parsed as empty.
        /// </summary>
        internal int ToValueInt()
        {
            if (this.valueNeedsToBeUpdatedFromString)
            {
                this.valueNeedsToBeUpdatedFromString = false;
                this.ToValue(this.pendingValueString ?? string.Empty);
            }
            return this.intVal;
        }

        /// <summary>
        /// Float counterpart of ToValueInt, with the same one-time application of pending text.
        /// </summary>
        internal double ToValueFloat()
        {
            if (this.valueNeedsToBeUpdatedFromString)
            {
                this.valueNeedsToBeUpdatedFromString = false;
                this.ToValue(this.pendingValueString ?? string.Empty);
            }
            return this.floatVal;
        }

        /// <summary>
        /// Stores the value without clamping and without clearing any pending text.
        /// </summary>
        internal void SetValue(int value)
        {
            this.intVal = value;
        }
        /// <summary>
        /// The float is widened to the stored double; no clamping is done.
        /// </summary>
        internal void SetValue(float value)
        {
            this.floatVal = value;
        }
        internal void SetValue(double value)
        {
            this.floatVal = value;
        }
    }
}
