/*
 * Steps an owner window through the rows of a list window one record at a time, skipping rows the
 * owner rejects. The ListWindow setter records the selected row in nListIndex and refreshes the
 * two toolbar items. GoNext, GoPrev and MenuCommand change nListIndex and then call NextItem,
 * which loads that row into the owner and moves the selection. The owner in oWin is reached only
 * by late-bound sends: it must answer CheckListItemDesc, FillDataSavingFirst and
 * EnableAccelerators, and it may have a ToolBar.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torvoza.Galtenix.Classes;
using XSharp;
using XSharp.Internal;
using VO;
using Functions = XSharp.RT.Functions;

	public class NextPrevContainer
    {
        protected ListWindowCommon oListWindow;
        public virtual ListWindowCommon ListWindow
        {
            get
            {
                return this.oListWindow;
            }
            set
            {
                this.oListWindow = value;
                if (Functions.Empty(this.oListWindow))
                {
                    return;
                }
                var oLB = this.oListWindow.ListView;
                if (Functions.Empty(oLB))
                {
                    return;
                }
                var oListItem = (ListViewItem)__Usual.ToObject(oLB.GetSelectedItem());
                if (Functions.Empty(oListItem))
                {
                    return;
                }
                // The setter seeds nListIndex from the current selection. With no list view or no
                // selected row, the old index is kept and the toolbar is not refreshed.
                this.nListIndex = oListItem.ItemIndex;
                this.DisableEnableToolBarItems();
            }
        }
        protected __Usual oWin = __Usual._NIL;
        /// <summary>
        /// Index of the row the owner currently shows. FindNextItemIndex searches from it and
        /// returns it unchanged when nothing further is found.
        /// </summary>
        protected int nListIndex;
        [ClipperCallingConvention(new string[] { "oOwner" })]
        public NextPrevContainer(params __Usual[] args)
        {
            var oOwner = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            this.oWin = oOwner;
            return;
        }
        public virtual void DisableEnableToolBarItems()
        {
            if (Functions.Empty(Functions.IVarGet(__Usual.ToObject(this.oWin), "ToolBar")))
            {
                return;
            }
            // Items 1091 and 1092 are the ones MenuCommand routes to GoNext and GoPrev. Both start
            // disabled and are enabled only when an accepted row exists further in that direction.
            Functions.Send(Functions.IVarGet(__Usual.ToObject(this.oWin), "ToolBar"), "DisableItem", 1091);
            Functions.Send(Functions.IVarGet(__Usual.ToObject(this.oWin), "ToolBar"), "DisableItem", 1092);
            if (!Functions.Empty(this.ListWindow) && !Functions.Empty(this.ListWindow.ListView))
            {
                if (this.FindNextItemIndex(true) > this.nListIndex)
                {
                    Functions.Send(Functions.IVarGet(__Usual.ToObject(this.oWin), "ToolBar"), "EnableItem", 1091);
                }
                if (this.FindNextItemIndex(false) < this.nListIndex)
                {
                    Functions.Send(Functions.IVarGet(__Usual.ToObject(this.oWin), "ToolBar"), "EnableItem", 1092);
                }
            }
            Functions.Send(this.oWin, "EnableAccelerators");
            return;
        }
        public virtual int FindNextItemIndex(bool lNext)
        {
            if (Functions.Empty(this.oListWindow))
            {
                // Without a list window the result is 0, whatever nListIndex holds.
                return 0;
            }
            // nReturn keeps the start index, so a search that runs off the end of the list reports
            // "nothing found" as the current index.
            int nReturn = this.nListIndex;
            int nNextIndex = nReturn;
            ListItemDesc oListItemDesc;
            do
            {
                var aItems = this.oListWindow.GetNextListItems(lNext, 1, nNextIndex);
                if (Functions.Empty(aItems))
                {
                    return nReturn;
                }
                oListItemDesc = (ListItemDesc)__Usual.ToObject(aItems[0]);
                if (Functions.Empty(oListItemDesc))
                {
                    return nReturn;
                }
                nNextIndex = oListItemDesc.Index;
            }while(!(bool)Functions.Send(this.oWin, "CheckListItemDesc", new __Usual(oListItemDesc))) ;
            return nNextIndex;
        }
        public virtual void GoNext()
        {
            // If no further row is accepted, nListIndex stays the same and NextItem reloads the
            // current row.
            this.nListIndex = this.FindNextItemIndex(true);
            this.NextItem();
            return;
        }
        public virtual void GoPrev()
        {
            this.nListIndex = this.FindNextItemIndex(false);
            this.NextItem();
            return;
        }
        public virtual bool CanGoNext()
        {
            // True only when the search found an accepted row past the current one; otherwise it
            // returns the current index, which is not greater.
            return this.FindNextItemIndex(true) > this.nListIndex;
        }
        public virtual bool CanGoPrev()
        {
            return this.FindNextItemIndex(false) < this.nListIndex;
        }
        [ClipperCallingConvention(new string[] { "oEvent" })]
        public virtual __Usual MenuCommand(params __Usual[] args)
        {
            var oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            if (Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1091)
            {
                this.GoNext();
            }
            else if(Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1092)
            {
                this.GoPrev();
            }
            else if(Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") > 50000)
            {
                // Ids above 50000 select a row directly, so 50007 jumps to row 7.
                this.nListIndex = (int)(Functions.IVarGet(__Usual.ToObject(oEvent), "ItemId") - 50000);
                this.NextItem();
            }
            return __Usual._NIL;
        }
        public virtual void NextItem()
        {
            Library_XSharp.Functions.ShowWaitCursor();
            if (Functions.Empty(this.oListWindow))
            {
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            var oListView = this.oListWindow.ListView;
            if (Functions.Empty(oListView))
            {
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            var oListItem = (ListViewItem)__Usual.ToObject(oListView.GetItemAttributes(this.nListIndex));
            if (Functions.Empty(oListItem))
            {
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            int nId = 0;
            // The row's ID may be stored as a number or a string. A string is converted with Val;
            // anything else is reported, and 0 is sent.
            if (Functions.IsNumeric(oListItem.GetValue(new __Symbol("ID"))))
            {
                nId = (int)oListItem.GetValue(new __Symbol("ID"));
            }
            else if(Functions.IsString(oListItem.GetValue(new __Symbol("ID"))))
            {
                nId = (int)Functions.Val((string)oListItem.GetValue(new __Symbol("ID")));
            }
            else
            {
                Functions.QOut("ERROR: NextPrevContainer:NextItem() id is not numeric or string");
            }
            // Here, unlike in the two subclasses, the owner is filled with the id before the
            // highlight moves.
            Functions.Send(this.oWin, "FillDataSavingFirst", nId);
            ListViewItem oListItemLast = (ListViewItem)__Usual.ToObject(oListView.GetSelectedItem());
            if (!Functions.Empty(oListItemLast))
            {
                oListItemLast.Selected = false;
                oListItemLast.Focused = false;
                oListView.SetItemAttributes(new __Usual(oListItemLast));
            }
            oListItem.Selected = true;
            oListItem.Focused = true;
            oListView.SetItemAttributes(new __Usual(oListItem));
            Library_XSharp.Functions.ShowNormalCursor();
            return;
        }
    }
