using System;
using System.Collections.Generic;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Domain;
using Languages;
using Desktop.Common.Dialogs.Legacy;
using Library_XSharp;
using static XSharp.RT.Functions;

public class OfferedArticleDetailBaseWindow : DBItemDetailWindow
{
    protected GUIElement oAlternativeTo;
    protected GUIElementButton oGEManufacturer;
    public DBRecordListWindowCommon oListWindow;

    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        base.Load(oItem, lForceReload);
        // The alternative-to field is editable only when the item already has an alternative;
        // otherwise it stays read-only.
        if (!Empty(((OfferedArticle)oItem).AlternativeToId))
        {
            oAlternativeTo.Control.ReadOnly = false;
        }
        else
        {
            oAlternativeTo.Control.ReadOnly = true;
        }
        return true;
    }

    public virtual void ChooseManufacturer(params object[] a)
    {
        SQLQuery l = new SQLQuery("SELECT s.name, s.supplier_id FROM supplier s ORDER BY s.name");
        if (!l.Success)
        {
            return;
        }
        SelectSupplierDialog i;
        i = new SelectSupplierDialog(this.Owner, oProject);
        i.FillListView(l);
        i.Show(3);
        l.Close();
        if (i.Result == 1)
        {
            int o = i.GetSelectedId();
            // An empty id is ignored, so the dialog cannot clear the manufacturer;
            // ClearChooseManufacturer does that.
            if (!Empty(o))
            {
                ((OfferedArticle)oItem).ManufacturerId = o;
                ((OfferedArticle)oItem).ManufacturerName = i.GetSelectedName();
            }
        }
        // Reloads the displayed name even when the dialog was cancelled, restoring what the item
        // holds.
        oContainer.ReLoadProperty(f._manufacturername);
    }

    public virtual void ClearChooseManufacturer(params object[] a)
    {
        ((OfferedArticle)oItem).ManufacturerId = 0;
        ((OfferedArticle)oItem).ManufacturerName = "";
        oContainer.ReLoadProperty(f._manufacturername);
    }

    public virtual object Notify(params object[] a)
    {
        int o;
        if (a == null)
        {
            o = 0;
        }
        else
        {
            o = a.Length;
        }
        object i = o >= 1 ? a[0] : null;
        object l = o >= 2 ? a[1] : null;
        if ((Symbol)i == f._update)
        {
            // Save pushes control values into the item before the reload; with the order reversed,
            // Load would overwrite the edits with stored values.
            oContainer.Save();
            // Prices are recomputed only when the update came from a price-correction list, so
            // other updates leave derived prices untouched.
            if (!Empty(l) && IsInstanceOf(l, f._pricecorrection))
            {
                ((OfferedArticle)oItem).UpdatePrices();
            }
            oContainer.Load();
            if (!Empty(oListWindow) && !Empty(oItem))
            {
                oListWindow._UpdateItem(oItem, f._nofocus);
            }
            // Cleared after the reload so the reload itself does not leave the window marked as
            // changed.
            this.lHasChanged = false;
        }
        return null;
    }

    public override bool Save(params object[] a)
    {
        if (base.Save())
        {
            Notify(f._update);
            return true;
        }
        return false;
    }
}

public class OfferedArticleDetailViewWindowStarter
{

    private Project oProject;
    private DBRecord oItem;
    private ListWindowCommon oListWindow;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        OfferedArticleDetailViewWindow window;
        window = new OfferedArticleDetailViewWindow(oParentPointer, oProject, oItem);
        window.ListWindow = oListWindow;
        return window;
    }

    public virtual void Start(Project oProject, DBRecord oItem, ListWindowCommon oListWindow)
    {
        this.oProject = oProject;
        this.oItem = oItem;
        this.oListWindow = oListWindow;
        VulcanDialogService.ShowDialog(this.BuildWindow);
    }
}

public class OfferedArticleDetailViewWindow : NextPrevSplitWindow, IVulcanDialog
{
    protected OfferedArticleDetailWindow oDetailWindow;
    protected PriceCorrectionListWindow oPriceCorrectionListWindow;
    protected LifeTimeCostListWindow oLifetimeCostListWindow;
    protected PartOfOfferedArticleListWindow oSubComponentsListWindow;
    protected OfferedArticle oCopyItem;
    private EventHandler<int> eDialogClosingEvent;

    public virtual EventHandler<int> DialogClosingEvent
    {
        get
        {
            return eDialogClosingEvent;
        }
        set
        {
            eDialogClosingEvent = value;
        }
    }

    public override ListWindowCommon ListWindow
    {
        set
        {
            base.ListWindow = value;
            // The detail pane needs the list window to refresh its row after saving, so assignment
            // is forwarded.
            oDetailWindow.oListWindow = (DBRecordListWindowCommon)value;
        }
    }

    public virtual void Focus()
    {
        this.SetFocus();
    }

    public virtual IntPtr GetHandle()
    {
        return (IntPtr)this.Handle();
    }

    public virtual string GetCaption()
    {
        return (string)this.Caption;
    }

    public override object Destroy(params object[] a)
    {
        // Raised before base Destroy so the dialog service learns of the close while the window
        // still exists.
        if (eDialogClosingEvent != null) eDialogClosingEvent(this, 0);
        return base.Destroy();
    }

