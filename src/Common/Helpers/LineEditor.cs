/*
 * Edits a value as text inside a host control. The host forwards painting, timer ticks and
 * translated keys through OnPaint, timer_Tick and ExtendedKeyPressed, and listens to
 * invalidateHost for repaint requests and to editingDone for commits. StartEditing puts the cursor
 * at the end of the text and starts the blink timer. Keys then move the cursor, delete, insert
 * characters filtered by valueClass.ValueType, or ask the parent control to step the value.
 * EndEditing parses the text into valueClass and stops the timer. Each paint recenters the text on
 * ClientRectangle and, while editing, draws the cursor as a vertical line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace AlraVio.Common.Helpers
{
    internal class LineEditor
    {
        /// <summary>
        /// Pairs one character of stringValue with the bounds it occupies when drawn; Update
        /// rebuilds a list of these on every paint.
        /// </summary>
        private class CharacterAttribute
        {
            public RectangleF rect;
            public string value;
        }
        /// <summary>
        /// Half of a blink cycle: StartEditing sets the timer interval to this and each tick flips
        /// the cursor, so at 500 ms the cursor is shown for 500 ms and then hidden for 500 ms.
        /// </summary>
        private int CURSORBLINKRATE = 500; // ms
        private int cursorCharacterPosition;  // from left to right across entire string, starting at 0
        Rectangle clientRectangle;
        /// <summary>
        /// Area the text is drawn in and the cursor is measured from; set by the constructor and
        /// replaced on every OnPaint.
        /// </summary>
        RectangleF textRectangle;
        private Color highlightColor = Color.FromArgb(51, 153, 255);

        public string stringValue;

        /// <summary>
        /// Shared timer that drives the cursor blink; StartEditing starts it and EndEditing stops
        /// it, and the cursor only blinks if its Tick reaches timer_Tick.
        /// </summary>
        Timer externalTimer;

        /// <summary>
        /// Per-character bounds from the last Update, cleared and refilled each time.
        /// </summary>
        List<CharacterAttribute> characterAttributesList = new List<CharacterAttribute>();

        public bool keyboardEditMode;
        /// <summary>
        /// Raised whenever the editor's appearance changes, so the host can repaint and call
        /// OnPaint.
        /// </summary>
        public EventHandler invalidateHost;
        /// <summary>
        /// Raised after Return has committed the text into valueClass.
        /// </summary>
        public EventHandler editingDone;

        private enum sBlinkState
        {
            eOff,
            eOn
        }
        /// <summary>
        /// Whether the cursor line is drawn on the next paint while editing; timer_Tick flips it.
        /// </summary>
        private sBlinkState cursorBlink_OnState = sBlinkState.eOff;

        /// <summary>
        /// Control that supplies the text color and performs the Up and Down value steps.
        /// </summary>
        private WelrevexNumericUpDown parent;

        /// <summary>
        /// Receives the parsed text on EndEditing, and its ValueType decides which typed characters
        /// are accepted; it must be assigned before either happens.
        /// </summary>
        public ValueClass valueClass;

        public Timer ExternalTimer
        {
            set { externalTimer = value; }
        }

        public Rectangle ClientRectangle
        {
            get { return clientRectangle; }
            set { clientRectangle = value; }
        }

        public bool KeyboardEditMode
        {
            get { return keyboardEditMode; }
        }

        /// <summary>
        /// Enters edit mode; stringValue and the timer must already be set, since both are used
        /// here.
        /// </summary>
        public void StartEditing()
        {
            keyboardEditMode = true;
            // The cursor starts after the last character, so typing appends.
            cursorCharacterPosition = stringValue.Length;
            cursorBlink_OnState = sBlinkState.eOn;
            externalTimer.Interval = CURSORBLINKRATE;
            externalTimer.Start();

            InvalidateHost();
        }

        /// <summary>
        /// Leaves edit mode and commits: valueClass parses and clamps the text, the blink stops and
        /// the cursor is hidden before the host repaints.
        /// </summary>
        public void EndEditing()
        {
            valueClass.ToValue(stringValue);
            keyboardEditMode = false;
            externalTimer.Stop();
            cursorBlink_OnState = sBlinkState.eOff;

            InvalidateHost();
        }

        /// <summary>
        /// Stores the initial text, drawing area, timer and parent; edit mode stays off until
        /// StartEditing.
        /// </summary>
        public LineEditor(RectangleF textRectangle, Timer externalTimer, string stringValue, WelrevexNumericUpDown parent)
        {
            this.parent = parent;
            this.stringValue = stringValue;
            this.textRectangle = textRectangle;
            this.externalTimer = externalTimer;
            cursorBlink_OnState = sBlinkState.eOn;
        }

        internal void OnMouseMove(MouseEventArgs e)
        {
        }

        internal void OnMouseDown(MouseEventArgs mevent)
        {
        }

        internal void OnMouseUp(MouseEventArgs mevent)
        {
        }

        internal void OnKeyDown(KeyEventArgs e)
        {
        }

        internal void OnKeyUp(KeyEventArgs e)
        {
        }

        internal void OnKeyPress(KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Centers a rectangle on the value area (ClientRectangle) sized to the measured text, widened
        /// by 2 pixels on each side. Empty text gets a 2-pixel-wide box at the center, with the
        /// height of one digit, so the cursor still has a place.
        /// </summary>
        private Rectangle CalculateTextRectangle(Graphics graphics, Font font, string str)
        {
            // find center of rectangle
            float xCenter = clientRectangle.Left + (clientRectangle.Width + 4) / 2.0f;
            float yCenter = clientRectangle.Top + (clientRectangle.Height) / 2.0f;

            // find size of test string
            // make rectangle
            Rectangle rect = Rectangle.Empty;
            SizeF sizef = SizeF.Empty;

            if (!string.IsNullOrEmpty(str))
            {
                sizef = graphics.MeasureString(str, font);
                float xHalf = sizef.Width / 2;
                float yHalf = sizef.Height / 2;
                rect = new Rectangle((int)(xCenter - xHalf), (int)(yCenter - yHalf), (int)sizef.Width, (int)sizef.Height);
                rect.Inflate(2, 0);
            }
            else
            {
                xCenter = clientRectangle.Left + clientRectangle.Width / 2.0f;
                yCenter = clientRectangle.Top + clientRectangle.Height / 2.0f;
                sizef = graphics.MeasureString(@"8", font);
                float xHalf = sizef.Width / 2;
                float yHalf = sizef.Height / 2;
                rect = new Rectangle((int)xCenter, (int)(yCenter - yHalf), 2, (int)sizef.Height);
                rect.Inflate(2, 0);


            }

            return rect;
        }

        /// <summary>
        /// Returns a zero-width rectangle for the cursor before the given character. Its X is the
        /// text rectangle's left plus the measured width of the text before the cursor, minus 3,
        /// and its height is that text's measured height. Example: if the first two characters
        /// measure 20 pixels wide, the cursor lies 17 pixels right of the left edge.
        /// </summary>
        private RectangleF CalculateCursorPoint(Graphics graphics, Font font, int characterPosition)
        {
            // A position past the end is pulled back to the end, so the Substring below stays in
            // range.
            if (characterPosition > stringValue.Length)
            {
                characterPosition = stringValue.Length;
            }
            
            PointF point;
            float height;
            string str;
            SizeF sizef;
            if (characterPosition != 0)
            {
                str = stringValue.Substring(0, characterPosition);
                sizef = graphics.MeasureString(str, font);
            }
            else
            {
                // With no text before the cursor there is nothing to measure, so a digit gives the
                // line height and a width of 3 cancels the minus 3 below, putting the cursor
                // exactly on the left edge.
                sizef = graphics.MeasureString(@"8", font);
                sizef.Width = 3;
            }
            point = new PointF(textRectangle.Left + sizef.Width - 3, textRectangle.Top);
            height = sizef.Height;

            // Left equals right, so drawing from top-left to bottom-right gives a vertical line.
            RectangleF rect = RectangleF.FromLTRB(point.X, point.Y, point.X, point.Y + height);

            return rect;
        }

        /// <summary>
        /// Measures where each character of stringValue falls inside textRectangle and stores those
        /// bounds with the character in characterAttributesList.
        /// </summary>
        public void Update(Graphics graphics, Font font)
        {
            List<CharacterRange> cRangeList = new List<CharacterRange>();

            StringFormat strFormat;
            Region[] markedRegions;
            string str;

            // One range of length 1 per character, so region i below belongs to character i.
            for (int i = 0; i < this.stringValue.Length; i++)
            {
                CharacterRange range = new CharacterRange(i, 1);
                cRangeList.Add(range);
            }

            strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Near;
            strFormat.LineAlignment = StringAlignment.Near;
            strFormat.SetMeasurableCharacterRanges(cRangeList.ToArray());

            markedRegions = graphics.MeasureCharacterRanges(stringValue, font, textRectangle, strFormat);
            characterAttributesList.Clear();
            for (int i = 0; i < stringValue.Length; i++)
            {
                // Extract specified character:    [ ,0,     1]
                //                                  [str,pos,len]
                str = stringValue.Substring(i, 1);

                // Get surrounding rectangle of text within bounded area
                RectangleF rect = markedRegions[i].GetBounds(graphics);
                CharacterAttribute charAttr = new CharacterAttribute();
                charAttr.rect = rect;
                charAttr.value = str;
                characterAttributesList.Add(charAttr);
            }
            // The format and every region hold GDI+ resources and are released once their bounds
            // have been copied out.
            strFormat.Dispose();
            foreach (Region region in markedRegions) region.Dispose();
        }

        /// <summary>
        /// Draws the text and, while editing with the blink on, the cursor. The text rectangle is
        /// recomputed first, so the cursor position below uses the current text and font.
        /// </summary>
        internal void OnPaint(Graphics graphics, Font font, Control model)
        {
            SizeF sizef = graphics.MeasureString(stringValue, font);
            textRectangle = CalculateTextRectangle(graphics, font, stringValue);
            
            Update(graphics, font);

            float opacity = 1.0f;
            // A disabled model control has its text drawn at 0.55 contrast instead of 1.0.
            if (!model.Enabled)
                opacity = 0.55f;

            Color textColor = CommonColor.SetContrast(opacity, parent.ForeColor);

            using (SolidBrush textBrush = new SolidBrush(textColor))
            using (StringFormat strFormat = new StringFormat())
            {
                strFormat.Alignment = StringAlignment.Near;
                strFormat.LineAlignment = StringAlignment.Near;

                graphics.DrawString(stringValue, font, textBrush, textRectangle);
            }

            // The cursor appears only while editing and only during the on half of the blink.
            if (this.keyboardEditMode)
            {
                if (cursorBlink_OnState == sBlinkState.eOn)
                {
                    using (Pen pen = new Pen(Color.Black))
                    {
                        RectangleF rect = CalculateCursorPoint(graphics, font, cursorCharacterPosition);
                        graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
                    }
                }
            }
        }


        /// <summary>
        /// Flips the cursor between shown and hidden and asks the host to repaint; outside edit
        /// mode it does nothing, so a tick arriving after EndEditing leaves the cursor hidden.
        /// </summary>
        public void timer_Tick(object sender, EventArgs e)
        {
            if (!this.KeyboardEditMode)
            {
                return;
            }

            if (cursorBlink_OnState == sBlinkState.eOn)
                cursorBlink_OnState = sBlinkState.eOff;
            else
                cursorBlink_OnState = sBlinkState.eOn;
            this.InvalidateHost();
        }

        /// <summary>
        /// Overload for keys that carry no character; it passes 0 as the character.
        /// </summary>
        internal bool ExtendedKeyPressed(eExtendedKey extendedKey)
        {
            return ExtendedKeyPressed(extendedKey, 0);
        }
        /// <summary>
        /// Applies one key to the edit. Up and Down step the value through the parent; Left and
        /// Right move the cursor within 0 to the text length; BackSpace deletes the character
        /// before the cursor; Character inserts a filtered character; Return commits. Returns false
        /// for keys it does not handle and for rejected characters, and asks the host to repaint in
        /// every case.
        /// </summary>
        internal bool ExtendedKeyPressed(eExtendedKey extendedKey, int character)
        {
            bool processed = true;
            // The text can be replaced while the cursor stays (a step, a commit), so the cursor is
            // first brought back within it.
            if (cursorCharacterPosition > stringValue.Length)
                cursorCharacterPosition = stringValue.Length;
            switch (extendedKey)
            {
                case eExtendedKey.eKey_Up:
                    this.parent.ValueIncrement();
                    break;
                case eExtendedKey.eKey_Down:
                    this.parent.ValueDecrement();
                    break;
                case eExtendedKey.eKey_Left:
                    this.cursorCharacterPosition--;
                    if (cursorCharacterPosition < 0)
                        cursorCharacterPosition = 0;
                    break;
                case eExtendedKey.eKey_Right:
                    this.cursorCharacterPosition++;
                    if (cursorCharacterPosition > this.stringValue.Length)
                        cursorCharacterPosition = this.stringValue.Length;
                    break;
                // BackSpace at position 0 changes nothing. Otherwise the character left of the
                // cursor is removed and the cursor follows it: with "123" and the cursor at 2, the
                // text becomes "13" and the cursor moves to 1.
                case eExtendedKey.eKey_BackSpace:
                    {
                        if (this.cursorCharacterPosition == 0)
                        {
                            break;
                        }
                        int pos = cursorCharacterPosition - 1;
                        this.stringValue = this.stringValue.Remove(pos, 1);
                        this.cursorCharacterPosition--;
                        if (cursorCharacterPosition < 0)
                            cursorCharacterPosition = 0;
                        break;
                    }
                case eExtendedKey.eKey_Character:
                    processed = this.ProcessInputCharacters((char)character);
                    break;
                // The text is committed before editingDone is raised, so handlers already see the
                // parsed value in valueClass.
                case eExtendedKey.eKey_Return:
                    this.EndEditing();

                    this.OnEditingDone();
                    break;
                default:
                    processed = false;
                    break;
            }

            this.InvalidateHost();
            return processed;
        }

        /// <summary>
        /// Inserts the character at the cursor and advances the cursor when valueClass.ValueType
        /// allows it, returning whether it was inserted. Each character is checked on its own, not
        /// against the rest of the text; ValueClass.ToValue parses the whole string on commit.
        /// Character and String have no case here, so they accept nothing.
        /// </summary>
        private bool ProcessInputCharacters(char character)
        {
            bool result = false;

            bool validCharacter = false;

            switch (valueClass.ValueType)
            {
                case eValueType.Float:
                    // Codes 190 and 110, the period keys named in the comment, are stored as '.',
                    // so typing 1, then 190, then 5 gives "1.5".
                    if (character == 190 || character == 110) // period and decimal
                    {
                        validCharacter = true;
                        character = '.';
                    }
                    if (character == '-')
                    {
                        validCharacter |= true;
                    }
                    else if (character >= '0' && character <= '9')
                    {
                        validCharacter |= true;
                    }
                    break;
                // Binary text accepts only 0 and 1.
                case eValueType.Binary:
                    if (character == '0' || character == '1')
                    {
                        validCharacter = true;
                    }
                    break;
                // Letters are uppercased before the check, so 'a' is accepted and stored as 'A'.
                case eValueType.Hex:
                    character = char.ToUpper(character);
                    if (character >= '0' && character <= '9')
                    {
                        validCharacter |= true;
                    }
                    if (character >= 'A' && character <= 'F')
                    {
                        validCharacter |= true;
                    }
                    break;
                case eValueType.Integer:
                    // Codes 188 and 190 are stored as ',' and '.'; ValueClass.ToValue strips both
                    // on commit, so they do not change the parsed number: "1,234" commits as 1234.
                    if (character == 188 || character == 190) // 188 comma, 190 period key codes
                    {
                        validCharacter = true;
                        if (character == 188)
                        {
                            character = ',';
                        }
                        if (character == 190)
                        {
                            character = '.';
                        }
                    }
                    else if (character == '-')
                    {
                        validCharacter |= true;
                    }
                    else
                    {
                        character = char.ToUpper(character);
                        if (character >= '0' && character <= '9')
                        {
                            validCharacter = true;
                        }
                    }
                    break;
            }
            // An accepted character goes in at the cursor, which then moves past it: typing "4"
            // into "12" with the cursor at 1 gives "142" with the cursor at 2.
            if (validCharacter)
            {
                this.stringValue = this.stringValue.Insert(this.cursorCharacterPosition, character.ToString());
                this.cursorCharacterPosition++;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Raises editingDone with this editor as sender, if any handler is attached.
        /// </summary>
        internal void OnEditingDone()
        {
            if (editingDone != null)
            {
                EventArgs e = new EventArgs();
                editingDone(this, e);
            }
        }

        /// <summary>
        /// Raises invalidateHost with this editor as sender, if any handler is attached; it is
        /// called after each change that affects painting.
        /// </summary>
        internal void InvalidateHost()
        {
            if (invalidateHost != null)
            {
                EventArgs e = new EventArgs();
                invalidateHost(this, e);
            }
        }

        /// <summary>
        /// Parses the current text as a plain integer. int.TryParse with default styles rejects
        /// group separators, so "1,234" returns -1, the same result the text "-1" gives.
        /// </summary>
        internal int ToValue()
        {
            int result;
            if (int.TryParse(this.stringValue, out result))
            {
                return result;
            }
            return -1;
        }



    }
}
