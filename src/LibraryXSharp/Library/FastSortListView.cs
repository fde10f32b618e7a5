/*
 * Extends the VO ListView with column sorting, column auto-sizing, keyboard forwarding and helpers
 * that collect items. SortByColumn resolves a column and updates the shared sort state in
 * oSortColumn and lDescend. It then draws the header indicator through SetSortColumn and calls
 * DoSort. SortRule reads lDescend when it compares two values, so that state must be set before
 * sorting runs. Dispatch and FocusChange forward keyboard and focus events to the owner window
 * only when the owner has a method of the expected name, checked by name at run time. The context
 * menu is destroyed both when it is replaced and when the control is destroyed.
 */
using System;
using VO;
using XSharp;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

namespace Library
{
    public partial class FastSortListView : ListView
    {
        /// <summary>
        /// Windows message and virtual-key codes that Dispatch compares against the event's Message
        /// and wParam values.
        /// </summary>
        private const int WM_GETDLGCODE = 0x0087;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int VK_RETURN = 0x0D;
        private const int VK_SHIFT = 0x10;
        private const int VK_F1 = 0x70;
        private const int VK_APPS = 0x5D;
        /// <summary>
        /// Passed as the width to ListView_SetColumnWidth, where -2 sizes a column to fit both its
        /// contents and its header text.
        /// </summary>
        private const short LVSCW_AUTOSIZE_USEHEADER = -2;
        private const uint LVM_GETHEADER = 0x101F;
        private const uint HDM_GETITEM = 0x1203;

        public FastSortListView()
        {
        }

        public FastSortListView(object oOwner, object nId = null, object oPoint = null, object oDimension = null, object kStyle = null)
            : base(oOwner, nId, oPoint, oDimension, kStyle)
        {
        }
        private const uint HDM_SETITEM = 0x1204;
        private const uint HDI_FORMAT = 0x0004;
        private const uint HDF_SORTUP = 0x0400;
        private const uint HDF_SORTDOWN = 0x0200;
        /// <summary>
        /// Sentinel flag for SetSortColumn: when it is passed, the sort bits are cleared and no new
        /// bit is set, which RemoveSort uses to erase the header indicator.
        /// </summary>
        private const uint HDF_KEEP_MASK = 0xF0FF;

        /// <summary>
        /// Column currently sorted, or null when no sort is active; SortByColumn compares it by
        /// reference to decide between toggling the direction and starting a new sort.
        /// </summary>
        public ListViewColumn oSortColumn;
        /// <summary>
        /// Sort direction read by SortRule; RemoveSort resets it to false.
        /// </summary>
        public bool lDescend;
        protected ListView_CompareColumnValues_Delegate sort_delegate;
        protected IntPtr ptr_sort_delegate;

        public override __Usual ContextMenu
        {
            set
            {
                __Usual xValue = value;

                // Destroys the previous menu only when a new non-null menu is being set; assigning
                // null just clears the reference through the base setter.
                if (__Usual.__InexactNotEquals(xValue, new __Usual(null)) && __Usual.__InexactNotEquals(this.ContextMenu, new __Usual(null)))
                {
                    RT.__InternalSend(this.ContextMenu, "Destroy", new __Usual[0]);
                    // Re-enters this setter with null, which skips the destroy branch and clears
                    // the base property before the new value is stored.
                    this.ContextMenu = new __Usual(null);
                }

                base.ContextMenu = xValue;
            }
        }

        public virtual void Autosize(params __Usual[] args)
        {
            // Column positions are 1-based here, so the loop runs from 1 up to and including
            // ColumnCount.
            for (uint i = 1; (__Usual)i <= ColumnCount; i++)
            {
                ListViewColumn oCol = (ListViewColumn)__Usual.ToObject(GetColumn(i));

                if (oCol != null)
                {
                    AutoSizeColumn(oCol);
                }
            }
        }

