/*
 * Lets a user pick articles and maintains the article level hierarchy, both backed by SQL queries.
 * ArticleChooseDialog puts a level-tree tab and a search tab into one dialog, and it saves which
 * tab was active when it closes under the preference its first two constructors read.
 * ArticleManager keeps a single current query: GetLevels or GetItems opens it, and the
 * Get*Id/Get*Value accessors then read its current row while the base class builds the tree. The
 * manager also edits article_func_structure rows, moves and creates articles, and opens article,
 * offered-article and tender-article windows. ArticleSearchWindow builds its list columns from the
 * manager and assembles a SELECT prefix from the caller's where condition and an optional
 * equipment list type.
 */
using Library_XSharp;
using System;
using XSharp;
using System.Linq;
using System.Runtime.CompilerServices;
using Funcs = XSharp.RT.Functions;
using Strings = XSharp.Core.Functions;
using LibFuncs = Library_XSharp.Functions;

using Domain;
using VO;
using Torvoza.Galtenix.Classes;
using Article = Torvoza.Galtenix.Classes.Article;
using Project = Torvoza.Galtenix.Classes.Project;
using TenderGroup = Torvoza.Galtenix.Classes.TenderGroup;

public class ArticleChooseDialog : DBItemChooseDialog
{
    private static readonly __Symbol SymbolChoose = new __Symbol("CHOOSE");
    private static readonly __Symbol SymbolSearch = new __Symbol("SEARCH");

    /// <summary>
    /// Takes the starting tab from the user's preference "SearchAndNavigateViewSelectSearchFirst",
    /// the same key Close writes.
    /// </summary>
    public ArticleChooseDialog(Window oOwner, Project oProject, bool lMultiple, string cWhereCondition)
        : base(oOwner, oProject, lMultiple)
    {
        bool lSelectSearch;
        lSelectSearch = oProject.AppData.GetPreferenceValueAsLogic("SearchAndNavigateViewSelectSearchFirst");
        Initialize(lMultiple, cWhereCondition, null, lSelectSearch);
    }

    public ArticleChooseDialog(Window oOwner, Project oProject, bool lMultiple, string cWhereCondition, EquipmentListType oListType)
        : base(oOwner, oProject, lMultiple)
    {
        bool lSelectSearch;
        lSelectSearch = oProject.AppData.GetPreferenceValueAsLogic("SearchAndNavigateViewSelectSearchFirst");
        Initialize(lMultiple, cWhereCondition, oListType, lSelectSearch);
    }

    /// <summary>
    /// The caller chooses the starting tab here, and the stored preference is not read.
    /// </summary>
    public ArticleChooseDialog(Window oOwner, Project oProject, bool lMultiple, string cWhereCondition, EquipmentListType oListType, bool lSelectSearch)
        : base(oOwner, oProject, lMultiple)
    {
        Initialize(lMultiple, cWhereCondition, oListType, lSelectSearch);
    }

    public virtual void Refresh(SQLQuery oQuery)
    {
        oSearchWindow.Refresh(oQuery);
    }

    /// <summary>
    /// Records whether the search tab was active when the dialog closed, so the next dialog built
    /// by the first two constructors opens on the same tab.
    /// </summary>
    public override __Usual Close(params __Usual[] args)
    {
        __Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        bool lSelectSearch = false;
        if (oTabControl.SelectedTab == SymbolSearch)
        {
            lSelectSearch = true;
        }
        oProject.AppData.SetUserProjectPreferenceValue("SearchAndNavigateViewSelectSearchFirst", lSelectSearch);
        return base.Close(oEvent);
    }

    /// <summary>
    /// Builds both tabs inside a wait cursor and passes the same where condition and list type to
    /// the tree and to the search window, so both tabs offer the same articles.
    /// </summary>
    private void Initialize(bool lMultiple, string cWhereCondition, EquipmentListType oListType, bool lSelectSearch)
    {
        LibFuncs.ShowWaitCursor();

        oTreeWindow = new ArticleLevelChooseTreeWindow(this, oProject, cWhereCondition, oListType);
        oTabControl.AppendTab(SymbolChoose, Languages.Language.GetLang("LANG_CHOOSE"), oTreeWindow, 0);

        oSearchWindow = new ArticleSearchWindow(this, oProject, cWhereCondition, oListType, lMultiple);
        oTabControl.AppendTab(SymbolSearch, Languages.Language.GetLang("LANG_SEARCH") + " (F3)", oSearchWindow, 0);

        // Selecting Search and then Choose selects each tab once during setup and leaves Choose
        // active, unless lSelectSearch switches back to Search below.
        oTabControl.SelectTab(SymbolSearch);
        oTabControl.SelectTab(SymbolChoose);

        if (lSelectSearch)
        {
            oTabControl.SelectTab(SymbolSearch);
        }

        LibFuncs.ShowNormalCursor();
    }
}

