/*
 * Next/previous navigation that reads each row's record straight from the list item. NextItem
 * takes the row at nListIndex, unwraps the DBRecordListItemDesc stored under the ITEM key, moves
 * the selection highlight onto that row and hands the record to the owner's FillDataSavingFirst.
 * The wait cursor is shown before any check, so every early return has to restore it.
 */
using System.Diagnostics.CodeAnalysis;
using Torvoza.Galtenix.Classes;
using XSharp;
using XSharp.Internal;
using VO;
using Functions = XSharp.RT.Functions;

	public class DBRecordNextPrevContainer : NextPrevContainer
    {
        /// <summary>The owner window that shows the record of the current row.</summary>
        public DBRecordNextPrevContainer(params __Usual[] args) : base(args)
        {
        }

        [ClipperCallingConvention(new string[] { "oItem" })]
        public virtual __Usual FillDataSavingFirst(params __Usual[] args)
        {
            var oItem = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
            return __Usual._NIL;
        }
        public override void NextItem()
        {
            Library_XSharp.Functions.ShowWaitCursor();
            if (Functions.Empty(this.oListWindow))
            {
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            var oListView = this.oListWindow.ListView;
            var oListItem = (ListViewItem)__Usual.ToObject(oListView.GetItemAttributes(this.nListIndex));
            if (Functions.Empty(oListItem))
            {
                new ErrorBox(__Usual._NIL, "Error when fetching next element").Show();
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            // The ITEM value is cast to DBRecordListItemDesc, so every row of this list must carry
            // one. Its Item is the record passed on.
            var oDBRecord = ((DBRecordListItemDesc)__Usual.ToObject(oListItem.GetValue(new __Symbol("ITEM")))).Item;
            if (Functions.Empty(oDBRecord))
            {
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            // Clear the old highlight before setting the new one so that only one row stays
            // selected and focused.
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
            // The owner is sent the record object here, not a numeric id as the base class sends.
            Functions.Send(this.oWin, "FillDataSavingFirst", new __Usual(oDBRecord));
            Library_XSharp.Functions.ShowNormalCursor();
            return;
        }
    }

