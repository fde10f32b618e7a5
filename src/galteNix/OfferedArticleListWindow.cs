/*
 * Shows an offer's offered articles in a list window. From this list the user can add articles by
 * choosing tender article occurrences, create an alternative to an article, open details or the
 * tender article, filter by tender subgroup and import dropped Excel files. The constructor fills
 * four parallel column arrays, builds the list view and, outside dialog mode, attaches the context
 * menu and drag-drop. MenuInit enables or disables the menu's command ids based on the selection
 * count. The two specification detail windows differ only in the flag they pass to their base. The
 * starter stores its arguments in fields that BuildWindow reads when VulcanDialogService builds
 * the dialog.
 */
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Classes;
using Desktop.Common.Dialogs.Legacy;

public class OfferedArticleListWindow : PurchaseArticleOccurrenceWindow
{
    /// <summary>
    /// When true, DoOpen does nothing, and the constructor attaches no context menu or drag-drop
    /// support.
    /// </summary>
    protected bool lUseInDialog;

    [ClipperCallingConvention(new string[] { })]
    public virtual void AddMenuCommand(params __Usual[] a)
    {
        OfferChooseOccurrencesDialog oDlg;
        __Array aOccurrences;

        // An approved offer goes straight to the chooser. For an unapproved one the user must
        // answer yes, or nothing is added.
        if (!((Offer)oItem).Approved && !Library_XSharp.Functions.YesNoBox(Languages.Language.GetLang("LANG_OFFER_NOT_APPROVED"), Languages.Language.GetLang("LANG_APPROV_OFFFER"), this))
        {
            return;
        }

        oDlg = new OfferChooseOccurrencesDialog(new __Usual(this), new __Usual(oProject), new __Usual(oItem));
        oDlg.Show(3);

        // Articles are added only when the chooser's Result is 1. Any other result leaves the
        // offer unchanged.
        if (oDlg.Result == 1)
        {
            ProgressBarDialog oTenderProgressBarDialog;
            uint nLen, nLoop;

            aOccurrences = oDlg.Occurrences;

            nLen = XSharp.RT.Functions.ALen(aOccurrences);

            oTenderProgressBarDialog = new ProgressBarDialog(new __Usual(this));
            // The range runs from 0 to the number of chosen occurrences, so the last loop step
            // fills it. With 3 occurrences the positions are 1, 2, 3 of 3.
            oTenderProgressBarDialog.Range = new VO.Range(0, nLen);
            oTenderProgressBarDialog.Caption = Languages.Language.GetLang("LANG_ADDING");
            oTenderProgressBarDialog.Show(3);

            VOGUIClasses.Functions.ApplicationExec(1);

            nLoop = 1;
            while (nLoop <= nLen)
            {
                TenderArticle oTenderArticle;

                // nLoop counts from 1 but the array is indexed from 0, hence the -1.
                oTenderArticle = (TenderArticle)__Usual.ToObject(aOccurrences[(int)nLoop - 1]);
                oTenderProgressBarDialog.AppendProgress(oTenderArticle.Name);

                // Each occurrence is saved at once as a new OfferedArticle with id 0. If a later
                // save throws, the earlier ones stay saved.
                new OfferedArticle(0, oProject, (Offer)oItem, oTenderArticle).Save();
                oTenderProgressBarDialog.Position = (int)nLoop;
                VOGUIClasses.Functions.ApplicationExec(1);

                nLoop++;
            }
            // The reload runs once, after all saves, so the list shows the new rows before the
            // progress dialog is closed.
            Load(oItem, true);

            oTenderProgressBarDialog.EndDialog(1);
        }
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void AddAlternativeOfferedArticle(params __Usual[] a)
    {
        DBItem i;

        i = (DBItem)GetSelectedDBRecord();

        // With no selected record the command does nothing.
        if (XSharp.RT.Functions.Empty(i))
        {
            return;
        }

        OfferedArticle oOfferedArticle;

        oOfferedArticle = (OfferedArticle)i;

        // A non-empty AlternativeToId marks the article as an alternative itself. The user is
        // told, and no alternative of an alternative is created.
        if (!XSharp.RT.Functions.Empty(oOfferedArticle.AlternativeToId))
        {
            Library_XSharp.Functions.InformationBox("", Languages.Language.GetLang("LANG_UNABLE_TO_CREATE_ALTERNATIVE_TO_ALTERNATIVE_ARTICLE"), this);
            return;
        }

        if (!Library_XSharp.Functions.YesNoBox("", Languages.Language.GetLang("LANG_CONFIRM_CREATE_ALTERNATIVE_ARTICLE") + oOfferedArticle.TenderArticleNumber, this))
        {
            return;
        }

        OfferedArticle oNew;

        // The new alternative is added to the list and then opened. DoOpen skips opening in dialog
        // mode.
        oNew = oOfferedArticle.AddAlternative();

        Add(oNew);

        DoOpen(oNew);
    }

    public override void DoOpen(DBRecord oItem)
    {
        // Opening is skipped for an empty record and in dialog mode, so every caller (menu
        // command, new alternative, Properties) gets the same rule.
        if (XSharp.RT.Functions.Empty(oItem) || lUseInDialog)
        {
            return;
        }
        new OfferedArticleDetailViewWindowStarter().Start(oProject, oItem, this);
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void DoOpenMenuCommand(params __Usual[] a)
    {
        DoOpen(GetSelectedDBRecord());
    }

    [ClipperCallingConvention(new string[] { "oDragEvent" })]
    public override __Usual Drop(params __Usual[] a)
    {
        __Usual oDragEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
        __Array aFiles = new __Array(new __Usual[0]);
        uint i, nFiles;
        string cMessage = "";
        string cFile = "";

        if (XSharp.RT.Functions.Empty(oDragEvent))
        {
            return __Usual._NIL;
        }

        // The file count is read from the drag event. Files are then fetched one by one by a
        // 1-based index through its FileName method.
        nFiles = (uint)XSharp.RT.Functions.IVarGet(__Usual.ToObject(oDragEvent), "FileCount");

        if (nFiles == 0)
        {
            return __Usual._NIL;
        }

        cMessage = Languages.Language.GetLang("LANG_IMPORT_OFFERED_ARTICLES_FROM_FILES");

        for (i = 1; i <= nFiles; i++)
        {
            cFile = (string)XSharp.RT.Functions.__InternalSend(oDragEvent, "FileName", new __Usual[] { i });
            // Only the trailing characters are compared, ignoring case. "Prices.xls" gives "XLS"
            // from the last 3 and "Prices.xlsx" gives "XLSX" from the last 4, so both are
            // accepted. Other files are left out of both the list and the message.
            if (XSharp.Core.Functions.Upper(XSharp.RT.Functions.SubStr(cFile, -3)) == "XLS" || XSharp.Core.Functions.Upper(XSharp.RT.Functions.SubStr(cFile, -4)) == "XLSX")
            {
                XSharp.RT.Functions.AAdd(aFiles, cFile);
                cMessage = cMessage + "\r\n" + cFile;
            }
        }

        // Nothing is shown if no dropped file matched.
        if (XSharp.RT.Functions.ALen(aFiles) > 0)
        {
            __Usual bImport;

            bImport = new VO.TextBox(new __Usual(this), Languages.Language.GetLang("LANG_IMPORT_FROM_EXCEL"), cMessage, 4).Show();

            // Files are imported only when the box returns 6, one after another in drop order.
            // Each import refreshes the window.
            if (bImport == 6)
            {
                nFiles = XSharp.RT.Functions.ALen(aFiles);
                for (i = 1; i <= nFiles; i++)
                {
                    this.ImportOfferedArticlesFromExcel(aFiles[(int)i - 1]);
                }
            }
        }

        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "oItem", "cDefaultName" })]
    public override __Usual GetListItemDesc(params __Usual[] a)
    {
        int nArgs = a != null ? a.Length : 0;
        __Usual oItem = nArgs >= 1 ? a[0] : __Usual._NIL;
        __Usual cDefaultName = nArgs >= 2 ? a[1] : __Usual._NIL;
        DBRecordListItemDesc oLabel;

        // An OfferedArticle is labelled by its tender article number. Any other item gets the
        // caller's default name.
        if (XSharp.RT.Functions.IsInstanceOfUsual(oItem, "OfferedArticle"))
        {
            OfferedArticle oArticle;
            oArticle = (OfferedArticle)__Usual.ToObject(oItem);
            oLabel = new DBRecordListItemDesc(oArticle.TenderArticleNumber, oItem);
        }
        else
        {
            oLabel = new DBRecordListItemDesc(cDefaultName, oItem);
        }
        return new __Usual(oLabel);
    }