public class ArticleManager : NewManager
{
    /// <summary>
    /// Show mode that is passed to each dialog this manager opens; each caller reads the dialog's
    /// Result once Show returns.
    /// </summary>
    private const int ShowModalChild = 3;

    protected __Array aLevelNames;
    protected __Array aOfferedArticleStatuses;

    /// <summary>
    /// Set once OfferedArticleStatuses has tried to load, so the status table is queried at most
    /// once per manager.
    /// </summary>
    protected bool lOfferedArticleStatusesRead = false;

    private ArticleViewFilterManager oArticleViewFilterManager;

    public ArticleManager(Project oProject)
        : base(oProject, new ArticleAttributeBuilder(oProject))
    {
        cReportSavedType = "Article";
        oArticleViewFilterManager = new ArticleViewFilterManager(oProject);
    }

    /// <summary>
    /// Returns the new level_id, or 0 if either the sequence call or the insert fails. A parent
    /// whose numeric value is 0 (for example "0" or "abc") is stored as an empty string, which
    /// makes the new row a top-level entry.
    /// </summary>
    public virtual int AddLevelToDB(string cParentItem, string cName, string cNumber)
    {
        int zw = 0;
        SQLQuery sqWork, sqWork1;
        if (Funcs.Val(cParentItem) == 0)
        {
            cParentItem = "";
        }
        // The id is taken from the sequence before the insert so that it can be written into
        // level_id and returned to the caller.
        sqWork = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { "article_func_structure_id_seq" }));
        if (!sqWork.Success)
        {
            sqWork.Close();
            return 0;
        }

        zw = LibFuncs.FromDBToInt(sqWork.FieldGet(1));
        sqWork.Close();
        sqWork1 = new SQLQuery("INSERT INTO article_func_structure (level_id, no, name, parent) VALUES (?,?,?,?)", new __Array(new __Usual[] { zw, cNumber, cName, cParentItem }));
        if (!sqWork1.Success)
        {
            sqWork1.Close();
            return 0;
        }
        sqWork1.Close();
        return zw;
    }

    /// <summary>
    /// Sets the tender group chosen in a modal dialog on the articles of a level. Cancelling
    /// (Result other than 1) or ending with no group changes nothing, and the form is destroyed on
    /// every path.
    /// </summary>
    public virtual void AssignTenderGroupToArticleLevel(int nArticleLevelID)
    {
        TenderGroupTreeDialog oForm;
        int nTenderGroupID = 0;
        TenderGroup oTenderGroup;
        oForm = new TenderGroupTreeDialog(oProject.ShellWindow, oProject);
        oForm.Show(ShowModalChild);
        if (oForm.Result != 1)
        {
            // Selection not changed, quit
            oForm.Destroy();
            return;
        }

        oTenderGroup = oForm.TenderGroup;
        if (oTenderGroup != null)
        {
            nTenderGroupID = oTenderGroup.ID;
        }
        else
        {
            oForm.Destroy();
            return;
        }

        // Updates articles directly on the level and also those whose level_id the database
        // function article_level_is_child accepts for this level.
        new SQLQuery("UPDATE article SET tender_id=? WHERE level_id=? OR article_level_is_child(?,level_id)", new __Array(new __Usual[] { nTenderGroupID, nArticleLevelID, nArticleLevelID }), false).Close();

        oForm.Destroy();
    }

    /// <summary>
    /// Root item with id 0 and empty text. The base class _BuildLevelTree fills it through the
    /// factory, and a failure returns null instead of a partial tree.
    /// </summary>
    public virtual LevelItem BuildLevelTree(params __Usual[] args)
    {
        LevelItem oTopItem;
        oTopItem = new ArticleLevelTopItem(0, "", oProject);
        if (!this._BuildLevelTree(new ArticleLevelItemFactory(oProject, null), new __Array(new __Usual[0]), oTopItem))
        {
            return null;
        }
        return oTopItem;
    }

    public virtual bool DeleteLevelFromDB(params __Usual[] args)
    {
        // The first argument is the level_id; it is cast to string, and any value whose numeric
        // value is 0 returns false without touching the database.
        __Usual cId = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        SQLQuery sqWork;
        bool lReturn;
        if (Funcs.Val((string)cId) == 0)
        {
            return false;
        }
        sqWork = new SQLQuery("DELETE FROM article_func_structure WHERE level_id = ?", new __Array(new __Usual[] { cId }));
        lReturn = sqWork.Success;
        sqWork.Close();
        return lReturn;
    }

    public override SearchViewWindowResult GetAdvancedSearch(params __Usual[] args)
    {
        ArticleSearchViewWindow oSearch;

        oSearch = new ArticleSearchViewWindow(oProject.ShellWindow, oProject, false);
        oSearch.Show(ShowModalChild);

        if (oSearch.Result != 1)
        {
            return null;
        }

        return oSearch.SearchBuilderResult;
    }

    /// <summary>
    /// The Get*Item* accessors read the current row of oCurrentQuery, so they are meaningful only
    /// after GetItems has run and positioned that query.
    /// </summary>
    public override string GetItemFuncNo(params __Usual[] args)
    {
        return LibFuncs.FromDBToString(oCurrentQuery.FieldGetByName("article_func_no"));
    }

    public override string GetItemId(params __Usual[] args)
    {
        return Strings.AllTrim(Funcs.AsString(oCurrentQuery.FieldGetByName("article_id")));
    }

    public override string GetItemParentLevelId(params __Usual[] args)
    {
        return Strings.AllTrim(Funcs.AsString(oCurrentQuery.FieldGetByName("level_id")));
    }

    /// <summary>
    /// An empty argument falls back to selecting all articles. On success the query stays open as
    /// oCurrentQuery, positioned on its first row.
    /// </summary>
    public override bool GetItems(string cString)
    {
        if (Funcs.Empty(cString))
        {
            cString = "SELECT article_id, name, article_func_no, level_id FROM article";
        }

        oCurrentQuery = new SQLQuery(cString, new __Array(new __Usual[] { oProject.Number }));

        if (!oCurrentQuery.Success)
        {
            oCurrentQuery.Close();
            return false;
        }

        oCurrentQuery.GoTop();
        return true;
    }

    /// <summary>
    /// Example: article_func_no "12.3 " and name "Bed" give "12.3 - Bed". Only the number is
    /// trimmed.
    /// </summary>
    public override string GetItemTextValue(params __Usual[] args)
    {
        return Strings.AllTrim(LibFuncs.FromDBToString(oCurrentQuery.FieldGetByName("article_func_no"))) + " - " + LibFuncs.FromDBToString(oCurrentQuery.FieldGetByName("name"));
    }

    public override TreeItemDesc GetItemValue(params __Usual[] args)
    {
        TreeItemFuncNoDesc oTreeItem = new TreeItemFuncNoDesc(2);
        oTreeItem.FuncNo = GetItemFuncNo();
        return oTreeItem;
    }

    /// <summary>
    /// Reads the "id" alias that GetLevels gives level_id, so it only works while the level query
    /// is current.
    /// </summary>
    public override string GetLevelId(params __Usual[] args)
    {
        return Strings.AllTrim(Funcs.AsString(oCurrentQuery.FieldGetByName("id")));
    }

    public override bool GetLevels(params __Usual[] args)
    {
        // Sorting by depth first returns every shallower level before any deeper one, so depth 1
        // rows come before depth 2 rows; within a depth, rows are grouped by parent and ordered by
        // no.
        oCurrentQuery = new SQLQuery("SELECT level_id as id, parent, no, name, article_level_depth(level_id) as depth FROM article_func_structure ORDER BY article_level_depth(level_id), parent, no", new __Array(new __Usual[] { oProject.Number }));

        if (!oCurrentQuery.Success)
        {
            oCurrentQuery.Close();
            return false;
        }

        oCurrentQuery.GoTop();
        return true;
    }

    public override string GetLevelTextValue(params __Usual[] args)
    {
        return Strings.AllTrim(Funcs.AsString(oCurrentQuery.FieldGetByName("no"))) + " - " + Strings.AllTrim(Funcs.AsString(oCurrentQuery.FieldGetByName("name")));
    }

    public override TreeItemDesc GetLevelValue(params __Usual[] args)
    {
        return new TreeItemDesc(1);
    }

    public override string GetParentLevelId(params __Usual[] args)
    {
        return Strings.AllTrim(Funcs.AsString(oCurrentQuery.FieldGetByName("parent")));
    }

    /// <summary>
    /// Does nothing unless both ids are positive and the user has ReadWrite equipment rights.
    /// Setting no to NULL clears the article number as the article changes level.
    /// </summary>
    public virtual void MoveArticle(int nArticleID, int nLevelID)
    {
        if (nArticleID > 0 && nLevelID > 0 && oProject.User.EquipmentRights == PermissionLevel.ReadWrite)
        {
            new SQLQuery("UPDATE article SET level_id=?, no=NULL WHERE article_id=?", new __Array(new __Usual[] { nLevelID, nArticleID }), false).Close();
        }
    }

    /// <summary>
    /// Returns null for level 0 or when saving fails. Otherwise the saved article is opened through
    /// the project's ArticleManager and returned. The wait cursor is reset on both exits.
    /// </summary>
    public virtual Article NewArticle(int nLevelID, ListWindowCommon ListWin)
    {
        if (nLevelID == 0)
        {
            return null;
        }
        LibFuncs.ShowWaitCursor();
        Article oArticle;
        oArticle = new Article(0, oProject, null, false);
        oArticle.ArticleFuncLevel = nLevelID;

        Tuple<string, string>[] aResponsibilities = oProject.User.WritableResponsibilitiesWithNamesForArticles;
        // Uses the first writable responsibility if there is one, and an empty string if there is
        // none.
        oArticle.Responsibility = aResponsibilities.Length > 0 ? aResponsibilities[0].Item1 : string.Empty;

        if (oArticle.Save())
        {
            ((ArticleManager)oProject.ArticleManager).OpenArticle(oArticle, ListWin);
        }
        else
        {
            LibFuncs.ShowNormalCursor();
            return null;
        }
        LibFuncs.ShowNormalCursor();
        return oArticle;
    }

    /// <summary>
    /// Returns false for a null article or one with an empty ID. Otherwise constructing
    /// ArticleManagerOpenArticle is the whole action, and NIL is returned.
    /// </summary>
    public virtual __Usual OpenArticle(Article oArticle, ListWindowCommon oListWindow)
    {
        if (oArticle == null || Funcs.Empty(oArticle.ID))
        {
            return false;
        }
        ArticleManagerOpenArticle oWin;
        oWin = new ArticleManagerOpenArticle(oArticle, oListWindow, oProject);
        return __Usual._NIL;
    }

    /// <summary>
    /// Opens the offered article when the occurrence has one, and the plain article otherwise. If
    /// only OfferedArticleID is set and OfferedArticle is null, control reaches OpenArticle, which
    /// returns early for a null article.
    /// </summary>
    public virtual void OpenArticleFromOccurrence(RoomArticleOccurrence oOccurrence, ListWindowCommon oListWindow)
    {
        if (oOccurrence == null)
        {
            return;
        }
        if (oOccurrence.Article == null && oOccurrence.OfferedArticleID == 0)
        {
            return;
        }
        if (oOccurrence.OfferedArticle != null)
        {
            // Offered article, open it
            OfferedArticle oOfr;
            SQLQuery sqInfo;
            oOfr = oOccurrence.OfferedArticle;
            // Reloads the display fields of the offered article from its agreement_article row for
            // this offered article and agreement, and gives up silently if the query fails or
            // finds no row.
            sqInfo = new SQLQuery("SELECT * FROM agreement_article WHERE offered_article_id=? and agreement_id=?", new __Array(new __Usual[] { oOccurrence.OfferedArticleID, oOccurrence.OfferedArticle.Agreement.ID }), false);
            if (!sqInfo.Success || sqInfo.EOF)
            {
                sqInfo.Close();
                return;
            }

            oOfr.ModelNo = LibFuncs.FromDBToString(sqInfo.FieldGetByName("article_no"));
            oOfr.Name = LibFuncs.FromDBToString(sqInfo.FieldGetByName("article_name"));
            oOfr.ModelName = LibFuncs.FromDBToString(sqInfo.FieldGetByName("article_model"));
            oOfr.Fabricate = LibFuncs.FromDBToString(sqInfo.FieldGetByName("fabricate"));
            oOfr.SupplierName = LibFuncs.FromDBToString(sqInfo.FieldGetByName("supplier_name"));
            oOfr.Comment = LibFuncs.FromDBToString(sqInfo.FieldGetByName("comment"));
            oOfr.Agreement.No = LibFuncs.FromDBToString(sqInfo.FieldGetByName("agreement_no"));
            oOfr.Status = LibFuncs.FromDBToString(sqInfo.FieldGetByName("oa_status"));
            oOfr.ManufacturerName = LibFuncs.FromDBToString(sqInfo.FieldGetByName("manufacturer_name"));
            sqInfo.Close();

            // The spesification window is started with the "NoPrice" option.
            new OfferedArticleSpesificationWindowStarter().Start(oProject, oOfr, oListWindow, true, true, "NoPrice");
        }
        else
        {
            OpenArticle(oOccurrence.Article, oListWindow);
        }
    }

    public virtual void OpenTenderArticle(TenderArticle oTenderArticle, ListWindowCommon oListWindow)
    {
        if (oTenderArticle == null)
        {
            return;
        }
        new TenderArticleViewWindowStarter().Start(oProject, oTenderArticle, oListWindow);
    }

    public virtual void OpenTenderArticleSpesification(TenderArticle oTenderArticle, ListWindowCommon oListWindow)
    {
        if (oTenderArticle == null)
        {
            return;
        }
        new TenderArticleSpecificationWindowStarter().Start(oProject, oTenderArticle, oListWindow, false);
    }

    public virtual void ShowArticleLog(Article oArticle)
    {
        if (oArticle == null)
        {
            return;
        }
        new LogViewWindowItem(LibFuncs.GetWpfMainWindowHandler(), oProject, "ENUM_LOG_VIEW_TYPE_ARTICLE", oArticle).Show();
    }

    /// <summary>
    /// cParentItem is used as the level_id of the row being updated, not as its parent.
    /// </summary>
    public virtual bool UpdateLevelInDB(string cParentItem, string cName, string cNumber)
    {
        SQLQuery sqWork;
        sqWork = new SQLQuery("UPDATE article_func_structure SET no = ?, name = ? WHERE level_id = ?", new __Array(new __Usual[] { cNumber, cName, cParentItem }));
        bool lReturn;
        lReturn = sqWork.Success;
        sqWork.Close();
        return lReturn;
    }

    /// <summary>
    /// Delegates to the attribute builder. The constructor always passes an
    /// ArticleAttributeBuilder, so the as-casts here and in BudgetGroups find one.
    /// </summary>
    public virtual bool FilterPurchaseData
    {
        get
        {
            return (oAttributeBuilder as ArticleAttributeBuilder).FilterPurchaseData;
        }
        set
        {
            ArticleAttributeBuilder oBuilder = oAttributeBuilder as ArticleAttributeBuilder;
            oBuilder.FilterPurchaseData = value;
        }
    }

    public virtual __Array BudgetGroups
    {
        get
        {
            return (oAttributeBuilder as ArticleAttributeBuilder).BudgetGroups;
        }
    }

    /// <summary>
    /// Loads the names in no order and keeps them in aLevelNames. Because the cache is tested with
    /// Empty, a query that returns no rows is run again on the next read. A failed query returns
    /// null.
    /// </summary>
    public virtual __Array LevelNames
    {
        get
        {
            if (Funcs.Empty(aLevelNames))
            {
                SQLQuery sqGroupList = new SQLQuery("SELECT name FROM article_func_structure_name ORDER BY no", new __Array(new __Usual[0]));
                if (!sqGroupList.Success)
                {
                    sqGroupList.Close();
                    return null;
                }
                aLevelNames = new __Array(new __Usual[0]);
                while (!sqGroupList.EOF)
                {
                    Funcs.AAdd(aLevelNames, LibFuncs.FromDBToString(sqGroupList.FieldGetByName("name")));
                    sqGroupList.Skip(1);
                }
                sqGroupList.Close();
            }
            return aLevelNames;
        }
    }

    /// <summary>
    /// Returns the statuses ordered by number. The read flag is set before querying, so after a
    /// failure this read returns a new empty array and later reads return the cached, still empty
    /// array without querying again.
    /// </summary>
    public virtual __Array OfferedArticleStatuses
    {
        get
        {
            if (lOfferedArticleStatusesRead)
            {
                return aOfferedArticleStatuses;
            }

            aOfferedArticleStatuses = new __Array(new __Usual[0]);
            lOfferedArticleStatusesRead = true;
            SQLQuery sqStatuses = new SQLQuery("SELECT status FROM offered_article_status ORDER BY number", new __Array(new __Usual[0]), false);
            if (!sqStatuses.Success)
            {
                sqStatuses.Close();
                return new __Array(new __Usual[0]);
            }
            while (!sqStatuses.EOF)
            {
                Funcs.AAdd(aOfferedArticleStatuses, sqStatuses.FieldGetByName("status"));
                sqStatuses.Skip(1);
            }
            sqStatuses.Close();
            return aOfferedArticleStatuses;
        }
    }

    public virtual ArticleViewFilterManager ArticleViewFilterManager
    {
        get
        {
            return oArticleViewFilterManager;
        }
    }
}

