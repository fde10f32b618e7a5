/*
 * Shows an agreement's accumulated occurrences as list rows, with most columns read through each
 * row's offered article. Updates that arrive as an offered article are swapped for the row holding
 * that article before the base class handles them. Menu commands open dialogs that add
 * occurrences: chosen entries are saved one by one under a progress window and the list is
 * reloaded, or a single new occurrence is created and the list refreshed. While the agreement is
 * locked, deleting is refused and two menu items are disabled. Opening a row starts a detail or
 * specification viewer for its offered article.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;
using Languages;
using Torvoza.Galtenix.Classes;

public class AgreementArticleAggregatedOccurrenceWindow : PurchaseArticleOccurrenceWindow
{
    /// <summary>
    /// Serves two roles: the class name for the instance test in _UpdateItem, and the middle
    /// element of the column field paths in the constructor.
    /// </summary>
    private static readonly __Symbol OfferedArticleSymbol = new __Symbol("OFFEREDARTICLE");
    /// <summary>
    /// Command symbol of the default context menu item; its text matches the DoOpenMenuCommand
    /// method name.
    /// </summary>
    private static readonly __Symbol DoOpenMenuCommandSymbol = new __Symbol("DOOPENMENUCOMMAND");

    /// <summary>
    /// An offered article is replaced by the row in aItems whose OfferedArticle is that same
    /// object, so the base class always receives a row record. Any other record type passes through
    /// unchanged.
    /// </summary>
    public override void _UpdateItem(DBRecord oItem, __Symbol sAction)
    {
        uint i, j;
        AgreementOccurrenceAccumulated oAAO = null;
        bool lFound = false;

        if (IsInstanceOfUsual(new __Usual(oItem), (string)OfferedArticleSymbol))
        {
            i = ALen(aItems);
            j = 1;
            // The loop is 1-based and reads aItems[j - 1]. With three rows, j runs from 1 to 3 and
            // reads indexes 0 to 2.
            for (; j <= i; j++)
            {
                oAAO = (AgreementOccurrenceAccumulated)__Usual.ToObject(aItems[(int)j - 1]);
                // Matches by object identity, so an equal but separate offered article instance is
                // not found.
                if ((object)oAAO.OfferedArticle == (object)oItem)
                {
                    lFound = true;
                    break;
                }
            }

            // When aItems is empty or nothing matches, the update is dropped and the base method
            // is not called.
            if (!lFound)
            {
                Library_XSharp.Functions.DebugOutput("Offered article not found");
                return;
            }

            // oAAO still holds the matching row because the loop broke on it.
            oItem = oAAO;
        }

        base._UpdateItem(oItem, sAction);
    }

    public virtual void AddMenuCommand(params __Usual[] AData)
    {
        AgreementChooseOccurrencesDialog oDlg;

        // Occurrences are saved only when the dialog result is 1. The wait cursor is set after the
        // dialog returns and is reset on both the accept and cancel paths.
        oDlg = new AgreementChooseOccurrencesDialog(new __Usual(this), new __Usual(oProject), new __Usual(oItem));
        oDlg.Show(3);
        Library_XSharp.Functions.ShowWaitCursor();
        if (oDlg.Result == (__Usual)1)
        {
            __Array aChecked;
            uint i, l;

            aChecked = oDlg.Occurrences;
            l = ALen(aChecked);

            ProgressBarDialog oProgressWindow;
            oProgressWindow = new ProgressBarDialog(new __Usual(this));
            // The range runs from 0 to the count, and the position is set to i after each save.
            // With 4 entries, the position steps 1, 2, 3, 4 and ends at the range maximum.
            oProgressWindow.Range = new VO.Range(0, l);
            oProgressWindow.Caption = (__Usual)Language.GetLang("LANG_ADDING");

            oProgressWindow.Show(3);
            VOGUIClasses.Functions.ApplicationExec(1);

            AgreementOccurrenceAccumulatedToInclude oAOS;

            for (i = 1; i <= l; i++)
            {
                oAOS = (AgreementOccurrenceAccumulatedToInclude)__Usual.ToObject(aChecked[(int)i - 1]);

                // The entry's item name is shown before its Save, so the text names the entry
                // being saved.
                oProgressWindow.AppendProgress((oAOS).Item.Name);

                oAOS.Save();

                oProgressWindow.Position = (int)i;
            }

            // The list is reloaded from the agreement once, after all saves and before the
            // progress window closes.
            Load(oItem, true);

            oProgressWindow.EndDialog(1);
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }

    /// <summary>
    /// The selected row's offered article is passed to the dialog. With no selection, null is
    /// passed. The list is refreshed only on result 1.
    /// </summary>
    public virtual void AddOccurrence(params __Usual[] AData)
    {
        Agreement oAgreement;
        AgreementOccurrenceAccumulated oBudget;
        OfferedArticle oOfferedArticle = null;
        NewAgreementOccurrenceDialog oDlg;

        oAgreement = (Agreement)(object)oItem;

        oBudget = (AgreementOccurrenceAccumulated)(object)GetSelectedDBRecord();
        if (!Empty((object)oBudget))
        {
            oOfferedArticle = oBudget.OfferedArticle;
        }

        oDlg = new NewAgreementOccurrenceDialog(new __Usual(this), new __Usual(oProject), new __Usual(oAgreement), new __Usual(oOfferedArticle));
        oDlg.Show(3);

        if (oDlg.Result == (__Usual)1)
        {
            Refresh();
        }
    }

    /// <summary>
    /// A locked agreement shows an information box, and base.Delete is skipped entirely.
    /// </summary>
    public override void Delete(params __Usual[] AData)
    {
        if (((Agreement)(object)oItem).Locked)
        {
            Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_AGREEMENT_IS_LOCKED"), Language.GetLang("LANG_AGREEMENT_IS_LOCKED_DESC"), this);
            return;
        }

        base.Delete();
    }

    /// <summary>
    /// A null argument falls back to the selected row, and an empty selection returns silently. The
    /// record is cast to AgreementOccurrenceAccumulated, so callers must pass a row of that type.
    /// </summary>
    public override void DoOpen(DBRecord oItem)
    {
        AgreementOccurrenceAccumulated oAAO;
        OfferedArticleDetailViewWindowStarter oStarter;

        if (Empty((object)oItem))
        {
            oItem = GetSelectedDBRecord();
            if (Empty((object)oItem))
            {
                return;
            }
        }

        oAAO = (AgreementOccurrenceAccumulated)(object)oItem;
        oStarter = new OfferedArticleDetailViewWindowStarter();
        oStarter.Start(oProject, oAAO.OfferedArticle, this);
    }

    public virtual void DoOpenMenuCommand(params __Usual[] AData)
    {
        // Passing null makes DoOpen use the current selection.
        this.DoOpen(null);
    }

    public AgreementArticleAggregatedOccurrenceWindow(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, (__Usual)"", (__Usual)true, oListType)
    {
        // Four parallel arrays of 15 entries each describe the columns by index, so adding or
        // removing a column means editing all four at the same position. Plain strings are row
        // fields (Quantity, QuantityOption, QuantityOrder). The other entries are arrays of 2, the
        // OfferedArticle symbol and a field name.
        this.aListViewColumFields = new __Array(new __Usual[] {
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "TenderArticleNumber" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "TenderArticleName" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "TenderArticleBimId" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "ModelNo" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "Fabricate" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "ManufacturerName" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "ModelName" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "Name" }),
              "Quantity",
              "QuantityOption",
              "QuantityOrder",
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "CurrencyCalculatedPrice" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "TenderArticlePrice" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "BudgetGroup" }),
              new __Array(new __Usual[] { 2, OfferedArticleSymbol, "Responsibility" }) });

        this.aListViewColumNames = new __Array(new __Usual[] {
              Language.GetLang("LANG_ARTICLE_NO") + ":",
              Language.GetLang("LANG_NAME") + ":",
              Language.GetLang("LANG_BIM_ID") + ":",
              Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":",
              Language.GetLang("LANG_MANUFACTURE") + ":",
              Language.GetLang("LANG_MANUFACTURER") + ":",
              Language.GetLang("LANG_MODEL") + ":",
              Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":",
              Language.GetLang("LANG_QUANTITY") + ":",
              Language.GetLang("LANG_QUANTITY_OPTION") + ":",
              Language.GetLang("LANG_ORDER") + ":",
              Language.GetLang("LANG_UNIT_PRICE") + "(" + this.oProject.AppData.DefaultCurrency + "):",
              Language.GetLang("LANG_BUDGET_PRICE") + ":",
              Language.GetLang("LANG_BUDGETGROUP") + ":",
              Language.GetLang("LANG_RESPONSIBILITY") + ":" });

        this.aListViewColumWidth = new __Array(new __Usual[] {
                            10,
                            20,
                            10,
                            8,
                            10,
                            10,
                            8,
                            8,
                            8,
                            8,
                            8,
                            11,
                            8,
                            8,
                            8 });

        // "I" marks the three quantity columns and "Price" marks the two price columns. Empty
        // strings leave the type unset.
        this.aListViewColumType = new __Array(new __Usual[] {
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "I",
                            "I",
                            "I",
                            "Price",
                            "Price",
                            "",
                            "" });

        // BuildListView must come after all four column arrays are assigned.
        this.BuildListView();

        ContextMenu oMenu;

        oMenu = new ContextMenu(__Usual._NIL, new __Usual(this.oProject), 4, 3);
        int nItem;
        nItem = oMenu.AddItem(Language.GetLang("LANG_OPEN_OFFERED_ARTICLE"), DoOpenMenuCommandSymbol, 3, true);
        // The open item is made the menu's default item.
        oMenu.SetDefault((uint)nItem);
        // Of these four ids, MenuInit toggles 1151, 1204 and 1206. 1283 is never toggled.
        oMenu.AddAID(1283);
        oMenu.AddAID(1204);
        oMenu.AddAID(1151);
        oMenu.AddAID(1206);
        oListView.ContextMenu = new __Usual(oMenu);
    }

    public override __Usual MenuInit(params __Usual[] AData)
    {
        // The menu comes from the first argument's Menu property. With no arguments or an empty
        // event, nothing changes.
        __Usual oMenuInitEvent = (AData != null ? AData.Length : 0) >= 1 ? AData[0] : __Usual._NIL;

        if (!Empty(oMenuInitEvent))
        {
            _Menu oMenu;

            oMenu = (_Menu)__Usual.ToObject(IVarGet(__Usual.ToObject(oMenuInitEvent), "Menu"));

            if (!Empty((object)oMenu))
            {
                // Item 1151 is enabled only while at least one row is selected.
                if (SelectedCount > 0)
                {
                    oMenu.EnableItem(1151);
                }
                else
                {
                    oMenu.DisableItem(1151);
                }

                // Disable some menu items if the agreement is locked
                Agreement oAgreement;
                oAgreement = (Agreement)(object)oItem;
                // Items 1204 and 1206 are re-enabled whenever the agreement is absent or unlocked.
                if (!Empty((object)oAgreement) && oAgreement.Locked)
                {
                    oMenu.DisableItem(1204);
                    oMenu.DisableItem(1206);
                }
                else
                {
                    oMenu.EnableItem(1204);
                    oMenu.EnableItem(1206);
                }
            }
        }

        return __Usual._NIL;
    }

    /// <summary>
    /// Same selected-row guard as DoOpen. With no selection, nothing opens.
    /// </summary>
    public virtual void OpenOfferedArticleSpesification(params __Usual[] AData)
    {
        AgreementOccurrenceAccumulated oAAO;
        DBRecord oRecord;

        oRecord = GetSelectedDBRecord();
        if (Empty((object)oRecord))
        {
            return;
        }
        oAAO = (AgreementOccurrenceAccumulated)(object)oRecord;

        OfferedArticleSpesificationWindowStarter oStarter;
        oStarter = new OfferedArticleSpesificationWindowStarter();
        // The starter receives the selected row's offered article plus the fixed arguments true,
        // false and an empty string.
        oStarter.Start(oProject, oAAO.OfferedArticle, this, true, false, string.Empty);
    }
}
