/*
 * Event handler signature for drop-down events, taking a sender and plain EventArgs.
 */
using System;

namespace AlraVio
{
    public delegate void DroppedDownEventHandler(object sender, EventArgs e);
}
