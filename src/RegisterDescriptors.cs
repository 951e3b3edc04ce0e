using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.ComponentModel;
using System.Drawing;

namespace AlraVio
{
    ///<summary>
    /// Contains Register Descriptors
    /// </summary>
    public class RegisterDescriptors
    {
        ///<summary>
        /// List of register descriptions
        /// </summary>            
        public List<Register> RegisterDescriptions;
    }

    ///<summary>
    /// Contains all information about a register
    /// </summary>
    public class Register
    {
        ///<summary>
        /// Name of Register
        /// </summary>
        public string Name;

        ///<summary>
        /// Definition Read Only
        /// </summary>
        public string ReadOnly;

        ///<summary>
        /// Definition Write Only
        /// </summary>
        public string WriteOnly;

        ///<summary>
        /// Number of Bits in Register
        /// </summary>
        public int BitLength;

        ///<summary>
        /// Description of Register
        /// </summary>
        public string Description;
        ///<summary>
        /// Contains register bit information
        /// </summary>
        public List<BitInfo> BitInfo;

        /// <summary>
        /// List all Bit Descriptions
        /// </summary>
        public List<BitDescription> BitDescriptions;

        /// <summary>
        /// Raw register contents, kept in step with the bit list by ValueToBits.
        /// </summary>
        internal UInt32 Value = 0;

        internal RectangleF ValueRectangle;
        
        /// <summary>
        /// Register Index 
        /// </summary>
        public string RegIndex;


        /// <summary>
        /// Parent Control
        /// </summary>
        internal DalvaTix parent;

        /// <summary>
        /// Sets the Value of a register, will propogate a write to the parent control
        /// </summary>
        /// <param name="Value">Register Value to be written</param>
        /// <param name="NoCallBack">Determines if Callback should be called</param>
        public void SetValue(UInt32 Value, bool NoCallBack)
        {
            this.Value = Value;
            RegisterControl.ValueToBits(this);
            if (!NoCallBack) 
            {
                // Runs only after the bits reflect the new value, so the parent sees a consistent
                // register during the callback.
                parent.WriteRegisterCallback(ConvertRegIndex.Convert(RegIndex), ref this.Value);
                // The callback takes the value by ref and may change it; the parameter still holds
                // the requested value, so a difference means the bits must be rebuilt from the
                // adjusted value.
                if (Value != this.Value)
                {
                    RegisterControl.ValueToBits(this);
                }
            }
            // Repaint happens whether or not the callback ran, so a silent update still shows on
            // screen.
            parent.Invalidate();
        }

        /// <summary>
        /// Get Value of Register
        /// </summary>
        /// <returns>Register Value</returns>
        public UInt32 GetValue()
        {
            return (Value);
        }
    }


    ///<summary>
    /// Convert Register Indices
    /// </summary>
    public class ConvertRegIndex
    {
        /// <summary>
        /// Converts RegIndex to int
        /// </summary>
        /// <param name="str">String to convert</param>
        /// <returns>Converted int</returns>
        public static int Convert(String str)
        {
            // Returned unchanged when parsing fails.
            int index = 0;
            if (str.Contains("0x"))
            {
                // The two characters after the prefix are skipped only when "0x" sits at the
                // start; a prefix elsewhere yields a failed parse.
                int.TryParse(str.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out index);
            }
            else
            {
                // Plain text is parsed as decimal, so "10" gives 10 while "0x10" gives 16.
                int.TryParse(str, out index);
            }
            // A failed parse leaves index at 0, so unreadable text maps to 0 rather than raising
            // an error.
            return (index);
        }
    }


    ///<summary>
    /// Bit Descriptions
    /// </summary>
    public class BitDescription
    {
        /// <summary>
        /// Contains Index of Register the Description relates to
        /// </summary>
        public string Index;

        /// <summary>
        /// Determines If Read Only
        /// </summary>
        public string ReadOnly;

        ///<summary>
        /// Define Type of Register
        /// </summary>
        public string Type;

        /// <summary>
        /// Contains Bit Description Name
        /// </summary>
        public string Name;

        /// <summary>
        /// Default Reset Value
        /// </summary>
        public string ResetValue;

        /// <summary>
        /// Contains List of Descriptions per bit
        /// </summary>
        public List<string> Description;
    }
}
