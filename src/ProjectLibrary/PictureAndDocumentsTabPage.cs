/*
 * Tab page that shows a PictureAndDocumentsSplitWindow and passes drawing, loading and read-only
 * state to both of its panes, while Save reaches only the picture pane. Notify relays events to
 * the owner in the same way as the split window.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using static XSharp.RT.Functions;

public class PictureAndDocumentsTabPage : TabDialogPage
{
    protected PictureAndDocumentsSplitWindow oSplitWin;
    protected Project oProject;

    public override void DrawControls(params __Usual[] a)
    {
        this.oSplitWin.PictureWin.DrawControls();
        this.oSplitWin.DocumentWin.DrawControls();
        lControlsDrawn = true;
    }

    public override bool Load(FieldDataManager oFieldDataManager, bool lForceReload)
    {
        DBItem oItem;

        if (!IsInstanceOf(oFieldDataManager, "FieldDataManager"))
        {
            return false;
        }

        oItem = oFieldDataManager.Item;

        return this.LoadFromItem(oItem, lForceReload);
    }

    public virtual bool LoadFromItem(DBItem oItem, bool lForceReload)
    {
        // Controls are drawn on the first load if they have not been drawn yet.
        if (!lControlsDrawn)
        {
            this.DrawControls();
        }

        // Pending picture changes are saved before the new item replaces them, and the result of
        // that save is ignored. Document loading is skipped when the picture load fails, because
        // && short-circuits.
        this.oSplitWin.PictureWin.Save();
        return this.oSplitWin.PictureWin.LoadFromItem(oItem, lForceReload) && this.oSplitWin.DocumentWin.LoadFromItem(oItem, lForceReload);
    }

    public virtual __Usual Notify(params __Usual[] a)
    {
        int nArgs = a != null ? a.Length : 0;
        __Usual sEvent = nArgs >= 1 ? a[0] : __Usual._NIL;
        __Usual uExtra = nArgs >= 2 ? a[1] : __Usual._NIL;

        if (IsMethod(__Usual.ToObject(this.Owner), "Notify"))
        {
            Send(this.Owner, "Notify", sEvent, uExtra);
        }

        return __Usual._NIL;
    }

    public override bool Save(params __Usual[] a)
    {
        return this.oSplitWin.PictureWin.Save();
    }

    public override void SetReadOnly(bool lValue)
    {
        this.oSplitWin.PictureWin.SetReadOnly(lValue);
        this.oSplitWin.DocumentWin.SetReadOnly(lValue);
    }
}
