/*
 * Edits an offered article in a split window. A base form binds text, numeric, combo-box and
 * multi-line controls to the article's properties through a container. A view window puts that
 * form in pane 1 and three list panes beside it, and reloads all four panes with the same article.
 * A starter class keeps the project, the article and the list window in fields so that the dialog
 * service's callback can build the window from them. Saving runs from the form's Save into Notify
 * with the update symbol, which writes the container back, refreshes the controls and updates the
 * row in the list window.
 */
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
using Symbol = XSharp.__Symbol;

/// <summary>
/// Detail form shared by the offered-article windows. Subclasses decide through the constructor
/// flag whether the price fields are shown.
/// </summary>
public class OfferedArticleDetailBaseWindow : DBItemDetailWindow
{
    /// <summary>
    /// Kept in a field because Load changes this control's read-only state for each article.
    /// </summary>
    protected GUIElement oAlternativeTo;
    protected GUIElementButton oGEManufacturer;
    /// <summary>
    /// Filled in by OfferedArticleDetailViewWindow's ListWindow setter. Notify updates this list's
    /// row only when both this list and the item are non-empty.
    /// </summary>
    public DBRecordListWindowCommon oListWindow;

    public OfferedArticleDetailBaseWindow()
    {
    }

    /// <summary>
    /// OfferedArticleDetailBaseWindow(oOwner, oProject, lShowPrice): the supplier's data of an
    /// offered article (article no., name, model, make, manufacturer, price and currency when
    /// lShowPrice, alternative to, comment), bound to the article through the container.
    /// </summary>
    public OfferedArticleDetailBaseWindow(object oOwner, Project oProject, bool lShowPrice)
        : base(oOwner, oProject, false)
    {
        // Used twice in Draw: as the x offset, and as the distance below the top of the canvas.
        const int nMargin = 10;
        oContainer = new GUIElementDBItemContainer();
        DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
        oDrawer.Add(Language.GetLang("LANG_SUPPLIER_ARTICLE_NO"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), f._textvalue, f._modelno)));
        oDrawer.Add(Language.GetLang("LANG_SUPPLIERS_MODEL_NAME"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), f._textvalue, f._name)));
        oDrawer.Add(Language.GetLang("LANG_MODEL"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), f._textvalue, f._modelname)));
        oDrawer.Add(Language.GetLang("LANG_MANUFACTURE"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), f._textvalue, f._fabricate)));
        oGEManufacturer = new GUIElementButton("ChooseManufacturer", 1);
        oDrawer.Add(Language.GetLang("LANG_MANUFACTURER"), new __Usual(oContainer.bindOnlyRead(oGEManufacturer, f._textvalue, f._manufacturername)));
        // OfferedArticleDetailWindow passes true, so that form always shows price and currency.
        if (lShowPrice)
        {
            oDrawer.Add(Language.GetLang("LANG_UNIT_PRICE"), new __Usual(oContainer.bind(new GUIElementNumeric(__Usual._NIL, __Usual._NIL, new __Usual(new priceFieldSpec())), f._value, f._price)));
            oDrawer.Add(Language.GetLang("LANG_CURRENCY"), new __Usual(oContainer.bind(new GUIElementComboBox(oProject.VOAppData.Currencies, 4), f._textvalue, f._currency)));
        }
        // Bound by a symbol built from a string, and kept in oAlternativeTo, so that Load can
        // reach its control.
        oAlternativeTo = oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), f._textvalue, new Symbol("AlternativeToNo"));
        oDrawer.Add(Language.GetLang("LANG_ALTERNATIVE_TO"), new __Usual(oAlternativeTo));
        oDrawer.Add(Language.GetLang("LANG_COMMENT"), new __Usual(oContainer.bind(new GUIElementMultiLine(new __Array(new __Usual[] { 140, 4 }), 2), f._textvalue, f._comment)));
        // The drawer lays the elements out in the order they were added, starting at the point
        // (10, CanvasArea.Top - 10).
        this.Draw(new __Usual(oDrawer), new __Usual(new Point(nMargin, this.CanvasArea.Top - nMargin)), 1, new __Usual(new __Array()));
    }

    public override bool Load(DBRecord oItem, bool lForceReload)
    {
        bool lLoaded = base.Load(oItem, lForceReload);
        // If the base load fails or the item is empty, the base result is returned and the
        // alternative-to control keeps the read-only state of the previous article.
        if (!lLoaded || Empty(oItem))
        {
            return lLoaded;
        }
        // The alternative-to number can be edited only when the article points to another article.
        // For example, an AlternativeToId of 0 counts as empty, so the field becomes read-only.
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
        // Lists every supplier by name. If the query fails, the method returns before any dialog
        // opens and before the manufacturer field is reloaded.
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
        // Only a dialog Result of 1 with a non-empty (non-zero) id changes the article. The
        // manufacturer id and name are always set together.
        if (i.Result == 1)
        {
            int o = i.GetSelectedId();
            if (!Empty(o))
            {
                ((OfferedArticle)oItem).ManufacturerId = o;
                ((OfferedArticle)oItem).ManufacturerName = i.GetSelectedName();
            }
        }
        // Runs whenever the query succeeded, also after a cancelled dialog, so the display is
        // refreshed from the item each time.
        oContainer.ReLoadProperty(f._manufacturername);
    }

    /// <summary>
    /// Removes the manufacturer by setting the id to 0 and the name to empty, then shows the
    /// cleared name.
    /// </summary>
    public virtual void ClearChooseManufacturer(params object[] a)
    {
        ((OfferedArticle)oItem).ManufacturerId = 0;
        ((OfferedArticle)oItem).ManufacturerName = "";
        oContainer.ReLoadProperty(f._manufacturername);
    }

    /// <summary>
    /// Takes up to two arguments, the notification symbol and an optional object; a missing
    /// argument becomes null.
    /// </summary>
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
        // Only the update notification is handled; any other symbol just returns null.
        if ((Symbol)i == f._update)
        {
            // The controls are saved into the item first, so UpdatePrices works on the edited
            // values. The following Load then shows any recomputed prices in the form.
            oContainer.Save();
            // Prices are recalculated only when the second argument is a price-correction
            // instance.
            if (!Empty(l) && IsInstanceOf(l, f._pricecorrection))
            {
                ((OfferedArticle)oItem).UpdatePrices();
            }
            oContainer.Load();
            if (!Empty(oListWindow) && !Empty(oItem))
            {
                oListWindow._UpdateItem(oItem, f._nofocus);
            }
            // Clearing the flag keeps QueryClose in the view window from asking about changes that
            // have just been saved.
            this.lHasChanged = false;
        }
        return null;
    }

    public override bool Save(params __Usual[] a)
    {
        // Calls Notify only after the base save succeeds. No second argument is passed, so this
        // path never updates prices.
        if (base.Save())
        {
            Notify(f._update);
            return true;
        }
        return false;
    }
}