public class ArticleSearchWindow : DBItemChooseDialogSearchWindow
{
    private static readonly __Symbol SymbolArticleNumber = new __Symbol("ARTICLENUMBER");
    private static readonly __Symbol SymbolName = new __Symbol("NAME");
    private static readonly __Symbol SymbolDbItem = new __Symbol("DBITEM");

    /// <summary>
    /// Adds the list columns from the ArticleManager's DbRecordColumnsVAR, asked for with
    /// ARTICLENUMBER and NAME, then prepares the SQL prefix, search attributes and item factory.
    /// </summary>
    public ArticleSearchWindow(__Usual oOwner, __Usual oProject, __Usual cWhereCondition, EquipmentListType oListType, bool lMultiSelection)
        : base(oOwner, oProject)
    {
        DBRecordListColumn oCol;
        __Usual aColumns;
        // Late-bound call: gets ArticleManager from the project, then sends DbRecordColumnsVAR to
        // it.
        aColumns = Funcs.Send(Funcs.IVarGet(__Usual.ToObject(oProject), "ArticleManager"), "DbRecordColumnsVAR", new __Array(new __Usual[0]), new __Array(new __Usual[] { SymbolArticleNumber, SymbolName }));
        __Array aColumnList = (__Array)aColumns;
        int nCount = (int)Funcs.ALen(aColumnList);
        // The loop counts from 1 to ALen and subtracts 1 for the array indexer, binding each
        // column to the DBITEM symbol.
        for (int nColumn = 1; nColumn <= nCount; nColumn++)
        {
            oCol = (DBRecordListColumn)__Usual.ToObject(aColumnList[nColumn - 1]);
            ((DBRecordListWindow2)oListWin).AddAccessColumn(oCol.Name, SymbolDbItem, oCol.Var, oCol.Width, oCol.Type, oCol.IncludeOption);
        }
        oListWin.BuildListView();
        // The string ends with WHERE, and each optional condition added below ends with AND, so
        // this is a prefix that still needs a final condition to form a complete query.
        cSearchString = "SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count  FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code  WHERE ";
        if (!Funcs.Empty(cWhereCondition))
        {
            cSearchString = (string)(cSearchString + (cWhereCondition + " AND "));
        }
        if (oListType != null)
        {
            // Example: if list type 7 has no rows in the map, the count is 0 and every article
            // passes. If it has rows, only articles whose responsibility appears among them pass.
            cSearchString += " ((SELECT count(*) from equipment_list_type_responsibility_map WHERE equipment_list_type_id = " + Funcs.AsString(oListType.Id) + ") = 0 OR (a.responsibility IN (SELECT responsibility from equipment_list_type_responsibility_map WHERE equipment_list_type_id = " + Funcs.AsString(oListType.Id) + "))) AND";
        }

        // Columns of the alias a registered as search attributes, with a.article_func_no as the
        // order attribute.
        aSearchAttr = new __Array(new __Usual[] { "a.name", "a.article_func_no", "a.bim_id", "a.price_reference", "a.price_comment" });
        cSearchOrderAttr = "a.article_func_no";

        oItemFactory = new ArticleItemFactory(oProject, oListType);

        // Multiple selection is only switched on here; it is never switched off.
        if (lMultiSelection)
        {
            ListWindow.MultipleSelect = true;
        }
    }
}
