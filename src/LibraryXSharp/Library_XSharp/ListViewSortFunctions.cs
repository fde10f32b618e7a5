/*
 * Compares two list view items by looking up the FastSortListView from its handle. It reads both
 * items' values from the sort column's value list and returns that view's SortRule result on the
 * pair.
 */
using XSharp;
using Library;
using static XSharp.RT.Functions;
using static VOGUIClasses.Functions;

namespace Library_XSharp
{
    internal static class ListViewSortFunctions
    {
        private const int ALIGN_RIGHT = 1;

        internal static int ListView_CompareColumnValues(int lParam1, int lParam2, int lHandle)
        {
            FastSortListView oWin = __WCGetControlByHandle(lHandle) as FastSortListView;
            if (oWin != null)
            {
                __Array aSortData = oWin.oSortColumn.__ValueList;
                // lParam values are one-based positions in the value list, hence the minus one.
                __Usual uValue1 = aSortData[lParam1 - 1];
                __Usual uValue2 = aSortData[lParam2 - 1];
                // In right-aligned columns, strings are left-padded to 50 characters so that
                // shorter text sorts first, e.g. "9" before "10".
                if (oWin.oSortColumn.Alignment == (__Usual)ALIGN_RIGHT)
                {
                    if (IsString(uValue1))
                    {
                        uValue1 = (__Usual)PadL(uValue1, 50, " ");
                    }
                    if (IsString(uValue2))
                    {
                        uValue2 = (__Usual)PadL(uValue2, 50, " ");
                    }
                }
                return (int)oWin.SortRule(new __Usual[] { uValue1, uValue2 });
            }
            // A handle that does not resolve to a FastSortListView makes the two items compare as
            // equal.
            return 0;
        }
    }
}
