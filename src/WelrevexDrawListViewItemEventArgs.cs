/*
 * Bundles what a handler needs to draw one custom list item: the Graphics surface, the target
 * rectangle, the item, its index and its state. The constructor copies all five into settable
 * properties. DrawDefault is not a constructor argument, so it starts false until a handler sets
 * it.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

namespace AlraVio
{
    internal class WelrevexDrawListViewItemEventArgs : EventArgs
    {
        public WelrevexDrawListViewItemEventArgs(Graphics graphics,
            WelrevexListViewItem item, Rectangle bounds, int itemIndex, WelrevexListViewItemStates state)
        {
            this.Graphics = graphics;
            this.Item = item;
            this.Bounds = bounds;
            this.ItemIndex = itemIndex;
            this.State = state;
        }

        public void DrawBackground()
        {
        }

        public void DrawFocusRectangle()
        {
        }

        public void DrawText()
        {
            
        }

        public void DrawText(TextFormatFlags flags)
        {
        }

        public Rectangle Bounds { get; set; }
        public bool DrawDefault { get; set; }
        public Graphics Graphics { get; set; }
        public WelrevexListViewItem Item { get; set; }
        public int ItemIndex { get; set; }
        public WelrevexListViewItemStates State { get; set; }
    }
}
