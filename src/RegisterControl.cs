/*
 * Draws one register into an off-screen bitmap that OnPaint copies to the screen: a title box,
 * rows of bit numbers with named field cells, and an optional table of field descriptions.
 * ValueToBits splits the register value into BitInfo fields from the top bit down, and BitsToValue
 * rebuilds the value after a field changes. A left click on a field either toggles a single bit or
 * opens a TextBox over it. Enter, a further click, scrolling or leaving the control all commit the
 * edit through CheckForFinishEditingValue, which writes through the callback and reports the
 * result to DalvaTixParent. A right click opens a menu that switches a field between hex, binary
 * and decimal display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AlraVio
{
    /// <summary>
    /// Shows one Register. Field rectangles are recorded while painting in unscrolled bitmap
    /// coordinates and hit-tested after adding scrollYOffset. Edits are written through
    /// _WriteRegister and passed on to DalvaTixParent.updateudNewValue.
    /// </summary>
    public class RegisterControl : UserControl
    {
        /// <summary>
        /// Off-screen buffer that OnPaint draws into. CreateMemoryBitmap keeps it at the control's
        /// width minus the scroll bar and at its full height.
        /// </summary>
        Bitmap memBitmap;
        public VScrollBar scrollBar;
        /// <summary>
        /// Set to 14 in the constructor. OnPaint also subtracts it from Width when it sizes the
        /// register area.
        /// </summary>
        int SCROLLBAR_WIDTH;
        private Font bitNumberFont;
        private Font bitValueFont;
        private Font bitNameFont;
        private Font bitDescFont;
        private Font bitFormatHintFont;

        SolidBrush brushText;
        SolidBrush brushDescBackground;

        SolidBrush brushFullBackground;
        SolidBrush valueFormatHintBrush;
        /// <summary>
        /// Content height measured by the last paint, used as the scroll bar Maximum. It stays 0
        /// until the first paint finishes, so that first paint is drawn without a scroll
        /// translation.
        /// </summary>
        int totalHeight;
        /// <summary>
        /// Minus the scroll position used by the last paint. Hit tests and invalidations add it to
        /// the stored field rectangles to get on-screen positions.
        /// </summary>
        int scrollYOffset;
        Font largeFont;
        Font mediumFont;


        Color frameColor;
        Pen framePen;

        SolidBrush valueNormalBackground;
        SolidBrush valueSelectedBackground;
        Color titleBackgroundColor;
        SolidBrush titleBackgroundBrush;
        SolidBrush bitNumberBackgroundBrush;
        Color mouseHoverColor;

        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem hexMenuItem;
        private ToolStripMenuItem BinaryMenuItem;
        private ToolStripMenuItem decimalMenuItem;


        /// <summary>
        /// The callback takes the register value by ref, so after the call the register may hold a
        /// different value from the one written. Both write paths compare before and after to catch
        /// this.
        /// </summary>
        WriteRegisterCB _WriteRegister;
        public WriteRegisterCB WriteRegisterCallback
        {
            get
            {
                return _WriteRegister;
            }
            set
            {
                _WriteRegister = value;
            }
        }


        SendAllRegistersCB _SendAllRegisters;
        public SendAllRegistersCB SendAllRegisters
        {
            get
            {
                return _SendAllRegisters;
            }
            set
            {
                _SendAllRegisters = value;
            }
        }


        GetRegisterCB _GetRegister;
        public GetRegisterCB GetRegisterCallback
        {
            get
            {
                return _GetRegister;
            }
            set
            {
                _GetRegister = value;
            }
        }

        ReadRegisterCB _ReadRegister;
        public ReadRegisterCB ReadRegisterCallback
        {
            get
            {
                return _ReadRegister;
            }
            set
            {
                _ReadRegister = value;
            }
        }

        /// <summary>
        /// Null until DisplayRegister is called; while it is null, OnPaint and the mouse handlers
        /// return at once.
        /// </summary>
        Register currentRegister = null;

        /// <summary>
        /// Exists only while a field is being edited. A new one is created for each edit and
        /// disposed when the edit is committed.
        /// </summary>
        TextBox textBox = null;
        /// <summary>
        /// Set when a TextBox opens over a field and cleared by CheckForFinishEditingValue;
        /// non-null means an edit is pending.
        /// </summary>
        BitInfo bitInfoEditing = null;
        /// <summary>
        /// Field under the last right click; the format menu handlers change this field.
        /// </summary>
        BitInfo bitInfoRightClick = null;

        private IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first, so the format menu exists before anything else.
        /// brushText copies ForeColor once here, so a later ForeColor change does not reach the
        /// drawn text.
        /// </summary>
        public RegisterControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();

            brushText = new SolidBrush(this.ForeColor);
            frameColor = SystemColors.InactiveBorder;
            framePen = new Pen(frameColor, 2.0f);

            titleBackgroundColor = SystemColors.Control;
            titleBackgroundBrush = new SolidBrush(titleBackgroundColor);

            brushFullBackground = new SolidBrush(SystemColors.Window);

            brushDescBackground = new SolidBrush(Color.White);

            bitNumberBackgroundBrush = new SolidBrush(SystemColors.ControlDark);

            valueNormalBackground = new SolidBrush(SystemColors.Window);
            valueSelectedBackground = new SolidBrush(SystemColors.ActiveBorder);
            valueFormatHintBrush = new SolidBrush(SystemColors.ActiveBorder);

            largeFont = new Font("Microsoft Sans Serif", 12.0f, FontStyle.Regular);
            mediumFont = new Font("Microsoft Sans Serif", 10.0f, FontStyle.Italic);
            bitNameFont = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular);
            bitDescFont = new Font("Microsoft Sans Serif", 6.5f, FontStyle.Regular);
            bitNumberFont = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular);
            bitValueFont = new Font("Microsoft Sans Serif", 10.0f, FontStyle.Regular);
            bitFormatHintFont = new Font("Microsoft Sans Serif", 7.0f, FontStyle.Regular);

            SCROLLBAR_WIDTH = 14;
            // The scroll bar is a child control with a placeholder range. CreateMemoryBitmap moves
            // it to the right edge, and OnPaint sets its real range.
            scrollBar = new VScrollBar();
            scrollBar.Value = 0;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 100;
            scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);
            this.Controls.Add(scrollBar);
            totalHeight = 0;


            mouseHoverColor = Color.FromArgb(173, 245, 173);

        }

        /// <summary>
        /// Scrolling moves the painted fields but not an open TextBox, so any pending edit is
        /// committed before the repaint.
        /// </summary>
        private void scrollBar_ValueChanged(object sender, EventArgs e)
        {
            CheckForFinishEditingValue();
            Invalidate();
        }

        /// <summary>
        /// Writes exactly span characters, most significant first. The mask stays on bit span-1
        /// while val shifts left under it, so bits above span never reach the mask. Example: val 5,
        /// span 4 gives 0, 1, 0, 1, which is "0101".
        /// </summary>
        private string HexToBinaryAscii(uint val, int span)
        {
            StringBuilder sb = new StringBuilder();
            uint bits = (uint)(1 << span - 1);

            for (int i = 0; i < span; i++)
            {
                if ((val & bits) == bits)
                {
                    sb.Append('1');
                }
                else
                {
                    sb.Append('0');
                }
                val = val << 1;
            }
            return sb.ToString();
        }


        /// <summary>
        /// Example: span 5 in hex uses "X2", so 31 becomes "1Fh". Span 8 in decimal uses "D2", so 5
        /// becomes "05d" and 255 stays "255d". Binary always has span digits. The suffix is left
        /// off for TextBox text and for the TextBox length limit.
        /// </summary>
        private string FormatValue(uint value, int span, eBitFormat bitFormat, bool omitTypeCharacter)
        {
            // Span divided by 4, rounded up. It is the hex digit count and also the minimum digit
            // count for decimal.
            int charCount = span / 4;
            if (span % 4 != 0)
                charCount++;

            switch (bitFormat)
            {
                case eBitFormat.eBinary: return HexToBinaryAscii(value, span) + (omitTypeCharacter ? "" : "b");
                case eBitFormat.eDec: return value.ToString("D" + charCount.ToString()) + (omitTypeCharacter ? "" : "d");
                case eBitFormat.eHex: default: return value.ToString("X" + charCount.ToString()) + (omitTypeCharacter ? "" : "h");
            }
        }

        /// <summary>
        /// Reads from right to left, with the last character as bit 0, so "101" gives 5. Any
        /// character other than 0 or 1, including a space, fails. An empty string succeeds with 0.
        /// </summary>
        private bool BinaryAsciiToHex(string str, out uint value)
        { 
            value = 0;
            int nBit = 0;

            for (int i = str.Length - 1; i >= 0; i--)
            {
                
                switch (str[i])
                {
                    case '0': nBit++; break;
                    case '1':
                        value |= ((uint)(1 << nBit));
                        nBit++;
                        break;
                    default: 
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Shows a message and returns null for text that doesn't parse. Hex input must be bare
        /// digits, so a "0x" prefix or "h" suffix is rejected. The result isn't limited to Span
        /// here.
        /// </summary>
        private uint? ParseFormat(string str, int span, eBitFormat bitFormat)
        {
            uint r;
            switch (bitFormat)
            {
                case eBitFormat.eBinary:
                    if (!BinaryAsciiToHex(str, out r))
                    {
                        MessageBox.Show("'" + str + "' is an Invalid Binary Number");
                        return null;
                    }
                    return r;

                case eBitFormat.eDec: 
                    
                    if (!uint.TryParse(str, out r))
                    {
                        MessageBox.Show("'" + str + "' is an Invalid Decimal Number");
                        return null;
                    }
                    return r;
                    
                case eBitFormat.eHex:
                    if (!uint.TryParse(str, NumberStyles.HexNumber, null, out r))
                    {
                        MessageBox.Show("'" + str + "' is an Invalid Hex Number");
                        return null;
                    }
                    return r;
                    
                // For a format outside the three, the text is ignored and 0 is returned, so the
                // field becomes 0.
                default: return 0;
            }
        }

        /// <summary>
        /// Fields are taken in list order from the register's top bit down. The start is bit 7, 15
        /// or 23 for an 8, 16 or 24 bit register, and bit 31 for any other length. Example:
        /// BitLength 8, spans 3 and 5, value 0xA5 (10100101): the first field gets 101 = 5 and the
        /// second gets 00101 = 5.
        /// </summary>
        public static void ValueToBits(Register currentRegister)
        {
            uint value = currentRegister.Value;
            uint bits = 0x80000000;

            if (currentRegister.BitLength == 8) bits = 0x80;
            if (currentRegister.BitLength == 16) bits = 0x8000;
            if (currentRegister.BitLength == 24) bits = 0x800000;

            uint span_bits;
            foreach (BitInfo bitInfo in currentRegister.BitInfo)
            {
                // span_bits walks down the field from its top bit while bits walks down the
                // register, one step each per bit. This is why fields must be listed from most to
                // least significant.
                span_bits = (uint)(1 << (bitInfo.Span - 1));
                bitInfo.Value = 0;

                for (int i = 0; i < bitInfo.Span; i++)
                {
                    if ((value & bits) == bits)
                    {
                        bitInfo.Value |= span_bits;
                    }
                    span_bits >>= 1;
                    bits >>= 1;
                }
            }
        }

        /// <summary>
        /// Pairs BitInfo[i] with BitDescriptions[i] by position, so there must be at least as many
        /// descriptions as fields. ResetValue is read by ConvertRegIndex.Convert, as hex with a
        /// "0x" prefix (the form Save writes) or else as decimal; unreadable text gives 0.
        /// </summary>
        public static void DefaultBits(Register currentRegister)
        {
            for (int i = 0; i < currentRegister.BitInfo.Count; i++)
            {
                currentRegister.BitInfo[i].Value = (uint)ConvertRegIndex.Convert(currentRegister.BitDescriptions[i].ResetValue);
            }
        }
        /// <summary>
        /// Reverses ValueToBits: fields are packed from the top bit down, and register bits that no
        /// field covers stay 0. Only the low Span bits of each field value are read. For example,
        /// 999 (0x3E7) in an 8-bit field adds only 0xE7, which is 231.
        /// </summary>
        public static void BitsToValue(Register currentRegister)
        {
            uint value = 0;
            uint bits = 0x80000000;

            if (currentRegister.BitLength == 8) bits = 0x80;
            if (currentRegister.BitLength == 16) bits = 0x8000;
            if (currentRegister.BitLength == 24) bits = 0x800000;

            uint span_bits;
            foreach (BitInfo bitInfo in currentRegister.BitInfo)
            {
                span_bits = (uint)(1 << (bitInfo.Span - 1));

                for (int i = 0; i < bitInfo.Span; i++)
                {
                    if ((bitInfo.Value & span_bits) == span_bits)
                    {
                        value |= bits;
                    }
                    span_bits >>= 1;
                    bits >>= 1;
                }
            }
            currentRegister.Value = value;
        }

        /// <summary>
        /// Layout is fixed. REG_WIDTH is the control width less 39 pixels of margins and scroll
        /// bar, and each bit column is one eighth of it. At the default width of 650, REG_WIDTH is
        /// 611 and BIT_WIDTH is 76, and the last bit cell of a row takes the 3 leftover pixels.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (currentRegister == null)
                return;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            int REG_WIDTH = (this.Width - 15 - SCROLLBAR_WIDTH - 10);
            int BIT_WIDTH = REG_WIDTH / 8;

            // Bit-number cells are 15 pixels high. Field cells are a 45-pixel name area above a
            // 30-pixel value area. BIT_DESC_HEIGHT is recomputed for each description row.
            int BIT_HEIGHT = 15;
            int BIT_DESC_HEIGHT = 150;

            int BIT_NAME_HEIGHT = 45;
            int BIT_VALUE_HEIGHT = 30;

            Rectangle rect;
            RectangleF rectF;
            SolidBrush brush;

            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Alignment = StringAlignment.Near;

            Point point = new Point();
            SizeF size;
            string str;

            // Every drawing call below goes to memBitmap. The screen only receives the finished
            // image at the end.
            Graphics gfxRegister = Graphics.FromImage(CreateMemoryBitmap());
            rectF = new RectangleF(0.0f, 0.0f, this.Width, this.Height);
            gfxRegister.FillRectangle(brushFullBackground, rectF);

            // The scroll position is applied only once a paint has measured the content. Until
            // then scrollYOffset keeps its earlier value.
            if (totalHeight != 0)
            {
                gfxRegister.TranslateTransform(0, -scrollBar.Value);
                scrollYOffset = -scrollBar.Value;
            }

            // Title box, 80 pixels high and 10 from the top. The field rows start at its bottom
            // edge, at y 90 before scrolling.
            rect = new Rectangle(15, 10, REG_WIDTH, 80);

            int x_left = rect.X;
            int y = rect.Bottom;

            gfxRegister.FillRectangle(titleBackgroundBrush, rect);
            gfxRegister.DrawRectangle(framePen, rect);

            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Alignment = StringAlignment.Near;
            point.Y = 45;
            str = currentRegister.Description;

            point.X = 35;
            size = gfxRegister.MeasureString(str, largeFont);
            rectF = new RectangleF(point.X, point.Y, size.Width, size.Height);
            gfxRegister.DrawString(str, largeFont, brushText, rectF, stringFormat);

            // ReadOnly is a text flag. Only "yes", in any letter case, counts; a null flag means
            // writable.
            if (currentRegister.ReadOnly != null)
            {
                if (currentRegister.ReadOnly.ToUpper() == "YES")
                {
                    str = "Read Only";
                    point.X = REG_WIDTH - 2 * (REG_WIDTH / 4);
                    size = gfxRegister.MeasureString(str, largeFont);
                    rectF = new RectangleF(point.X, point.Y, size.Width, size.Height);
                    gfxRegister.DrawString(str, largeFont, brushText, rectF, stringFormat);
                }
            }
            str = "Index: ";
            point.X = REG_WIDTH - REG_WIDTH / 4;
            size = gfxRegister.MeasureString(str, largeFont);
            rectF = new RectangleF(point.X, point.Y, size.Width, size.Height);
            gfxRegister.DrawString(str, largeFont, brushText, rectF, stringFormat);

            // Bit numbers count down from the top bit and carry on across rows.
            int bitPos = currentRegister.BitLength - 1;
            int numRows = 4;
            uint regIndex = 0;
            // A "0x" prefix means hex; if the digits after it don't parse, regIndex stays 0. Any
            // other text goes to Convert.ToUInt32 as decimal.
            if (currentRegister.RegIndex.StartsWith("0x"))
            {
                
                uint.TryParse(currentRegister.RegIndex.Substring(2), NumberStyles.AllowHexSpecifier, null, out regIndex);
            }
            else
            {
                regIndex = Convert.ToUInt32(currentRegister.RegIndex);
            }
            // Eight bits are drawn per row, numbered top-down from bit BitLength - 1: 8, 16 and 24
            // bits get 1, 2 and 3 rows, anything else 4.
            if (currentRegister.BitLength == 8) numRows = 1;
            if (currentRegister.BitLength == 16) numRows = 2;
            if (currentRegister.BitLength == 24) numRows = 3;
            
            // Example: index 26 is shown as "26d  001Ah".
            str = regIndex.ToString() + "d  " + regIndex.ToString("X4") + "h";

            point.X += (int)size.Width + 1;
            size = gfxRegister.MeasureString(str, largeFont);
            rectF = new RectangleF(point.X, point.Y, size.Width, size.Height);
            gfxRegister.DrawString(str, largeFont, brushText, rectF, stringFormat);

            // The register's ValueRectangle is the area of this index text.
            // CheckForFinishEditingValue invalidates it after an edit.
            currentRegister.ValueRectangle = rectF;


            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Center;

            int yOffset = y;
            int x_Index = 0;

            // x_Index moves through this array across all rows. The fields must therefore cover
            // numRows times 8 bit positions, in order.
            BitInfo[] info = currentRegister.BitInfo.ToArray();

            for (int row = 0; row < numRows; row++)
            {
                int width = 0;
                int bottom = 0;

                // Eight bit-number cells per row. width adds up the cell widths so the eighth cell
                // can be stretched to the end of REG_WIDTH.
                for (int i = 0; i < 8; i++)
                {
                    rect = new Rectangle(x_left + i * BIT_WIDTH, yOffset, BIT_WIDTH, BIT_HEIGHT);
                    width += rect.Width;
                    if (i == 7)
                    {
                        rect.Width += (REG_WIDTH - width);
                    }

                    gfxRegister.FillRectangle(bitNumberBackgroundBrush, rect);
                    gfxRegister.DrawRectangle(framePen, rect);
                    gfxRegister.DrawString(bitPos.ToString(), bitNumberFont, brushText, rect, stringFormat);

                    bottom = rect.Bottom;

                    bitPos--;
                }
                yOffset = bottom;

                // x counts the bit columns used in this row. It advances by each field's Span
                // until eight are filled, so a field wider than the rest of the row ends that row.
                int x = 0;
                width = 0;
                while(x < 8)
                {
                    rect = new Rectangle(x_left + (x) * BIT_WIDTH, yOffset, BIT_WIDTH * info[x_Index].Span, BIT_NAME_HEIGHT + BIT_VALUE_HEIGHT);

                    width += BIT_WIDTH * info[x_Index].Span;

                    
                    // Example at REG_WIDTH 611: seven columns give 532 + 60 = 592, which is not
                    // more than 611, but eight give 608 + 60. So in practice the field that fills
                    // the row gets its frame drawn across the whole row.
                    if ((width + 60) > REG_WIDTH)
                    {
                        rect = new Rectangle(x_left, yOffset, REG_WIDTH, BIT_NAME_HEIGHT + BIT_VALUE_HEIGHT);
                    }

                    gfxRegister.DrawRectangle(framePen, rect);


                    // The name area is the top 45 pixels of the field and the value area is the 30
                    // below. Each is inset by 5 pixels on every side.
                    Rectangle rectName = new Rectangle(x_left + x * BIT_WIDTH, yOffset, BIT_WIDTH * info[x_Index].Span, BIT_NAME_HEIGHT);

                    rectName.Inflate(-5, -5);


                    gfxRegister.DrawString(info[x_Index].Name, bitNameFont, brushText, rectName, stringFormat);

                    Rectangle rectValue = new Rectangle(x_left + x * BIT_WIDTH, yOffset+ BIT_NAME_HEIGHT, BIT_WIDTH * info[x_Index].Span, BIT_VALUE_HEIGHT);

                    bottom = rectValue.Bottom;

                    rectValue.Inflate(-5, -5);

                    // A hovered or edited field gets a 12-pixel format tab just above its value
                    // box. This is why hover and edit invalidations reach 20 pixels above the
                    // stored rectangle.
                    if (info[x_Index].Highlight || info[x_Index].Editing)
                    {
                        brush = valueSelectedBackground;
                        Rectangle formatTabRect = new Rectangle(rectValue.X, rectValue.Y - 12, 25, 12);
                        gfxRegister.FillRectangle(valueFormatHintBrush, formatTabRect);

                        str = "Hex";
                        if (info[x_Index].bitFormat == eBitFormat.eBinary) str = "Bin";
                        if (info[x_Index].bitFormat == eBitFormat.eDec) str = "Dec";

                        stringFormat.LineAlignment = StringAlignment.Near;
                        stringFormat.Alignment = StringAlignment.Near;
                        gfxRegister.DrawString(str, bitFormatHintFont, brushText, formatTabRect, stringFormat);
                        stringFormat.LineAlignment = StringAlignment.Center;
                        stringFormat.Alignment = StringAlignment.Center;
                        using (Pen activePen = new Pen(SystemColors.ActiveBorder))
                            gfxRegister.DrawRectangle(activePen, rectValue);
                    }
                    else
                        brush = valueNormalBackground;

                    // Stored without the scroll offset, because the graphics translation is not
                    // part of it. Hit tests and TextBox placement use this rectangle.
                    info[x_Index].ValueRectangle = rectValue;

                    gfxRegister.FillRectangle(brush, rectValue);

                    // Values are drawn with their type suffix, such as "0101b" or "1Fh".
                    gfxRegister.DrawString(FormatValue(info[x_Index].Value, info[x_Index].Span, info[x_Index].bitFormat, false), bitValueFont, brushText, rectValue, stringFormat);

                    x += info[x_Index].Span;
                    x_Index++;
                }

                yOffset = bottom;
            }
             
            y = yOffset;

            // The table columns take 2, 1, 3, 1 and 6 thirteenths of REG_WIDTH. Together they fill
            // the width, apart from integer rounding.
            if (currentRegister.BitDescriptions.Count != 0)
            {
                int BIT_INDEX_WIDTH = (REG_WIDTH * 2) / 13;
                int BIT_TYPE_WIDTH = REG_WIDTH / 13;
                int BIT_NAME_WIDTH = (REG_WIDTH * 3) / 13;
                int BIT_RESET_WIDTH = REG_WIDTH / 13;
                int BIT_DESC_WIDTH = (REG_WIDTH * 6) / 13;
                int BIT_ROW_HEIGHT = 50;

                // A blank gap one header-row high separates the field rows from the table.
                y += BIT_ROW_HEIGHT;

                int xLeft = x_left;

                rect = new Rectangle(xLeft, y, BIT_INDEX_WIDTH, BIT_ROW_HEIGHT);
                xLeft += BIT_INDEX_WIDTH;
                gfxRegister.FillRectangle(titleBackgroundBrush, rect);
                gfxRegister.DrawRectangle(framePen, rect);
                gfxRegister.DrawString("Index", mediumFont, brushText, rect, stringFormat);

                rect = new Rectangle(xLeft, y, BIT_TYPE_WIDTH, BIT_ROW_HEIGHT);
                xLeft += BIT_TYPE_WIDTH;
                gfxRegister.FillRectangle(titleBackgroundBrush, rect);
                gfxRegister.DrawRectangle(framePen, rect);
                gfxRegister.DrawString("Type", mediumFont, brushText, rect, stringFormat);

                rect = new Rectangle(xLeft, y, BIT_NAME_WIDTH, BIT_ROW_HEIGHT);
                xLeft += BIT_NAME_WIDTH;
                gfxRegister.FillRectangle(titleBackgroundBrush, rect);
                gfxRegister.DrawRectangle(framePen, rect);
                gfxRegister.DrawString("Name", mediumFont, brushText, rect, stringFormat);

                rect = new Rectangle(xLeft, y, BIT_RESET_WIDTH, BIT_ROW_HEIGHT);
                xLeft += BIT_RESET_WIDTH;
                gfxRegister.FillRectangle(titleBackgroundBrush, rect);
                gfxRegister.DrawRectangle(framePen, rect);
                gfxRegister.DrawString("Reset", mediumFont, brushText, rect, stringFormat);

                rect = new Rectangle(xLeft, y, BIT_DESC_WIDTH, BIT_ROW_HEIGHT);
                xLeft += BIT_DESC_WIDTH;
                gfxRegister.FillRectangle(titleBackgroundBrush, rect);
                gfxRegister.DrawRectangle(framePen, rect);
                gfxRegister.DrawString("Description", mediumFont, brushText, rect, stringFormat);

                rect = new Rectangle(xLeft, y, BIT_DESC_WIDTH, BIT_ROW_HEIGHT);
                y += BIT_ROW_HEIGHT;

                foreach (BitDescription desc in currentRegister.BitDescriptions)
                {
                    string sDesc = string.Empty;

                    // Description lines are joined with CRLF, and each is indented by two spaces.
                    foreach (string s in desc.Description)
                    {
                        if (sDesc.Length > 0)
                            sDesc += "\r\n";
                        sDesc += "  " + s;
                    }

                    // After the header, xLeft lies past the right edge. Only this rectangle's
                    // width matters, because it sets the wrap width for measuring.
                    Rectangle rectDesc = new Rectangle(xLeft, y, BIT_DESC_WIDTH, BIT_DESC_HEIGHT);

                    SizeF sizeD = gfxRegister.MeasureString(sDesc, bitDescFont, rectDesc.Width);

                    // Each row is as high as the wrapped description plus 50 pixels, so longer
                    // descriptions make taller rows.
                    BIT_DESC_HEIGHT = (int)sizeD.Height + 50;

                    xLeft = x_left;

                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Center;
                    rect = new Rectangle(xLeft, y, BIT_INDEX_WIDTH, BIT_DESC_HEIGHT);
                    xLeft += BIT_INDEX_WIDTH;
                    gfxRegister.FillRectangle(brushDescBackground, rect);
                    gfxRegister.DrawRectangle(framePen, rect);
                    gfxRegister.DrawString(desc.Index, bitNameFont, brushText, rect, stringFormat);

                    rect = new Rectangle(xLeft, y, BIT_TYPE_WIDTH, BIT_DESC_HEIGHT);
                    xLeft += BIT_TYPE_WIDTH;
                    gfxRegister.FillRectangle(brushDescBackground, rect);
                    gfxRegister.DrawRectangle(framePen, rect);
                    gfxRegister.DrawString(desc.Type, bitNameFont, brushText, rect, stringFormat);

                    rect = new Rectangle(xLeft, y, BIT_NAME_WIDTH, BIT_DESC_HEIGHT);
                    xLeft += BIT_NAME_WIDTH;
                    gfxRegister.FillRectangle(brushDescBackground, rect);
                    gfxRegister.DrawRectangle(framePen, rect);
                    gfxRegister.DrawString(desc.Name, bitNameFont, brushText, rect, stringFormat);

                    rect = new Rectangle(xLeft, y, BIT_RESET_WIDTH, BIT_DESC_HEIGHT);
                    xLeft += BIT_RESET_WIDTH;
                    gfxRegister.FillRectangle(brushDescBackground, rect);
                    gfxRegister.DrawRectangle(framePen, rect);
                    gfxRegister.DrawString(desc.ResetValue, bitNameFont, brushText, rect, stringFormat);

                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.Alignment = StringAlignment.Near;
                    rect = new Rectangle(xLeft, y, BIT_DESC_WIDTH, BIT_DESC_HEIGHT);
                    xLeft += BIT_DESC_WIDTH;
                    gfxRegister.FillRectangle(brushDescBackground, rect);
                    gfxRegister.DrawRectangle(framePen, rect);
                    gfxRegister.DrawString(sDesc, bitDescFont, brushText, rect, stringFormat);


                    y += BIT_DESC_HEIGHT;
                }
            }
            // The bottom of the last drawn part becomes the scroll range. A page step is a tenth
            // of it and a line step a twentieth; for example, 1000 pixels give 100 and 50.
            totalHeight = y;
            scrollBar.Maximum = totalHeight;
            scrollBar.LargeChange = scrollBar.Maximum / 10;
            scrollBar.SmallChange = scrollBar.Maximum / 20;

            e.Graphics.DrawImage(memBitmap, 0, 0);
            gfxRegister.Dispose();
            stringFormat.Dispose();
        }

        private Bitmap CreateMemoryBitmap()
        {
            // The bitmap is rebuilt only when the control's size changes; the old one is disposed
            // first. The scroll bar is moved to the right edge at the same time.
            if (memBitmap == null || memBitmap.Width != this.Width - SCROLLBAR_WIDTH || memBitmap.Height != Height)
            {
                if (memBitmap != null)
                    memBitmap.Dispose();
                memBitmap = new Bitmap(this.Width - SCROLLBAR_WIDTH, this.Height);

                scrollBar.Left = this.Width - SCROLLBAR_WIDTH;
                scrollBar.Top = 0;
                scrollBar.Width = SCROLLBAR_WIDTH;
                scrollBar.Height = this.Height;
            }
            return memBitmap;
        }

        /// <summary>
        /// Hover highlighting is off while a TextBox is open. Each stored rectangle is shifted by
        /// scrollYOffset to match the mouse position. An area is invalidated only when a field's
        /// highlight state changes, and it reaches 20 pixels up to cover the format tab.
        /// </summary>
        private void UserControl1_MouseMove(object sender, MouseEventArgs e)
        {
            if (currentRegister == null || bitInfoEditing != null)
                return;

            foreach (BitInfo bitInfo in currentRegister.BitInfo)
            {
                Rectangle rect = bitInfo.ValueRectangle;
                rect.Offset(0, scrollYOffset);
                if (rect.Contains(e.Location))
                {
                    Rectangle r = new Rectangle(rect.X, rect.Y - 20, rect.Width, rect.Height + 20);
                    if (!bitInfo.Highlight)
                        this.Invalidate(r);
                    bitInfo.Highlight = true;
                }
                else
                {
                    Rectangle r = new Rectangle(rect.X, rect.Y - 20, rect.Width, rect.Height + 20);
                    if (bitInfo.Highlight)
                        this.Invalidate(r);
                    bitInfo.Highlight = false;
                }
            }
        }

        /// <summary>
        /// Skipped when ConvertRegIndex.Convert gives a negative index. Otherwise the value read
        /// back is split into fields and highlights and edits are cleared. Fields narrower than 8
        /// bits switch to binary display, and the view scrolls to the top.
        /// </summary>
        public void ReadFromCurrentRegister()
        {
            if (ConvertRegIndex.Convert(currentRegister.RegIndex) > -1)
            {
                currentRegister.Value = _ReadRegister(ConvertRegIndex.Convert(currentRegister.RegIndex));
                ValueToBits(currentRegister);
                foreach (BitInfo bitInfo in currentRegister.BitInfo)
                {
                    bitInfo.Highlight = false;
                    bitInfo.Editing = false;
                    if (bitInfo.Span < 8) bitInfo.bitFormat = eBitFormat.eBinary;
                }
                scrollBar.Value = 0;
                Invalidate();
            }
        }

        /// <summary>
        /// NoCallBack is passed on to SetValue unchanged. DisplayRegister then redisplays the
        /// register, which also resets field formats and scrolls to the top.
        /// </summary>
        public void WriteToCurrentRegister(uint value, bool NoCallBack)
        {
            if (ConvertRegIndex.Convert(currentRegister.RegIndex) > -1)
            {
                currentRegister.SetValue(value, NoCallBack);
                ValueToBits(currentRegister);
                DisplayRegister(currentRegister);
            }
        }
        /// <summary>
        /// Fields narrower than 8 bits are reset to binary on every display; wider fields keep
        /// their last format. Setting scrollBar.Value to 0 raises ValueChanged when the position
        /// was not already 0, and that finishes any open edit before the repaint.
        /// </summary>
        public void DisplayRegister(Register reg)
        {
            currentRegister = reg;

            ValueToBits(currentRegister);
            foreach (BitInfo bitInfo in reg.BitInfo)
            {
                bitInfo.Highlight = false;
                bitInfo.Editing = false;
                if (bitInfo.Span < 8) bitInfo.bitFormat = eBitFormat.eBinary;
            }
            scrollBar.Value = 0;
            this.Invalidate();
        }

        /// <summary>
        /// Must be set before fields are edited. Clicks read its ToggleBitClick setting, and each
        /// committed write is reported to its updateudNewValue.
        /// </summary>
        public DalvaTix DalvaTixParent
        {
            get;
            set;
        }

        /// <summary>
        /// The commit runs in this order: the field takes the parsed value, BitsToValue rebuilds
        /// the register, and the write callback may change that value through its ref parameter.
        /// The fields are then split again from whatever value remains. Example: "999" typed into
        /// an 8-bit decimal field fits the 3-character limit, adds only its low 8 bits, and the
        /// field then shows 231.
        /// </summary>
        private void CheckForFinishEditingValue()
        {
            if (bitInfoEditing != null)
            {
                string str = textBox.Text;
                bitInfoEditing.Editing = false;


                // The field's area is repainted now to drop its edit styling, reaching 20 pixels
                // up to cover the format tab.
                Rectangle rect = bitInfoEditing.ValueRectangle;
                rect.Offset(0, scrollYOffset);
                Rectangle repaintRect = new Rectangle(rect.X, rect.Y - 20, rect.Width, rect.Height + 20);
                Invalidate(repaintRect);

                // A rejected entry (null from ParseFormat) cancels the edit: the field keeps its
                // value and nothing is written.
                uint? parsed = ParseFormat(str, bitInfoEditing.Span, bitInfoEditing.bitFormat);
                bitInfoEditing.Value = parsed ?? bitInfoEditing.Value;
                BitsToValue(currentRegister);

                if (parsed.HasValue && ConvertRegIndex.Convert(currentRegister.RegIndex) > -1)
                {
                    uint value = currentRegister.Value;
                    // The callback receives the numeric register index and may overwrite Value.
                    // The fields are split again here only if it did.
                    _WriteRegister(ConvertRegIndex.Convert(currentRegister.RegIndex), ref currentRegister.Value);
                    if (value != currentRegister.Value)
                    {
                        ValueToBits(currentRegister);
                    }
                    DalvaTixParent.updateudNewValue(currentRegister.Value);
                }
                // Runs in every case, so the fields match the register value even when the entry
                // was rejected.
                ValueToBits(currentRegister);
                Invalidate(Rectangle.Round(currentRegister.ValueRectangle));
                bitInfoEditing = null;
                // The TextBox is taken out of Controls before it is disposed, and the field is
                // clear for the next edit.
                if (textBox != null)
                {
                    Controls.Remove(textBox);
                    textBox.Dispose();
                    textBox = null;
                }

            }
        }
        /// <summary>
        /// Does nothing until a register is displayed. The right button and all other buttons take
        /// separate paths.
        /// </summary>
        private void MegaCellRegister_MouseClick(object sender, MouseEventArgs e)
        {
            if (currentRegister == null)
                return;

            Point p = e.Location;

            if (e.Button == MouseButtons.Right)
            {

                // A right click on a value field remembers that field and opens the format menu at
                // the cursor. A right click anywhere else does nothing.
                Point screenPoint = PointToScreen(p);
                foreach (BitInfo bitInfo in currentRegister.BitInfo)
                {
                    Rectangle rect = bitInfo.ValueRectangle;
                    rect.Offset(0, scrollYOffset);
                    if (rect.Contains(p))
                    {
                        bitInfoRightClick = bitInfo;
                        contextMenuStrip2.Show(screenPoint);
                        break;
                    }
                }
            }
            else 
            {
                // Any other button first commits an open edit. Clicking another field or empty
                // space therefore finishes the previous entry before anything else happens.
                CheckForFinishEditingValue();

                // A read-only register stops here, after the pending edit has been committed.
                if (currentRegister.ReadOnly != null)
                    if (currentRegister.ReadOnly.ToUpper() == "YES")
                        return;

                foreach (BitInfo bitInfo in currentRegister.BitInfo)
                {
                    Rectangle rect = bitInfo.ValueRectangle;
                    rect.Offset(0, scrollYOffset);
                    if (rect.Contains(p))
                    {
                        // A read-only field is checked the same way as the register, with "yes" in
                        // any letter case.
                        if (bitInfo.ReadOnly != null)
                            if (bitInfo.ReadOnly.ToUpper() == "YES")
                                return;

                        // With ToggleBitClick set, a one-bit field flips at once and is written
                        // without opening an editor. ~ inverts all 32 bits of the field value, but
                        // BitsToValue reads only bit 0 of a one-bit field, so only the register
                        // bit flips.
                        if (bitInfo.Span == 1 && DalvaTixParent.ToggleBitClick)
                        {
                            bitInfo.Value = ~bitInfo.Value;
                            BitsToValue(currentRegister);
                            uint value = currentRegister.Value;
                            _WriteRegister(ConvertRegIndex.Convert(currentRegister.RegIndex), ref currentRegister.Value);
                            if (value != currentRegister.Value)
                            {
                                ValueToBits(currentRegister);
                            }
                            DalvaTixParent.updateudNewValue(currentRegister.Value);
                            Rectangle repaintRect = new Rectangle(rect.X, rect.Y - 20, rect.Width, rect.Height + 20);
                            Invalidate(repaintRect);

                            Invalidate();
                            return;
                        }
                        else
                        {
                            // Otherwise the field is marked as editing and a TextBox is placed
                            // over its on-screen rectangle. bitInfoEditing stays set until
                            // CheckForFinishEditingValue runs.
                            bitInfoEditing = bitInfo;
                            bitInfoEditing.Editing = true;

                            Rectangle repaintRect = new Rectangle(rect.X, rect.Y - 20, rect.Width, rect.Height + 20);
                            Invalidate(repaintRect);

                            textBox = new TextBox();
                            textBox.Location = rect.Location;

                            textBox.Multiline = false;
                            textBox.Name = "textBox";
                            textBox.Size = rect.Size;
                            textBox.TextAlign = HorizontalAlignment.Center;

                            textBox.Size = rect.Size;


                            textBox.TabIndex = 1;

                            // Filled in without the type suffix, because ParseFormat rejects "h",
                            // "d" and "b" endings.
                            textBox.Text = FormatValue(bitInfoEditing.Value, bitInfoEditing.Span, bitInfoEditing.bitFormat, true);

                            // The entry can be no longer than the field's largest value in this
                            // format, e.g. 3 characters for "255" in an 8-bit decimal field.
                            textBox.MaxLength = FormatValue((uint)((1L << bitInfoEditing.Span) - 1), bitInfoEditing.Span, bitInfoEditing.bitFormat, true).Length;

                            textBox.BackColor = valueNormalBackground.Color;
                            textBox.BorderStyle = BorderStyle.FixedSingle;
                            textBox.Cursor = Cursors.Hand;

                            textBox.Font.GetHeight();
                            
                            // Enter commits through the KeyPress handler. Clicking elsewhere,
                            // scrolling and leaving the control commit as well.
                            textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxRegisterName_KeyPress);
                            textBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TextBox1_MouseDown);

                            textBox.TextAlign = HorizontalAlignment.Center;
                            this.Controls.Add(this.textBox);
                            // All text is selected so that typing replaces the old value.
                            textBox.Focus();
                            textBox.SelectionStart = 0;
                            textBox.SelectionLength = textBox.Text.Length;
                            textBox.Select();
                        }
                    }
                }
            }
         }

        /// <summary>
        /// Only Enter, seen as a carriage return, commits. Other keys go to the TextBox unchanged.
        /// </summary>
        private void textBoxRegisterName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                CheckForFinishEditingValue();
            }
        }
        private void TextBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Clicks == 1 && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int characterIndex = textBox.GetCharIndexFromPosition(new Point(e.X, e.Y));
            }
        }

        private void textBoxRegisterName_Click(object sender, EventArgs e)
        {
            if (bitInfoEditing.bitFormat == eBitFormat.eBinary)
            {
                MessageBox.Show("Hi");
            }
        }

        /// <summary>
        /// Moving focus out of the control commits a pending edit, the same as Enter.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (bitInfoEditing != null)
            {
                if (bitInfoEditing.Editing)
                        CheckForFinishEditingValue();
            }

            base.OnLeave(e);
        }

        /// <summary>
        /// Changes only how the right-clicked field is displayed; the register value is untouched.
        /// The repainted area is the value box shifted by the scroll offset.
        /// </summary>
        private void hexMenuItem_Click(object sender, EventArgs e)
        {
            bitInfoRightClick.bitFormat = eBitFormat.eHex;
            Rectangle rect = bitInfoRightClick.ValueRectangle;
            rect.Offset(0, scrollYOffset);
            Invalidate(rect);
        }

        /// <summary>
        /// Same as the hex handler, but selects binary display.
        /// </summary>
        private void BinaryMenuItem_Click(object sender, EventArgs e)
        {
            bitInfoRightClick.bitFormat = eBitFormat.eBinary;
            Rectangle rect = bitInfoRightClick.ValueRectangle;
            rect.Offset(0, scrollYOffset);
            Invalidate(rect);
        }

        /// <summary>
        /// Same as the hex handler, but selects decimal display.
        /// </summary>
        private void decimalMenuItem_Click(object sender, EventArgs e)
        {
            bitInfoRightClick.bitFormat = eBitFormat.eDec;
            Rectangle rect = bitInfoRightClick.ValueRectangle;
            rect.Offset(0, scrollYOffset);
            Invalidate(rect);
        }

        private void RegisterControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// components holds the context menu created in InitializeComponent, so disposing it
        /// releases the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three-item format menu and its click handlers, and hooks the control's Load,
        /// MouseClick and MouseMove events. The constructor calls this before it creates brushes
        /// and fonts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hexMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BinaryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.decimalMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hexMenuItem,
            this.BinaryMenuItem,
            this.decimalMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(118, 70);
            // 
            // hexMenuItem
            // 
            this.hexMenuItem.Name = "hexMenuItem";
            this.hexMenuItem.Size = new System.Drawing.Size(117, 22);
            this.hexMenuItem.Text = "Hex";
            this.hexMenuItem.Click += new System.EventHandler(this.hexMenuItem_Click);
            // 
            // BinaryMenuItem
            // 
            this.BinaryMenuItem.Name = "BinaryMenuItem";
            this.BinaryMenuItem.Size = new System.Drawing.Size(117, 22);
            this.BinaryMenuItem.Text = "Binary";
            this.BinaryMenuItem.Click += new System.EventHandler(this.BinaryMenuItem_Click);
            // 
            // decimalMenuItem
            // 
            this.decimalMenuItem.Name = "decimalMenuItem";
            this.decimalMenuItem.Size = new System.Drawing.Size(117, 22);
            this.decimalMenuItem.Text = "Decimal";
            this.decimalMenuItem.Click += new System.EventHandler(this.decimalMenuItem_Click);
            // 
            // RegisterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RegisterControl";
            this.Size = new System.Drawing.Size(650, 484);
            this.Load += new System.EventHandler(this.RegisterControl_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MegaCellRegister_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UserControl1_MouseMove);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