/// <summary>
/// Keeps the arguments of Start in fields, because the dialog service calls BuildWindow later with
/// only a parent handle and dialog parameters.
/// </summary>
public class OfferedArticleDetailViewWindowStarter
{

    private Project oProject;
    private DBRecord oItem;
    private ListWindowCommon oListWindow;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        OfferedArticleDetailViewWindow window;
        // The parent handle becomes the window's owner, and the stored article is loaded into all
        // of its panes.
        window = new OfferedArticleDetailViewWindow(oParentPointer, oProject, oItem);
        window.ListWindow = oListWindow;
        return window;
    }

    public virtual void Start(Project oProject, DBRecord oItem, ListWindowCommon oListWindow)
    {
        this.oProject = oProject;
        this.oItem = oItem;
        this.oListWindow = oListWindow;
        // The three fields must already be set here, because BuildWindow reads them when the
        // service calls it.
        VulcanDialogService.ShowDialog(this.BuildWindow);
    }
}

/// <summary>
/// Split window for one offered article: the detail form, price corrections, lifetime costs and
/// sub-components, with tool-bar copy, paste and save.
/// </summary>
public class OfferedArticleDetailViewWindow : NextPrevSplitWindow, IVulcanDialog
{
    protected OfferedArticleDetailWindow oDetailWindow;
    protected PriceCorrectionListWindow oPriceCorrectionListWindow;
    protected LifeTimeCostListWindow oLifetimeCostListWindow;
    protected PartOfOfferedArticleListWindow oSubComponentsListWindow;
    /// <summary>
    /// Set by Copy from the article shown in the detail form; Paste copies its fields into the
    /// form.
    /// </summary>
    protected OfferedArticle oCopyItem;
    protected Project oProject;
    /// <summary>
    /// Called with 0 from Destroy, before the base window is destroyed.
    /// </summary>
    private EventHandler<int> eDialogClosingEvent;

