/*
 * Event handler signatures for drawing and measuring items, using the WinForms event argument
 * types.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace AlraVio
{
    public delegate void DrawItemEventHandler(object sender, DrawItemEventArgs e);
    public delegate void MeasureItemEventHandler(object sender, MeasureItemEventArgs e);
}
