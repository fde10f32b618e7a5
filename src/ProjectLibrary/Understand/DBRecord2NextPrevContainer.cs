/*
 * Moves the record view to the list row at nListIndex. It fetches that row and asks the list
 * window, cast to DBRecordListWindow2, for the row's record. It then moves the selection highlight
 * to the row and sends the record to the owner's FillDataSavingFirst.
 */
using Torvoza.Galtenix.Classes;
using XSharp;
using VO;
using Functions = XSharp.RT.Functions;

	public class DBRecord2NextPrevContainer : NextPrevContainer
    {
        /// <summary>The owner window that shows the record of the current row.</summary>
        public DBRecord2NextPrevContainer(params __Usual[] args) : base(args)
        {
        }

        public override void NextItem()
        {
            if (Functions.Empty(this.oListWindow))
            {
                return;
            }
            Library_XSharp.Functions.ShowWaitCursor();
            var oLB = this.oListWindow.ListView;
            // The cast assumes the list window set on this container is a DBRecordListWindow2; its
            // GetDBRecord maps the list item to its record.
            var oDBRecordListWin = (DBRecordListWindow2)this.oListWindow;
            var oListItem = (ListViewItem)__Usual.ToObject(oLB.GetItemAttributes(this.nListIndex));
            if (Functions.Empty(oListItem))
            {
                new ErrorBox(__Usual._NIL, "Error when fetching next element").Show();
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            var oDBItem = oDBRecordListWin.GetDBRecord(oListItem);
            // When the row has no record, only the cursor is restored: the highlight and the
            // record shown stay as they were.
            if (Functions.Empty(oDBItem))
            {
                Library_XSharp.Functions.ShowNormalCursor();
                return;
            }
            ListViewItem oListItemLast = (ListViewItem)__Usual.ToObject(oLB.GetSelectedItem());
            if (!Functions.Empty(oListItemLast))
            {
                oListItemLast.Selected = false;
                oListItemLast.Focused = false;
                oLB.SetItemAttributes(new __Usual(oListItemLast));
            }
            oListItem.Selected = true;
            oListItem.Focused = true;
            oLB.SetItemAttributes(new __Usual(oListItem));
            // The record is sent only after the highlight has moved, so the owner loads it with
            // the new row already selected.
            Functions.Send(this.oWin, "FillDataSavingFirst", new __Usual(oDBItem));
            Library_XSharp.Functions.ShowNormalCursor();
            return;
        }
    }

