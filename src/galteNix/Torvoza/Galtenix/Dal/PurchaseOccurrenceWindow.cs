/*
 * Base list of purchase occurrences for one record held in oItem, with loading, refresh, deletion
 * and row icons. Load fills aItems from the record's Occurrences and skips the work when the same
 * record is requested again without lForceReload. Refresh forces that reload and restores the
 * previous selection. _Delete asks for confirmation and removes the selected rows one by one, with
 * a progress dialog when there are several.
 */
using Torvoza.Galtenix.Dal;

using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using App = Library_XSharp.Functions;
using Functions = Library_XSharp.Functions;


public class PurchaseOccurrenceWindow : DBRecordListWindow
{
    protected DBItem oItem = null!;
    public virtual DBItem Item { get { return oItem; } }

    public PurchaseOccurrenceWindow(object oOwner, Project oProject, string? cListHeader = null)
        : base(oOwner, oProject, cListHeader)
    {
    }

    public virtual unsafe void _Delete(string cExtraWarnMsg)
    {
        // Users whose TenderRights value is above 1 cannot delete; the method returns without any
        // message.
        if ((int)oProject.User.TenderRights > 1)
            return;

        __Array aItems = this.GetSelectedDBRecords();
        uint nCount = aItems.ALen();
        if (nCount == 0)
            return;

        if (nCount == 1)
        {
            DBRecord oItem = (DBRecord)aItems[0];

            // A non-empty extra warning goes first, followed by a blank line before the
            // confirmation text.
            string cTxt = (string.IsNullOrEmpty(cExtraWarnMsg) ? "" : cExtraWarnMsg + "\r\n\r\n");

            // The record's name is used when it has one; otherwise a generic "marked element" text
            // is shown.
            if (!oItem.Name.Empty())
                cTxt += Language.GetLang("LANG_CONFIRM_DELETE") + " " + oItem.Name;
            else
                cTxt += Language.GetLang("LANG_CONFIRM_DELETE_MARKED_ELEMENT");

            if (App.YesNoBox(Language.GetLang("LANG_DELETE"), cTxt, this))
            {
                this.Remove(oItem);
            }
        }
        else if (nCount > 1)
        {
            if (App.YesNoBox(Language.GetLang("LANG_DELETE"),
                    (string.IsNullOrEmpty(cExtraWarnMsg) ? "" : cExtraWarnMsg + "\r\n\r\n") + Language.GetLang("LANG_CONFIRM_DELETE_MARKED_ELEMENTS"),
                    this)
                )
            {
                Functions.ShowWaitCursor();
                // The range runs from 0 to the row count, so with 3 rows the position steps 1, 2,
                // 3 and reaches the end on the last removal.
                ProgressBarDialog oProgressBarDialog = new ProgressBarDialog(this)
                {
                    Range = new VO.Range(0, (int)nCount),
                    Caption = Language.GetLang("LANG_DELETING")
                };

                oProgressBarDialog.Show(3);
                VOGUIClasses.Functions.ApplicationExec(1);

                // Redrawing of the list view is suspended during the removals and released by
                // passing null after the loop.
                VOWin32APILibrary.Functions.LockWindowUpdate(this.oListView.Handle());
                for (uint i = 1; i <= nCount; i++)
                {
                    var oItem = (DBRecord)aItems[(int)i - 1];
                    oProgressBarDialog.AppendProgress(oItem.Name);
                    oProgressBarDialog.Position = (int)i;
                    this.Remove(oItem);
                }
                VOWin32APILibrary.Functions.LockWindowUpdate(null);
                oProgressBarDialog.EndDialog(1);
                Functions.ShowNormalCursor();
            }
        }
    }

    public override void Delete(params __Usual[] a)
    {
        _Delete("");
    }

    public override int GetImageIndex(DBRecord oItem)
    {
        // Records without a status icon property, and empty records, show image 0; the overlay
        // index below follows the same rule.
        if (!oItem.Empty() && oItem.IsAccess(f._statusiconindex))
            return (int)oItem.GetIVar(f._statusiconindex);
        else
            return 0;
    }

    public override int GetOverlayImageIndex(DBRecord oItem)
    {
        if (!oItem.Empty() && oItem.IsAccess(f._overlayiconindex))
            return (int)oItem.GetIVar(f._overlayiconindex);
        else
            return 0;
    }

    public override __Usual ListViewKeyDown(params __Usual[] a)
    {
        __Usual oListViewKeyEvent = a.Length >= 1 ? a[0] : __Usual._NIL;

        // F5 (key code 116) reloads the list when a record is loaded and is not passed on to the
        // base handler.
        if (oListViewKeyEvent.GetIVar("KeyCode") == 116 && !oItem.Empty())
        {
            this.Refresh();
            return __Usual._NIL;
        }

        // Ctrl+A selects all rows: GetKeyState returns a negative value while Ctrl is held. The
        // key is still passed on to the base handler.
        if (oListViewKeyEvent.GetIVar("KeyCode") == 65 && VOWin32APILibrary.Functions.GetKeyState(0x11) < 0)
        {
            this.SelectAll();
        }

        return base.ListViewKeyDown(oListViewKeyEvent);
    }

    public virtual bool Load(DBItem oItem, bool lForceReload)
    {
        // Loading the same record again is skipped unless lForceReload is set; Refresh passes true
        // so its reload always runs.
        if (!this.oItem.Empty() && this.oItem == oItem && !lForceReload)
            return true;
        this.oItem = oItem;
        aItems = oItem.Occurrences;
        // Only level items change the caption, to the localized "articles in" text plus type and
        // label.
        if (oItem.IsInstanceOf(f._levelitem))
        {
            LevelItem oLItem = (LevelItem)oItem;
            this.Caption = Language.GetLang("LANG_ARTICLES_IN") + oLItem.TypeText + ": " + oLItem.Label;
        }
        base.RefreshListView();
        return true;
    }

    public virtual void Refresh(params __Usual[] a)
    {
        Functions.ShowWaitCursor();
        // Stays 0 when nothing is selected, and only a positive index is selected again after the
        // reload.
        int nOldItem = 0;
        if (!oItem.Empty())
        {
            VO.ListViewItem oOldItem = GetSelectedItem();
            if (!oOldItem.Empty())
                nOldItem = oOldItem.ItemIndex;

            Load(oItem, true);
            base.RefreshListView();
            if (nOldItem > 0)
            {
                this.oListView.SelectItem(nOldItem);
                this.oListView.SetFocus();
            }
        }
        Functions.ShowNormalCursor();
    }

    public virtual void ReloadSelectedItem(params __Usual[] a)
    {
        DBRecord oItem = this.GetSelectedDBRecord();
        if (oItem.Empty())
            return;
        // The record is reread from storage; if that fails its row is left untouched.
        if (!oItem.Load(null))
            return;
        // The row is updated in place without moving focus to it.
        this._UpdateItem(oItem, f._nofocus);
    }
}