        public virtual void AutoSizeColumn(ListViewColumn oCol)
        {
            int nCol;

            if (oCol == null)
            {
                return;
            }

            // Converts the 1-based column index to the 0-based index the Win32 macro expects; for
            // example, the third column becomes 2.
            nCol = __GetColumnIndexFromSymbol(oCol.NameSym) - 1;

            Win32.ListView_SetColumnWidth(Handle(), nCol, LVSCW_AUTOSIZE_USEHEADER);
        }

        public override __Usual Dispatch(params __Usual[] args)
        {
            // The event arrives as the first variadic argument; a missing argument becomes NIL.
            __Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            object oEventObject = __Usual.ToObject(oEvent);

            // Enter is handled at WM_GETDLGCODE as well as at WM_KEYDOWN; returning 1 in either
            // case skips the base Dispatch, so the owner's handler replaces the default
            // processing.
            if (RT.IVarGet(oEventObject, "Message") == (__Usual)WM_GETDLGCODE)
            {
                if (RT.IVarGet(oEventObject, "wParam") == (__Usual)VK_RETURN && RT.IsMethod(__Usual.ToObject(Owner), "OnReturnKeyDown"))
                {
                    RT.Send(Owner, (__Usual)"OnReturnKeyDown", new __Usual(this));
                    return 1;
                }
            }
            else if (RT.IVarGet(oEventObject, "Message") == (__Usual)WM_KEYDOWN)
            {
                if (RT.IVarGet(oEventObject, "wParam") == (__Usual)VK_RETURN && RT.IsMethod(__Usual.ToObject(Owner), "OnReturnKeyDown"))
                {
                    RT.Send(Owner, (__Usual)"OnReturnKeyDown", new __Usual(this));
                    return 1;
                }

                // Every other key down, and Enter when the owner lacks OnReturnKeyDown, is passed
                // to OnKeyDown with the key code and still reaches the base Dispatch.
                if (RT.IsMethod(__Usual.ToObject(Owner), "OnKeyDown"))
                {
                    RT.Send(Owner, (__Usual)"OnKeyDown", new __Usual(this), RT.IVarGet(oEventObject, "wParam"));
                }
            }
            else if (RT.IVarGet(oEventObject, "Message") == (__Usual)WM_KEYUP)
            {
                if (RT.IVarGet(oEventObject, "wParam") == (__Usual)VK_RETURN && RT.IsMethod(__Usual.ToObject(Owner), "OnReturnKey"))
                {
                    RT.Send(Owner, (__Usual)"OnReturnKey", new __Usual(this));
                    return 1;
                }
                else if (RT.IVarGet(oEventObject, "wParam") == (__Usual)VK_F1 && Win32.GetKeyState(VK_SHIFT) < 0 ||
                    RT.IVarGet(oEventObject, "wParam") == (__Usual)VK_APPS)
                {
                    if (__Usual.__InexactNotEquals(this.ContextMenu, new __Usual(null)))
                    {
                        RT.__InternalSend(this.ContextMenu, "ShowAsPopup", new __Usual[] { new __Usual(this) });
                    }
                }
                else
                {
                    if (RT.IsMethod(__Usual.ToObject(Owner), "OnKey"))
                    {
                        RT.Send(Owner, (__Usual)"OnKey", new __Usual(this), RT.IVarGet(oEventObject, "wParam"));
                    }
                }
            }

            return base.Dispatch(oEvent);
        }