    /// <summary>
    /// OfferedArticleDetailViewWindow(oOwner, oProject, oItem): the offered article's detail pane
    /// beside its price corrections, lifetime costs (pane 3, hidden on Show) and sub-components,
    /// all loaded with the article; the tool bar steps through the list window.
    /// </summary>
    public OfferedArticleDetailViewWindow(object oOwner, Project oProject, DBRecord oItem)
        : base(oOwner)
    {
        this.oProject = oProject;
        this.Caption = Language.GetLang("LANG_OFFERED_ARTICLE");
        oDetailWindow = new OfferedArticleDetailWindow(this, oProject);
        oPriceCorrectionListWindow = new PriceCorrectionListWindow(this, oProject);
        oLifetimeCostListWindow = new LifeTimeCostListWindow(this, oProject);
        oSubComponentsListWindow = new PartOfOfferedArticleListWindow(this, oProject);
        this.SetPaneClient(oDetailWindow, 1);
        this.SetPaneClient(oPriceCorrectionListWindow, 2);
        this.SetPaneClient(oLifetimeCostListWindow, 3);
        this.SetPaneClient(oSubComponentsListWindow, 4);
        // The record must be an OfferedArticle; any other type makes the cast throw before a pane
        // is loaded.
        OfferedArticle oOA = (OfferedArticle)oItem;
        oDetailWindow.Load(oOA, false);
        oPriceCorrectionListWindow.Load(oOA);
        oLifetimeCostListWindow.Load(oOA);
        oSubComponentsListWindow.Load(oOA);
    }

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
            // Also handed to the detail form so that a save updates the row in the list. The value
            // must be a DBRecordListWindowCommon (or null), otherwise the cast throws.
            base.ListWindow = value;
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
        return this.Caption;
    }

    public override __Usual Destroy(params __Usual[] a)
    {
        if (eDialogClosingEvent != null) eDialogClosingEvent(this, 0);
        return base.Destroy();
    }

    public virtual void Copy(params object[] a)
    {
        oCopyItem = (OfferedArticle)oDetailWindow.Item;
        // Enables tool-bar item 1261, which MenuCommand sends to Paste.
        Send(ToolBar, "EnableItem", 1261);
    }

    public override void EnableAccelerators(params __Usual[] a)
    {
        Accelerator = new _Accelerator(12);
    }

    public override bool FillDataSavingFirst(__Usual xin)
    {
        OfferedArticle i = (OfferedArticle)__Usual.ToObject(xin);
        // The next article is loaded only if QueryClose allows leaving the current one. True is
        // returned in either case.
        if ((bool)QueryClose())
        {
            oDetailWindow.Load(i, false);
            oPriceCorrectionListWindow.Load(i);
            oLifetimeCostListWindow.Load(i);
            oSubComponentsListWindow.Load(i);
            DisableEnableToolBarItems();
        }
        return true;
    }

    public override __Usual MenuCommand(params __Usual[] a)
    {
        __Usual i = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        // Save (1259), Copy (1260) and Paste (1261) work only for users with Edit tender rights.
        // The base MenuCommand is called with the same item in every case.
        if (oProject.User.TenderRights == PermissionLevel.Edit)
        {
            if (IVarGet(i, "ItemId") == 1259)
            {
                Save();
            }
            else if (IVarGet(i, "ItemId") == 1260)
            {
                Copy();
            }
            else if (IVarGet(i, "ItemId") == 1261)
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
        // The notification goes to the owner first, if it has a notify method, and then to the
        // detail form, which acts only on the update symbol.
        if (IsMethod(this.Owner, f._notify))
        {
            Send(this.Owner, f._notify, new __Usual(i), new __Usual(l));
        }
        oDetailWindow.Notify(i, l);
        return null;
    }

    public virtual void Paste(params object[] a)
    {
        // Does nothing until Copy has stored an article.
        if (!Empty(oCopyItem))
        {
            oDetailWindow.Paste(oCopyItem);
        }
    }

    public override __Usual QueryClose(params __Usual[] a)
    {
        __Usual i = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
        int l;
        // This result is returned unless the user cancels or declines the missing-data prompt.
        bool o = (bool)base.QueryClose(i);
        OfferedArticle r = (OfferedArticle)oDetailWindow.Item;
        if (oDetailWindow.HasChanged)
        {
            l = Library_XSharp.Functions.YesNoCancelBox(Language.GetLang("LANG_DATA_CHANGED_CAPTION"), Language.GetLang("LANG_DATA_CHANGED_DESC"), this);
            // Answer 1 saves the form. If the saved article then lacks a model number or a price,
            // the user must confirm; for example, an empty ModelNo with price 100 triggers the
            // prompt, and answering no keeps the window open. Answer 3 refuses the close. Any
            // other answer keeps the base result without saving.
            if (l == 1)
            {
                oDetailWindow.Save();
                if (!Empty(r) && (Empty(r.ModelNo) || Empty(r.Price)) && !Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_CONFIRM"),
                        Language.GetLang("LANG_MISSING_NO_OR_PRICE"), this))
                {
                    return false;
                }
            }
            else if (l == 3)
            {
                o = false;
            }
        }
        return o;
    }

    public virtual void Save(params object[] a)
    {
        oDetailWindow.Save();
    }

    public override __Usual Show(params __Usual[] a)
    {
        base.Show();
        oDetailWindow.SetFocus();
        // The lifetime-cost pane is hidden each time the window is shown, even though it was
        // loaded.
        this.HidePane(3);
        return __Usual._NIL;
    }

}

