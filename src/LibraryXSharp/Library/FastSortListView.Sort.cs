using System;
using Library_XSharp;
using Win32 = VOWin32APILibrary.Functions;

namespace Library
{
    /// <summary>
    /// The sort half of FastSortListView: the sorted column is highlighted and the items are ordered
    /// through ListView_CompareColumnValues, which compares the sort column's values of two items.
    /// </summary>
    public partial class FastSortListView
    {
        private const uint LVM_SETSELECTEDCOLUMN = 0x108C;

        /// <summary>Highlights the column at nCol (1-based).</summary>
        public virtual void SetSelectedColumn(uint nCol)
        {
            Win32.SendMessage(Handle(), LVM_SETSELECTEDCOLUMN, nCol - 1u, 0);
        }

        /// <summary>Orders the items by oSortColumn in the direction lDescend gives; nothing without a sort column.</summary>
        public virtual void DoSort()
        {
            if (oSortColumn == null)
            {
                return;
            }
            if (sort_delegate == null)
            {
                sort_delegate = ListViewSortFunctions.ListView_CompareColumnValues;
            }
            int hList = (int)(IntPtr)Handle();
            SortItems((nPos1, nPos2) => sort_delegate(nPos1, nPos2, hList));
        }
    }
}
