using System;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// Whether a column of a grid list may be shown, hidden or exported: CAN_BE_INCLUDED and
    /// CAN_BE_REMOVED start hidden and shown and may be toggled, FIXED cannot be toggled,
    /// INCLUDED starts shown. Excel and CSV mark the exports a column goes into.
    /// </summary>
    [Flags]
    public enum ListViewColumnIncludeOption
    {
        CAN_BE_INCLUDED = 0,
        CAN_BE_REMOVED = 1,
        FIXED = 2,
        INCLUDED = 4,
        Excel = 8,
        CSV = 16
    }
}
