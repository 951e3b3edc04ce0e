/*
 * Bundles what a handler needs to draw one cell of a custom list row: the surface, the rectangle,
 * the row item, the sub-item, the row and column indexes, the column header and the row's state.
 * The constructor copies each argument into a settable property, and DrawDefault starts false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlraVio
{
    internal class WelrevexDrawListViewSubItemEventArgs : EventArgs
    {
        public WelrevexDrawListViewSubItemEventArgs(Graphics graphics, Rectangle bounds,
            WelrevexListViewItem item, WelrevexListViewItem.WelrevexListViewSubItem subItem,
            int itemIndex, int columnIndex, ColumnHeader header, ListViewItemStates itemState)
        {
            this.Graphics = graphics;
            this.Bounds = bounds;
            this.Item = item;
            this.SubItem = subItem;
            this.ItemIndex = itemIndex;
            this.ColumnIndex = columnIndex;
            this.Header = header;
            // The cast keeps the underlying number of the Windows Forms state flags. Each flag
            // therefore carries over only as far as the custom enum numbers its members the same
            // way.
            this.ItemState = (WelrevexListViewItemStates)itemState;
        }

        public void DrawBackground()
        {
            
        }

        public void DrawFocusRectangle(Rectangle bounds)
        {
            
        }

        public void DrawText()
        {
            
        }

        public void DrawText(TextFormatFlags flags)
        {
            
        }

        public Rectangle Bounds { get; set; }
        public int ColumnIndex { get; set; }
        public bool DrawDefault { get; set; }
        public Graphics Graphics { get; set; }
        public ColumnHeader Header { get; set; }
        public WelrevexListViewItem Item { get; set; }
        public int ItemIndex { get; set; }
        public WelrevexListViewItemStates ItemState { get; set; }
        public WelrevexListViewItem.WelrevexListViewSubItem SubItem { get; set; }
    }
}