/// <summary>
/// The detail form with price and currency shown, used as pane 1 of the view window.
/// </summary>
public class OfferedArticleDetailWindow : OfferedArticleDetailBaseWindow
{
    public OfferedArticleDetailWindow(object oOwner, Project oProject)
        : base(oOwner, oProject, true)
    {
    }

    public virtual void Cancel(params object[] a)
    {
        // Ends the dialog with 0; Ok ends it with 1.
        this.EndDialog(0);
    }

    public virtual void Ok(params object[] a)
    {
        this.EndDialog(1);
    }

    /// <summary>
    /// Takes seven fields from the copied article through ReLoadPropertyFromItem. Manufacturer and
    /// alternative-to are not taken, and the article is written only when it is saved.
    /// </summary>
    public virtual void Paste(OfferedArticle oOA)
    {
        GUIElementDBItemContainer i = oContainer;
        i.ReLoadPropertyFromItem(oOA, f._modelno);
        i.ReLoadPropertyFromItem(oOA, f._name);
        i.ReLoadPropertyFromItem(oOA, f._modelname);
        i.ReLoadPropertyFromItem(oOA, f._fabricate);
        i.ReLoadPropertyFromItem(oOA, f._comment);
        i.ReLoadPropertyFromItem(oOA, f._price);
        i.ReLoadPropertyFromItem(oOA, f._currency);
    }

    public override __Usual Resize(params __Usual[] a)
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
        __Usual i;
        if (o < 1)
        {
            i = __Usual._NIL;
        }
        else
        {
            i = a[0];
        }
        // The base resize runs first. When the form is not modal, the owner then sets pane 1 to a
        // width of 300 and to the height of its own canvas.
        base.Resize(i);
        if (!this.IsModal)
        {
            Send(this.Owner, "SetPaneSize", new Dimension(300, IVarGet(IVarGet(this.Owner, "CanvasArea"), "Height")), 1);
        }
        return __Usual._NIL;
    }
}