    [ClipperCallingConvention(new string[] { "cFileName" })]
    public virtual void ImportOfferedArticlesFromExcel(params __Usual[] a)
    {
        __Usual cFileName = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;

        // A missing file name becomes an empty string before being passed on as a string.
        XSharp.RT.Functions.Default(ref cFileName, "");

        if (!XSharp.RT.Functions.IsInstanceOfUsual(new __Usual(oItem), "Offer"))
        {
            new VO.ErrorBox(__Usual._NIL, "Not an valid offer - unable to import offered articles").Show();
        }

        Offer oOffer;
        oOffer = (Offer)oItem;

        // The import itself is done by PurchaseExcelExportImportManager for the current project
        // and offer. The window is refreshed afterwards.
        new PurchaseExcelExportImportManager(new __Usual(oProject)).ImportOfferedArticles(oOffer, (string)cFileName);

        this.Refresh();
    }

    public OfferedArticleListWindow(__Usual oOwner, __Usual oProject, __Usual lUseInDialog, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, "", __Usual._NIL, oListType)
    {
        // A NIL flag means normal, non-dialog use.
        XSharp.RT.Functions.Default(ref lUseInDialog, false);
        this.lUseInDialog = (bool)lUseInDialog;

        // The field, name, width and type arrays are parallel: entry i of each describes the same
        // column, and all four hold 13 entries. The "Price" type marks the four price columns,
        // entries 9 to 12.
        this.aListViewColumFields = new __Array(new __Usual[] {
            "TenderArticleNumber",
            "TenderArticleName",
            "TenderArticleBimId",
            "ModelNo",
            "Name",
            "ModelName",
            "Fabricate",
            "ManufacturerName",
            "TenderArticlePrice",
            "CurrencyCalculatedPrice",
            "CorrectedPrice",
            "LifeTimeCostPrice",
            "Comment" });

        // The unit price header carries the project's default currency, for example "(NOK)" after
        // the localized text.
        this.aListViewColumNames = new __Array(new __Usual[] {
            Languages.Language.GetLang("LANG_ARTICLE_NO") + ":",
            Languages.Language.GetLang("LANG_NAME") + ":",
            Languages.Language.GetLang("LANG_BIM_ID") + ":",
            Languages.Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":",
            Languages.Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":",
            Languages.Language.GetLang("LANG_MODEL") + ":",
            Languages.Language.GetLang("LANG_MANUFACTURE") + ":",
            Languages.Language.GetLang("LANG_MANUFACTURER") + ":",
            Languages.Language.GetLang("LANG_BUDGET_PRICE") + ":",
            Languages.Language.GetLang("LANG_UNIT_PRICE") + " (" + this.oProject.AppData.DefaultCurrency + "):",
            Languages.Language.GetLang("LANG_CORRECTED_UNIT_PRICE") + ":",
            Languages.Language.GetLang("LANG_LIFETIME_COST") + ":",
            Languages.Language.GetLang("LANG_COMMENT") + ":" });

        this.aListViewColumWidth = new __Array(new __Usual[] { 12, 16, 12, 8, 16, 10, 8, 12, 12, 11, 11, 11, 10 });

        this.aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "", "", "Price", "Price", "Price", "Price", "" });

        // BuildListView must run after the four column arrays are set, since they describe the
        // columns it builds.
        this.BuildListView();

        if (!(bool)lUseInDialog)
        {
            // These command ids are the same ones MenuInit enables and disables. 1284 is also made
            // the default command.
            oListView.ContextMenu = new __Usual(new ContextMenu(new __Array(new __Usual[] { 1284, 1283, 1198, -1, 1208, 1151, 1197, 1266 }), oProject, 4, 3));
            XSharp.RT.Functions.__InternalSend(oListView.ContextMenu, "SetDefault", new __Usual[] { 1284 });
            // The subgroup submenu is added under the localized LANG_ONLY_SUBGROUP caption. The
            // next call enables it by that same caption, so both must use the same text.
            XSharp.RT.Functions.__InternalSend(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oListView.ContextMenu), "Menu"), "AppendItem", new __Usual[] { new __Usual(new TenderSubgroupMenu(oProject, 4)), 3, Languages.Language.GetLang("LANG_ONLY_SUBGROUP") });
            XSharp.RT.Functions.__InternalSend(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oListView.ContextMenu), "Menu"), "EnableSubMenu", new __Usual[] { Languages.Language.GetLang("LANG_ONLY_SUBGROUP"), true });
            this.EnableDragDropClient(true);
        }
    }

    [ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual MenuCommand(params __Usual[] a)
    {
        __Usual oEvent = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;

        // Only the FilterInSubGroup command is handled here. The event is passed to the base class
        // in every case.
        if (__Usual.__InexactEquals(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "HyperLabel")), "NameSym"), new __Symbol("FilterInSubGroup")))
        {
            HyperLabelWithCargo oHyper;
            Tender oTender;

            oHyper = (HyperLabelWithCargo)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oEvent), "HyperLabel"));
            oTender = ((Offer)oItem).Tender;

            // Choosing the subgroup that is already the filter clears the filter. Choosing another
            // one makes it the filter.
            if (new __Usual(oTender.SubGroupFilter) == oHyper.Cargo)
            {
                oTender.SubGroupFilter = null;
            }
            else
            {
                oTender.SubGroupFilter = (TenderGroup)__Usual.ToObject(oHyper.Cargo);
            }
            Load(oItem, true);
            // After reloading, the owner's owner is sent Notify with #Update and the tender, so it
            // can update its view of the changed tender.
            XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.Owner), "Owner"), new __Symbol("Notify"), new __Usual[] { new __Symbol("Update"), new __Usual(oTender) });
        }

        return base.MenuCommand(oEvent);
    }

    [ClipperCallingConvention(new string[] { "oME" })]
    public override __Usual MenuInit(params __Usual[] a)
    {
        __Usual oME = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;
        _Menu oMyMenu;
        Offer oOffer;

        oMyMenu = (_Menu)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oME), "Menu"));
        oOffer = (Offer)oItem;

        // Items 1208 and 1266 are always enabled.
        oMyMenu.EnableItem(1208);
        oMyMenu.EnableItem(1266);

        // The five record commands are enabled only when exactly one row is selected. With 0 or 2
        // selected rows they are disabled.
        if (this.SelectedCount == 0 || this.SelectedCount > 1)
        {
            oMyMenu.DisableItem(1284);
            oMyMenu.DisableItem(1283);
            oMyMenu.DisableItem(1198);
            oMyMenu.DisableItem(1197);
            oMyMenu.DisableItem(1151);
        }
        else
        {
            oMyMenu.EnableItem(1284);
            oMyMenu.EnableItem(1283);
            oMyMenu.EnableItem(1198);
            oMyMenu.EnableItem(1197);
            oMyMenu.EnableItem(1151);
        }

        // For the subgroup submenu, the items are rebuilt from the offer's tender each time it
        // opens, under a wait cursor.
        if (XSharp.RT.Functions.IsInstanceOf(oMyMenu, "TenderSubGroupMenu"))
        {
            Tender oTender;
            TenderSubgroupMenu oSubGroupMenu;

            oTender = oOffer.Tender;
            oSubGroupMenu = (TenderSubgroupMenu)oMyMenu;
            Library_XSharp.Functions.ShowWaitCursor();

            oSubGroupMenu.RebuildFromArray(oTender);
            Library_XSharp.Functions.ShowNormalCursor();
        }

        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void OpenOfferedArticleSpesification(params __Usual[] a)
    {
        OfferedArticle oItem;
        oItem = (OfferedArticle)GetSelectedDBRecord();
        if (XSharp.RT.Functions.Empty(oItem))
        {
            return;
        }
        // The specification opens with a forced reload, not read-only, and with an empty type.
        // BuildWindow therefore uses the default symbol.
        new OfferedArticleSpesificationWindowStarter().Start(oProject, oItem, this, true, false, string.Empty);
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void OpenTenderArticle(params __Usual[] a)
    {
        OfferedArticle oItem;
        oItem = (OfferedArticle)GetSelectedDBRecord();
        if (XSharp.RT.Functions.Empty(oItem))
        {
            return;
        }
        new TenderArticleViewWindowStarter().Start(oProject, oItem.TenderArticle, this);
    }

    public override DBRecord Properties(DBRecord oItem)
    {
        // An empty argument falls back to the current selection. The record used is returned even
        // when DoOpen skipped it.
        if (XSharp.RT.Functions.Empty(oItem))
        {
            oItem = GetSelectedDBRecord();
        }
        this.DoOpen(oItem);

        return oItem;
    }
}