        public override __Usual FocusChange(params __Usual[] args)
        {
            __Usual oFocusChangeEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            uint i, nCount;
            ListViewItem oItem;
            bool lFound;

            // On gaining focus with nothing selected, the first item is selected and focused,
            // unless some item already has the focus.
            if ((bool)RT.IVarGet(__Usual.ToObject(oFocusChangeEvent), "GotFocus"))
            {
                ListView oWin = (ListView)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oFocusChangeEvent), "Window"));
                if (oWin != null && __Usual.__InexactEquals(oWin.GetSelectedItem(), __Usual._NIL))
                {
                    __Array aItems = (__Array)__Usual.ToObject(oWin.GetAllItems());
                    lFound = false;
                    nCount = RT.ALen(aItems);
                    for (i = 1; i <= nCount; i++)
                    {
                        oItem = (ListViewItem)__Usual.ToObject(aItems[(int)i - 1]);
                        if (oItem.Focused)
                        {
                            lFound = true;
                            break;
                        }
                    }

                    if (!lFound)
                    {
                        // Selects item 1; on an empty list GetSelectedItem yields no item, and the
                        // null check skips the rest.
                        oWin.SelectItem(1, true);
                        oItem = (ListViewItem)__Usual.ToObject(oWin.GetSelectedItem());
                        if (oItem != null)
                        {
                            oItem.Focused = true;
                            // Writes the changed Focused flag back to the control.
                            oWin.SetItemAttributes(new __Usual(oItem));
                        }
                    }
                }
            }

            // The owner is notified on both gaining and losing focus, after the selection step
            // above.
            if (RT.IsMethod(__Usual.ToObject(Owner), "ListViewFocusChanged"))
            {
                RT.Send(Owner, (__Usual)"ListViewFocusChanged", new __Usual(this), oFocusChangeEvent);
            }

            return base.FocusChange(oFocusChangeEvent);
        }

        public virtual __Array GetCheckedArray(bool lChecked)
        {
            __Array aRet;
            ListViewItem oItemThis, oItemNext;

            aRet = RT.ArrayBuild();
            // Walks the items with GetNextItem, each call continuing after the previous item's
            // ItemIndex until no item is returned; GetSelectedArray uses the same walk with true
            // instead of false as the fifth argument.
            oItemThis = (ListViewItem)__Usual.ToObject(GetNextItem(0, __Usual._NIL, __Usual._NIL, __Usual._NIL, false));
            while (oItemThis != null)
            {
                // Keeps the items whose Checked state equals lChecked, so passing false returns
                // the unchecked items.
                if (__Usual.__InexactEquals(oItemThis.Checked, lChecked))
                {
                    RT.AAdd(aRet, new __Usual(oItemThis));
                }
                oItemNext = (ListViewItem)__Usual.ToObject(GetNextItem(0, __Usual._NIL, __Usual._NIL, __Usual._NIL, false, (uint)oItemThis.ItemIndex));
                oItemThis = oItemNext;
            }

            return aRet;
        }

        public virtual __Array GetSelectedArray(params __Usual[] args)
        {
            __Array aRet;
            ListViewItem oItemThis, oItemNext;

            aRet = RT.ArrayBuild();

            oItemThis = (ListViewItem)__Usual.ToObject(GetNextItem(0, __Usual._NIL, __Usual._NIL, __Usual._NIL, true));
            while (oItemThis != null)
            {
                RT.AAdd(aRet, new __Usual(oItemThis));
                oItemNext = (ListViewItem)__Usual.ToObject(GetNextItem(0, __Usual._NIL, __Usual._NIL, __Usual._NIL, true, (uint)oItemThis.ItemIndex));
                oItemThis = oItemNext;
            }

            return aRet;
        }

        public override __Usual Destroy(params __Usual[] args)
        {
            // Errors while destroying the menu are swallowed so that base.Destroy always runs.
            try
            {
                if (__Usual.__InexactNotEquals(this.ContextMenu, new __Usual(null)))
                {
                    RT.__InternalSend(this.ContextMenu, "Destroy", new __Usual[0]);
                    this.ContextMenu = new __Usual(null);
                }
            }
            catch
            {
            }

            return base.Destroy();
        }

        public virtual unsafe bool SetSortColumn(uint nCol, uint dwFlag)
        {
            int hheader;
            _winHDITEM stHDLITEM;

            // Fetches the header control's handle and reads the column's format bits before
            // changing only the sort bits, so alignment and the other format flags survive.
            hheader = Win32.SendMessage(Handle(), LVM_GETHEADER, 0u, 0);
            stHDLITEM.mask = HDI_FORMAT;

            // nCol is 1-based and is converted to 0-based here; the callers shown pass only values
            // above 0, since 0 would wrap around as an unsigned value.
            Win32.SendMessage(hheader, HDM_GETITEM, nCol - 1u, (int)(&stHDLITEM));

            // Masking clears the sort-up (0x0400) and sort-down (0x0200) bits and
            // keeps all other format bits.
            stHDLITEM.fmt = stHDLITEM.fmt & ~(int)(HDF_SORTUP | HDF_SORTDOWN);
            if (dwFlag != HDF_KEEP_MASK)
            {
                stHDLITEM.fmt = stHDLITEM.fmt | (int)dwFlag;
            }

            // Returns true when the header accepted the new format.
            return Win32.SendMessage(hheader, HDM_SETITEM, nCol - 1u, (int)(&stHDLITEM)) != 0;
        }

        public virtual void SortByColumn(__Usual xLVColumn, bool lForceDescending)
        {
            uint nCol;
            ListViewColumn oCol;

            // Accepts either a ListViewColumn or any value GetColumn takes; a NIL argument
            // defaults to column 1.
            if (RT.IsInstanceOfUsual(xLVColumn, "ListViewColumn"))
            {
                oCol = (ListViewColumn)__Usual.ToObject(xLVColumn);
            }
            else
            {
                RT.Default(ref xLVColumn, (__Usual)1);
                oCol = (ListViewColumn)__Usual.ToObject(GetColumn(xLVColumn));
            }

            // The same column again flips the direction, while a different column first clears the
            // old header indicator and resets the direction to false. For example, the first click
            // on a column gives lDescend false, the second gives true and the third gives false.
            if (oCol == oSortColumn)
            {
                lDescend = !lDescend;
            }

            if (oCol != oSortColumn)
            {
                RemoveSort();
            }

            // Applied after the toggle and the reset, so a forced call always ends with lDescend
            // true.
            if (lForceDescending)
            {
                lDescend = true;
            }

            nCol = (uint)__GetColumnIndexFromSymbol(oCol.NameSym);

            // An unknown column symbol gives 0, which skips the header indicator, the
            // selected-column highlight and SaveSortOrder; the column is still stored and DoSort
            // still runs.
            if (nCol > 0)
            {
                SetSelectedColumn(nCol);
                uint dwFlag;
                if (lDescend)
                {
                    dwFlag = HDF_SORTUP;
                }
                else
                {
                    dwFlag = HDF_SORTDOWN;
                }

                SetSortColumn(nCol, dwFlag);
                if (RT.IsMethod(__Usual.ToObject(Owner), "SaveSortOrder"))
                {
                    RT.Send(Owner, (__Usual)"SaveSortOrder", oCol.NameSym, lDescend);
                }
            }

            // Stored before DoSort, so the column and lDescend are both current when sorting runs.
            oSortColumn = oCol;

            DoSort();
        }

        public virtual void RemoveSort()
        {
            uint nCol;

            // Clears the header indicator only for a column that can still be found; the sort
            // state is reset either way.
            if (oSortColumn != null)
            {
                nCol = (uint)__GetColumnIndexFromSymbol(oSortColumn.NameSym);
                if (nCol > 0)
                {
                    SetSortColumn(nCol, HDF_KEEP_MASK);
                }
            }

            lDescend = false;
            oSortColumn = null;
        }

        public virtual __Usual SortRule(params __Usual[] args)
        {
            __Usual xVal1 = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            __Usual xVal2 = (args != null && args.Length >= 2) ? args[1] : __Usual._NIL;

            // Empty values become a single space; an empty numeric 0 also becomes a space, which
            // Val turns back into 0 below if the other side is numeric.
            if (RT.Empty(xVal1))
            {
                xVal1 = " ";
            }

            if (RT.Empty(xVal2))
            {
                xVal2 = " ";
            }

            // List item descriptors are compared by their Name.
            if (RT.IsObject(xVal1) && RT.IsInstanceOf(__Usual.ToObject(xVal1), "ListItemDesc"))
            {
                xVal1 = RT.IVarGet(__Usual.ToObject(xVal1), "Name");
            }

            if (RT.IsObject(xVal2) && RT.IsInstanceOf(__Usual.ToObject(xVal2), "ListItemDesc"))
            {
                xVal2 = RT.IVarGet(__Usual.ToObject(xVal2), "Name");
            }

            // For database record list owners, each record is replaced by a value fetched from the
            // owner: through the first entry of its Columns for DBRecordListWindow2, or through
            // GetDBRecordVal with argument 1 for DBRecordListWindow.
            if (RT.IsInstanceOf(__Usual.ToObject(Owner), "DBRecordListWindow2"))
            {
                if (RT.IsObject(xVal1) && RT.IsInstanceOf(__Usual.ToObject(xVal1), "DBRecord"))
                {
                    xVal1 = RT.Send(Owner, (__Usual)"__GetDBRecordVal", xVal1, ((IIndexer)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(Owner), "Columns")))[0], 0);
                }

                if (RT.IsObject(xVal2) && RT.IsInstanceOf(__Usual.ToObject(xVal2), "DBRecord"))
                {
                    xVal2 = RT.Send(Owner, (__Usual)"__GetDBRecordVal", xVal2, ((IIndexer)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(Owner), "Columns")))[0], 0);
                }
            }
            else if (RT.IsInstanceOf(__Usual.ToObject(Owner), "DBRecordListWindow"))
            {
                if (RT.IsObject(xVal1) && RT.IsInstanceOf(__Usual.ToObject(xVal1), "DBRecord"))
                {
                    xVal1 = RT.Send(Owner, (__Usual)"GetDBRecordVal", xVal1, 1);
                }

                if (RT.IsObject(xVal2) && RT.IsInstanceOf(__Usual.ToObject(xVal2), "DBRecord"))
                {
                    xVal2 = RT.Send(Owner, (__Usual)"GetDBRecordVal", xVal2, 1);
                }
            }

            // If either side is numeric, any string side is converted with Val, so 5 against "12"
            // compares 5 with 12 rather than comparing text.
            if (RT.IsNumeric(xVal1) || RT.IsNumeric(xVal2))
            {
                if (RT.IsString(xVal1))
                {
                    xVal1 = RT.Val((string)xVal1);
                }
                if (RT.IsString(xVal2))
                {
                    xVal2 = RT.Val((string)xVal2);
                }
            }

            // Dates become DToS strings in yyyymmdd form, and DateTime values below use the "u"
            // universal sortable format, so string order matches chronological order.
            if (RT.IsDate(xVal1))
            {
                xVal1 = RT.DToS((__Date)xVal1);
            }

            if (RT.IsDate(xVal2))
            {
                xVal2 = RT.DToS((__Date)xVal2);
            }

            if ((Type)__Usual.ToObject(RT.__InternalSend(xVal1, "GetType", new __Usual[0])) == typeof(DateTime))
            {
                xVal1 = ((DateTime)__Usual.ToObject(xVal1)).ToString("u");
            }

            if ((Type)__Usual.ToObject(RT.__InternalSend(xVal2, "GetType", new __Usual[0])) == typeof(DateTime))
            {
                xVal2 = ((DateTime)__Usual.ToObject(xVal2)).ToString("u");
            }

            // Logical values are compared in their string form.
            if (RT.IsLogic(xVal1))
            {
                xVal1 = RT.AsString(xVal1);
            }
            if (RT.IsLogic(xVal2))
            {
                xVal2 = RT.AsString(xVal2);
            }

            // Descending order swaps the 1 and -1 results; a comparison between incompatible types
            // throws and ends in 0, so the pair is treated as equal.
            try
            {
                if (lDescend)
                {
                    if (xVal1 < xVal2)
                    {
                        return 1;
                    }
                    if (xVal1 > xVal2)
                    {
                        return -1;
                    }

                    return 0;
                }
                else
                {
                    if (xVal1 > xVal2)
                    {
                        return 1;
                    }
                    if (xVal1 < xVal2)
                    {
                        return -1;
                    }

                    return 0;
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }
    }
}
