using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace AlraVio.Support
{
    /// <summary>
    /// A label or line drawn over the plot, placed at Location with an optional parent, shadow and
    /// clipping.
    /// </summary>
    public class Overlay
    {
        /// <summary>
        /// Flags: eOffsetX | eOffsetY selects both axes.
        /// </summary>
        [Flags]
        public enum eParentOffsetType
        {
            eOffsetX = 1 << 0,
            eOffsetY = 1 << 1,
        }
        
        /// <summary>
        /// Adds the Location of each overlay up the ParentOffset chain, on the axes that this
        /// overlay's ParentOffsetType selects. A chain that loops back on itself never ends the
        /// loop.
        /// </summary>
        public Point GetParentOffset()
        {
            int offsetX = 0;
            int offsetY = 0;
            
            for (Overlay thisOverlay = this.ParentOffset; thisOverlay != null; thisOverlay = thisOverlay.ParentOffset)
            {
                // Traverse the Overlay Tree
                if ((ParentOffsetType & eParentOffsetType.eOffsetX) != 0) offsetX += thisOverlay.Location.X;
                if ((ParentOffsetType & eParentOffsetType.eOffsetY) != 0) offsetY += thisOverlay.Location.Y;
            }
            
            Point parentOffset = new Point(offsetX, offsetY);

            return parentOffset;
        }
        
  
        public string Name { get; set; }

        public enum eType
        {
            eLabel = 0,
            eLine = 1,
        }
        
        public TextLayoutHelper.eTextRectPosition TextRectPosition { get; set; }
        
        public eType TypeOfOverlay { get; set; }
        public string Text { get; set; }
        public Point Location { get; set; }
        public Point LineFromPoint { get; set; }
        public Point LineToPoint { get; set; }
        public Overlay ParentOffset { get; set; }         // Parent overlay
        public eParentOffsetType ParentOffsetType { get; set; }
        
        /// <summary>
        /// The rectangle the overlay took when it was last rendered.
        /// </summary>
        public Rectangle _renderedRectangle { get; set; }
        
        public bool Shadow { get; set; }
        public Color ShadowColor { get; set; }
        
        public enum eShadowPosition
        {
            eOneOClock,
            eFourOClock,
            eSevenOClock,
            eElevenOClock,
        }
        
        public eShadowPosition ShadowPosition { get; set; }     // Which way the shadow is cast off from the label
        
        public bool IsVisible {get;set;}
        public Font font { get; set; }
        
        public bool CullOutGraphBoundaries { get; set; }       // This is for the whole graph
        
        public bool ClipOnRectangleBountries { get; set; }     // For NON-Graph rectangles only (for now)
        
#region ClippingAndRenderingSupport

        public Rectangle ClipRectangle { get; set;}
        
#endregion ClippingAndRenderingSupport
        /// <summary>
        /// Culling against the graph is on and rectangle clipping is off by default. IsVisible
        /// starts false and font starts null.
        /// </summary>
        public Overlay()
        {
            CullOutGraphBoundaries = true;          // By default, this should be true
            ClipOnRectangleBountries = false;
        }
        
    }
}
