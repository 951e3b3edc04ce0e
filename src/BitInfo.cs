using System;
using System.Drawing;

namespace AlraVio
{
    ///<summary>
    /// One bit field of a register
    /// </summary>
    public class BitInfo
    {
        ///<summary>
        /// Name of the bit field
        /// </summary>
        public string Name;

        ///<summary>
        /// Number of bits in the field
        /// </summary>
        public int Span;

        ///<summary>
        /// "Yes" marks the field read only
        /// </summary>
        public string ReadOnly;

        /// <summary>
        /// Field contents, kept in step with the register value by ValueToBits.
        /// </summary>
        internal UInt32 Value = 0;

        internal bool Highlight;

        internal bool Editing;

        internal eBitFormat bitFormat;

        internal Rectangle ValueRectangle;
    }
}
