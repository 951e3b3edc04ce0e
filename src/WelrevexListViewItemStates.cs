/*
 * Drawing states for a list-view item; as a [Flags] enum, several states combine with bitwise OR.
 */
using System;

namespace AlraVio
{
    [Flags]
    public enum WelrevexListViewItemStates
    {
        Selected = 0x00000001,
        Grayed = 0x00000002,
        Checked = 0x00000008,
        Focused = 0x00000010,
        Default = 0x00000020,
        Hot = 0x00000040,
        Marked = 0x00000080,
        Indeterminate = 0x00000100,
        ShowKeyboardCues = 0x00000200,
    }
}
