/*
 * Plain data holders for a custom list row and its cells. A row keeps its text, checked flag,
 * index, font, fore colour and a list of sub-items. Nothing here draws, validates or keeps values
 * in sync, so callers set each property directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace AlraVio
{
    public class WelrevexListViewItem
    {
        /// <summary>
        /// A single cell with its own colours, font and text. The constructors that take an owner
        /// record the row in a private field; the others leave it null.
        /// </summary>
        public class WelrevexListViewSubItem
        {
            public WelrevexListViewSubItem()
            {
            }

            public WelrevexListViewSubItem(string text)
            {
                this.Text = text;
            }

            public WelrevexListViewSubItem(WelrevexListViewItem owner, string text)
            {
                this.owner = owner;
                this.Text = text;
            }

            public WelrevexListViewSubItem(WelrevexListViewItem owner, string text, Color foreColor, Color backColor, Font font)
            {
                this.owner = owner;
                this.Text = text;
                this.BackColor = backColor;
                this.Font = font;
                this.ForeColor = foreColor;
            }

            public Color BackColor { get; set; }
            /// <summary>
            /// Browsable(false) hides Bounds from the designer's property grid, and its value is
            /// only what a caller assigns.
            /// </summary>
            [Browsable(false)]
            public Rectangle Bounds { get; set; }
            [Localizable(true)]
            public Font Font { get; set; }
            public Color ForeColor { get; set; }
            [Localizable(true)]
            public string Name { get; set; }
            [TypeConverter(typeof(StringConverter)), Localizable(false), Bindable(true)]
            [DefaultValue("")]
            public object Tag { get; set; }
            [Localizable(true)]
            public string Text { get; set; }

            private WelrevexListViewItem owner;
        }

        public WelrevexListViewItem()
        {
        }

        public WelrevexListViewItem(string text)
        {
            this.Text = text;
        }
        public bool Checked { get; set; }
        public string Text { get; set; }
        public int Index { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>
        /// A public field, not a property, that starts as an empty list so a new row can take
        /// sub-items at once. A caller can still replace it, including with null.
        /// </summary>
        public List<WelrevexListViewSubItem> SubItems = new List<WelrevexListViewSubItem>();
    }
}
