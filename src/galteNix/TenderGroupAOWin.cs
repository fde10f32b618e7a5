/*
 * Shows the tender group occurrence rows (TenderGroupOccurrenceAccumulated), each tied to an
 * article or an offered article, in eight columns. Four of the columns are read through
 * _GetArticleAttribute. Update notices for an Article are redirected to the row that holds that
 * article. Opening a row opens the article through the project's ArticleManager, or else the
 * offered article's specification window. Dragging a row asks the owner's StartDrag for a target
 * window and captures the mouse there.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using Languages;
using RT = XSharp.RT.Functions;

/// <summary>
/// The TenderGroupAOWin class.
/// </summary>
public class TenderGroupAOWin : PurchaseArticleOccurrenceWindow
{
    /// <summary>
    /// Taken from the project's ArticleManager in the constructor and used by DoOpen to open a
    /// row's article.
    /// </summary>
    protected ArticleManager oManager;

    /// <summary>
    /// The list holds accumulated occurrence rows, not articles. When an Article changes, the loop
    /// finds the first row whose Article equals it and passes that row to the base in its place. If
    /// no row matches, the update is dropped. Any other record type goes straight to the base.
    /// </summary>
    public override void _UpdateItem(DBRecord oItem, __Symbol sAction)
    {
        uint a, i;
        TenderGroupOccurrenceAccumulated oTGOA = null;
        bool lFound = false;
        //
        if (oItem is Article)
        {
            i = RT.ALen(this.aItems);
            for (a = 1; a <= i; a++)
            {
                // The loop counts from 1 like the runtime arrays, so the .NET index is a - 1.
                oTGOA = (TenderGroupOccurrenceAccumulated)__Usual.ToObject(this.aItems[(int)a - 1]);
                if (!RT.Empty(oTGOA))
                {
                    if (oTGOA.Article == oItem)
                    {
                        lFound = true;
                        break;
                    }
                }
            }
            if (!lFound)
            {
                return;
            }
            // Swaps the article for its row, so the base updates the row the list actually shows.
            oItem = oTGOA;
        }
        base._UpdateItem(oItem, sAction);
    }

    public virtual void ArticleMenuOpenArticle(params __Usual[] a)
    {
        // Open article.
        DBRecord oOcc;
        //
        oOcc = this.GetSelectedDBRecord();
        this.DoOpen(oOcc);
    }

    /// <summary>
    /// The article takes precedence over the offered article. A row with neither does nothing.
    /// </summary>
    public override void DoOpen(DBRecord oItem)
    {
        TenderGroupOccurrenceAccumulated oTGOA;
        //
        oTGOA = (TenderGroupOccurrenceAccumulated)oItem;
        if (!RT.Empty(oTGOA))
        {
            if (!RT.Empty(oTGOA.Article))
            {
                this.oManager.OpenArticle(oTGOA.Article, this);
            }
            else if (!RT.Empty(oTGOA.OfferedArticle))
            {
                OfferedArticle oOA;
                OfferedArticleSpesificationWindowStarter oSpecStarter;
                //
                oOA = oTGOA.OfferedArticle;
                // If the offered article fails to load, no window is opened.
                if (!oOA.Load(null))
                {
                    return;
                }
                oSpecStarter = new OfferedArticleSpesificationWindowStarter();
                // The fifth argument is true only when the user's TenderRights are above Read.
                oSpecStarter.Start(this.oProject, oOA, null, true, (this.oProject.User.TenderRights > Domain.PermissionLevel.Read), "");
            }
        }
    }

    /// <summary>
    /// The four column arrays run in parallel, eight entries each, one per column. They must all be
    /// set before BuildListView creates the columns from them.
    /// </summary>
    public TenderGroupAOWin(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
        : base(oOwner, oProject, __Usual._NIL, __Usual._NIL, oListType)
    {
        //
        this.oManager = (ArticleManager)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oProject), "ArticleManager"));
        //
        this.aListViewColumFields = new __Array(new __Usual[] {
            "ArticleNumber",
            "name",
            new __Array(new __Usual[] { 1, new __Symbol("_GetArticleAttribute"), new __Symbol("__BimID") }),
            new __Array(new __Usual[] { 1, new __Symbol("_GetArticleAttribute"), new __Symbol("_Price") }),
            "Quantity",
            "GrossQuantity",
            new __Array(new __Usual[] { 1, new __Symbol("_GetArticleAttribute"), new __Symbol("_BudgetGroup") }),
            new __Array(new __Usual[] { 1, new __Symbol("_GetArticleAttribute"), new __Symbol("_Responsibility") }) });
        this.aListViewColumNames = new __Array(new __Usual[] {
            Language.GetLang("LANG_ARTICLE_NO") + ":",
            Language.GetLang("LANG_NAME") + ":",
            Language.GetLang("LANG_BIM_ID") + ":",
            Language.GetLang("LANG_PRICE") + ":",
            Language.GetLang("LANG_NET"),
            Language.GetLang("LANG_GROSS"),
            Language.GetLang("LANG_BUDGETGROUP"),
            Language.GetLang("LANG_RESPONSIBILITY") });
        this.aListViewColumWidth = new __Array(new __Usual[] { 10, 30, 12, 12, 8, 8, 10, 10 });
        this.aListViewColumType = new __Array(new __Usual[] { "", "", "", "Price", "I", "I", "", "" });
        //
        this.BuildListView();
        //
        this.ListView.EnableDragDrop(true);
        //
        this.oListView.ContextMenu = new __Usual(new ContextMenu(new __Array(new __Usual[] { 1069 }), oProject, 4));
    }

    /// <summary>
    /// The base drag handling runs first and its result is returned. If the owner has a StartDrag
    /// method and it returns a window, the cursor is shown and the mouse is captured to that
    /// window.
    /// </summary>
    public override __Usual ListViewItemDrag(params __Usual[] a)
    {
        __Usual oEvent = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
        VO.Window oWin = null;
        __Usual uRes;
        //
        uRes = base.ListViewItemDrag(oEvent);

        if (RT.IsMethod(__Usual.ToObject(this.Owner), "StartDrag"))
        {
            oWin = (VO.Window)__Usual.ToObject(RT.Send(this.Owner, new __Symbol("StartDrag"), new __Usual(this)));
        }
        if (!RT.Empty(oWin))
        {
            VOWin32APILibrary.Functions.ShowCursor(true);
            VOWin32APILibrary.Functions.SetCapture(oWin.Handle());
        }

        return uRes;
    }
}