    public virtual void Copy(params object[] a)
    {
        // Only a reference is stored, so a later Paste copies the source item's values as they are
        // at paste time.
        oCopyItem = (OfferedArticle)oDetailWindow.Item;
        // Paste (1261) becomes available only after something has been copied.
        Send(ToolBar, "EnableItem", 1261);
    }

    public override void EnableAccelerators(params object[] a)
    {
        Accelerator = new _Accelerator(12);
    }

    public override bool FillDataSavingFirst(object xin)
    {
        OfferedArticle i = (OfferedArticle)xin;
        // QueryClose doubles as the save prompt when stepping to another item; if the user
        // cancels, all four panes keep showing the current item.
        if ((bool)QueryClose())
        {
            oDetailWindow.Load(i, false);
            oPriceCorrectionListWindow.Load(i);
            oLifetimeCostListWindow.Load(i);
            oSubComponentsListWindow.Load(i);
            DisableEnableToolBarItems();
        }
        // Always true, so the caller's navigation is never blocked here even when the panes were
        // not reloaded.
        return true;
    }

    public override object MenuCommand(params object[] a)
    {
        object i = (a != null ? a.Length : 0) >= 1 ? a[0] : null;
        // Without edit rights Save, Copy and Paste are skipped, but the command still reaches the
        // base class.
        if (oProject.User.TenderRights == PermissionLevel.Edit)
        {
            if (ObjectHelper.GVI(i as object, "ItemId") == 1259)
            {
                Save();
            }
            else if (ObjectHelper.GVI(i as object, "ItemId") == 1260)
            {
                Copy();
            }
            else if (ObjectHelper.GVI(i as object, "ItemId") == 1261)
            {
                Paste();
            }
        }
        return base.MenuCommand(i);
    }

    public virtual object Notify(params object[] a)
    {
        int o;
        if (a == null)
        {
            o = 0;
        }
        else
        {
            o = a.Length;
        }
        object i = o >= 1 ? a[0] : null;
        object l = o >= 2 ? a[1] : null;
        // The owner gets the notification first, when it handles Notify, and the detail pane then
        // saves and reloads.
        if (IsMethod(this.Owner, f._notify))
        {
            Send(this.Owner, f._notify, i, l);
        }
        oDetailWindow.Notify(i, l);
        return null;
    }

    public virtual void Paste(params object[] a)
    {
        if (!Empty(oCopyItem))
        {
            oDetailWindow.Paste(oCopyItem);
        }
    }

    public override object QueryClose(params object[] a)
    {
        object i = (a != null ? a.Length : 0) >= 1 ? a[0] : null;
        int l;
        bool o = (bool)base.QueryClose(i);
        OfferedArticle r = (OfferedArticle)oDetailWindow.Item;
        if (oDetailWindow.HasChanged)
        {
            l = (int)Library_XSharp.Functions.YesNoCancelBox(Language.GetLang("LANG_DATA_CHANGED_CAPTION"), Language.GetLang("LANG_DATA_CHANGED_DESC"), this);
            if (l == 1)
            {
                // The save runs before the missing-data check, so answering No to the warning
                // keeps the window open but the record is already saved.
                oDetailWindow.Save();
                if (!Empty(r) && (Empty(r.ModelNo) || Empty(r.Price)) && !Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_CONFIRM"),
                        Language.GetLang("LANG_MISSING_NO_OR_PRICE"), this))
                {
                    return false;
                }
            }
            else if (l == 3)
            {
                // Cancel keeps the window open; a No answer falls through and returns the base
                // result, discarding the edits.
                o = false;
            }
        }
        return o;
    }

    public virtual void Save(params object[] a)
    {
        oDetailWindow.Save();
    }

    public override object Show(params object[] a)
    {
        base.Show();
        oDetailWindow.SetFocus();
        // Pane 3 starts hidden each time the window is shown.
        this.HidePane(3);
        return null;
    }

}

public class OfferedArticleDetailWindow : OfferedArticleDetailBaseWindow
{

    public virtual void Cancel(params object[] a)
    {
        this.EndDialog(0);
    }

    public virtual void Ok(params object[] a)
    {
        this.EndDialog(1);
    }

    /// <summary>
    /// Copies only descriptive and price fields through the container, which marks them as edited;
    /// the manufacturer and identity of the target stay unchanged.
    /// </summary>
    public virtual void Paste(OfferedArticle oOA)
    {
        GUIElementDBItemContainer i = (GUIElementDBItemContainer)oContainer;
        i.ReLoadPropertyFromItem(oOA, f._modelno);
        i.ReLoadPropertyFromItem(oOA, f._name);
        i.ReLoadPropertyFromItem(oOA, f._modelname);
        i.ReLoadPropertyFromItem(oOA, f._fabricate);
        i.ReLoadPropertyFromItem(oOA, f._comment);
        i.ReLoadPropertyFromItem(oOA, f._price);
        i.ReLoadPropertyFromItem(oOA, f._currency);
    }

    public override object Resize(params object[] a)
    {
        int o;
        if (a == null)
        {
            o = 0;
        }
        else
        {
            o = a.Length;
        }
        object i;
        if (o < 1)
        {
            i = null;
        }
        else
        {
            i = a[0];
        }
        base.Resize(i);
        // When embedded in the split window, the pane is kept 300 wide and as tall as the owner's
        // canvas.
        if (!this.IsModal)
        {
            Send(this.Owner, "SetPaneSize", new Dimension(300, ObjectHelper.GVI(ObjectHelper.GVI(this.Owner as object, "CanvasArea"), "Height")), 1);
        }
        return null;
    }
}