/// <summary>
/// Specification detail pane that passes false to OfferedArticleDetailBaseWindow, where
/// OfferedArticleSpesificationDetailWindow passes true.
/// </summary>
public class OfferedArticleSpesificationDetailNoPriceWindow : OfferedArticleDetailBaseWindow
{
    public OfferedArticleSpesificationDetailNoPriceWindow(object oOwner, Project oProject)
        : base(oOwner, oProject, false)
    {
    }

    [ClipperCallingConvention(new string[] { "oRE" })]
    public override __Usual Resize(params __Usual[] a)
    {
        __Usual oRE = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;

        base.Resize(oRE);

        // After the base resize, the owner's pane 1 is set to the owner's canvas width and a fixed
        // height of 170.
        XSharp.RT.Functions.__InternalSend(this.Owner, "SetPaneSize", new __Usual[] { new __Usual(new VO.Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Width"), 170)), 1 });
        return __Usual._NIL;
    }
}

public class OfferedArticleSpesificationDetailWindow : OfferedArticleDetailBaseWindow
{
    public OfferedArticleSpesificationDetailWindow(object oOwner, Project oProject)
        : base(oOwner, oProject, true)
    {
    }

    [ClipperCallingConvention(new string[] { "oRE" })]
    public override __Usual Resize(params __Usual[] a)
    {
        __Usual oRE = (a != null && a.Length >= 1) ? a[0] : __Usual._NIL;

        base.Resize(oRE);

        // The same pane sizing as in the no-price window: canvas width, height 170, pane 1.
        XSharp.RT.Functions.__InternalSend(this.Owner, "SetPaneSize", new __Usual[] { new __Usual(new VO.Dimension(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Width"), 170)), 1 });
        return __Usual._NIL;
    }
}

public class OfferedArticleSpesificationWindowStarter
{
    /// <summary>
    /// These fields carry Start's arguments to BuildWindow, because the dialog service calls
    /// BuildWindow only with a parent pointer and dialog parameters.
    /// </summary>
    private Project oProject;
    private DBItem oItem;
    private ListWindowCommon oListWindow;
    private bool lForceReload;
    private bool lSetReadOnly;
    private string cType = "";

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        OfferedArticleSpesificationWindow oDialog;
        __Symbol symOfferedArticleType;
        // Only the exact text "NoPrice" selects the NoPrice symbol. Null, empty or any other text
        // gives a default symbol.
        if (!string.IsNullOrEmpty(this.cType) && this.cType.Equals("NoPrice"))
        {
            symOfferedArticleType = new __Symbol("NoPrice");
        }
        else
        {
            symOfferedArticleType = default(__Symbol);
        }
        oDialog = new OfferedArticleSpesificationWindow(oParentPointer, this.oProject, this.oListWindow, symOfferedArticleType);
        // The item is loaded before read-only is applied, so SetReadOnly acts on a dialog that is
        // already filled.
        oDialog.Load(this.oItem, false, this.lForceReload);
        if (this.lSetReadOnly)
        {
            oDialog.SetReadOnly(true);
        }

        return oDialog;
    }

    public virtual void Start(Project oProject, DBItem oItem, ListWindowCommon oListWindow, bool lForceReload, bool lSetReadOnly, string cType)
    {
        // The fields must be set before ShowDialog, since BuildWindow reads them. A new Start call
        // on the same starter replaces all six values.
        this.oProject = oProject;
        this.oItem = oItem;
        this.oListWindow = oListWindow;
        this.lForceReload = lForceReload;
        this.lSetReadOnly = lSetReadOnly;
        this.cType = cType;

        VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildWindow));
    }
}
