/*
 * Imports existing articles from an Excel sheet, creating one ExistingArticle per non-empty row.
 * BeforeImport clears the list of saved records, and BuildImportAttributes describes which column
 * feeds which field. ImportRow is then called for each row; every attribute copies its cell into a
 * fresh ExistingArticle, which is then saved. The room column is tied to the article column, so a
 * room is resolved only for a known article. EndDialog passes the dialog result to any subscriber
 * of DialogClosingEvent before closing, and Focus, GetHandle and GetCaption serve IVulcanDialog.
 */
using System;
using Desktop.Common.Dialogs.Legacy;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

public class ExistingArticleExcelImporterDialog : ExcelUpdaterDialog, IVulcanDialog
{
    /// <summary>
    /// Every ExistingArticle saved in the current run; reset by BeforeImport and appended to only
    /// after a successful save.
    /// </summary>
    protected XSharp.__Array aEAImported;
    private EventHandler<int> eDialogClosingEvent;

    /// <summary>
    /// Invoked from EndDialog with the dialog's integer result, just before the base class closes
    /// the window.
    /// </summary>
    public virtual EventHandler<int> DialogClosingEvent
    {
        get { return eDialogClosingEvent; }
        set { eDialogClosingEvent = value; }
    }

    public override bool BeforeImport(params XSharp.__Usual[] a)
    {
        // Must run before ImportRow, which appends to this array.
        aEAImported = new XSharp.__Array();
        return true;
    }

    public override XSharp.__Array BuildImportAttributes(params XSharp.__Usual[] a)
    {
        XSharp.__Array oImportAttributes;
        ArticleImportAttribute oArticleImportAttribute;
        oImportAttributes = new XSharp.__Array(new XSharp.__Usual[] { });
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_EQUIPMENT_NAME"),               f._name,                  "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_REG_NO"),                       f._registrationno,        "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_MODEL"),                        f._model,                 "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_MANUFACTURE"),                  f._manufacture,           "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_CODE"),                         f._articlecode,           "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_SUPPLIER"),                     f._supplier,              "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_BUILDING"),                     f._currentbuilding,       "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_CURRENT_LEVEL1"),                f._currentlevel1,         "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_CURRENT_LEVEL2"),                f._currentlevel2,         "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_CURRENT_ROOMNAME"),              f._currentroom,           "C", this.oProject))) ;
        // The status column is the only one given a value list, taken from the project's
        // ExistingArticleManager.
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_STATUS"),                       f._status,                "S", this.oProject, ((ExistingArticleManager)this.oProject.ExistingArticleManager).Status))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_PURCHASE_DATE"),                f._purchasedate,          "D", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_PRICE"),                          f._price,                 "P", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_TRANSFER_COST"),                  f._transfercost,          "N", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_UPGRADE_COST"),                   f._upgradecost,           "N", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_VALUE"),                          f._value,                 "N", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_DIFFERENT_SPEC"),                f._differentspeccomment,  "C", this.oProject))) ;
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new SimpleImportAttribute(Languages.Language.GetLang("LANG_COMMENT"),                      f._comment,               "C", this.oProject))) ;

        // Kept in a local because the room attribute needs this same instance, both to read the
        // article column and to validate it.
        oArticleImportAttribute = new ArticleImportAttribute(Languages.Language.GetLang("LANG_ARTICLE_NO"), f._article, this.oProject);
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(oArticleImportAttribute));

        // Added after the article attribute, so that in ImportRow's in-order loop the article is
        // already set on the record when the room attribute looks it up.
        XSharp.RT.Functions.AAdd(oImportAttributes, new XSharp.__Usual(new RoomImportAttribute(Languages.Language.GetLang("LANG_TO_ROOM_FUNC_NO"), this.oProject, oArticleImportAttribute)));
        return oImportAttributes;
    }


    public override bool ImportRow(XSharp.__Array aRowData, XSharp.__Array aAttribs)
    {
        ExistingArticle oNewExistingArticle;
        bool lRowIsEmpty;
        uint nAttributes, nAttribNo;

        // A new record is built for every row, so no values carry over between rows.
        oNewExistingArticle = new ExistingArticle(this.oProject);

        lRowIsEmpty = true;

        nAttributes = XSharp.RT.Functions.ALen(aAttribs);
        // Attributes are applied in the order BuildImportAttributes added them; the loop counts
        // from 1 and converts to a 0-based index.
        for (nAttribNo = 1; nAttribNo <= nAttributes; ++nAttribNo)
        {
            ImportAttribute oImportAttribute;
            oImportAttribute = (ImportAttribute) aAttribs[(int) nAttribNo-1];
            oImportAttribute.ImportData(oNewExistingArticle, aRowData);
            // DataColInRow is 1-based. A row counts as empty only if every attribute's column is
            // empty, although each attribute has already run ImportData on it by then.
            if (!XSharp.RT.Functions.Empty(aRowData[oImportAttribute.DataColInRow-1]))
            {
                lRowIsEmpty = false;
            }
        }

        if (lRowIsEmpty)
        {
            // Not considered to be an error. Just ignore row.
            return true;
        }

        // Save new Article
        if (!oNewExistingArticle.Save())
        {
            // Returning false reports the row as failed; nothing is appended or counted.
            this.oLogger.LogErr("Klarte ikke å lagre");
            return false;
        }

        // Only saved records are kept and counted toward the affected-rows total.
        XSharp.RT.Functions.AAdd(aEAImported, new XSharp.__Usual(oNewExistingArticle));
        this.oLogger.IncreaseAffectedRows(1);

        return true;
    }

    protected override void InitializeAttributes(params XSharp.__Usual[] a)
    {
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

    public override XSharp.__Usual EndDialog(params XSharp.__Usual[] args)
    {
        // With no argument the result is NIL. It is converted to an int for the event, while
        // base.EndDialog still receives the unconverted value.
        XSharp.__Usual nResult = (args is not null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
        int i = nResult;
        if (this.eDialogClosingEvent != null)
        {
            this.eDialogClosingEvent(this, i);
        }
        return base.EndDialog(nResult);
    }
    /// <summary>
    /// Sets the caption and the message shown for the affected-row count, and enables matched
    /// fields and stopping while the import runs.
    /// </summary>
    public ExistingArticleExcelImporterDialog(IntPtr oOwner, Torvoza.Galtenix.Classes.Project oProject) : base(oOwner, oProject, true)
    {
        this.Caption = Languages.Language.GetLang("LANG_IMPORT_EXISTING_ARTICLES_FROM_EXCEL");
        this.cNumberOfRowsAffected = Languages.Language.GetLang("LANG_ARTICLES_WERE_IMPORTED");
        this.lEnableMatchedFields = true;
        this.lAllowStopDuringActions = true;
    }
}
