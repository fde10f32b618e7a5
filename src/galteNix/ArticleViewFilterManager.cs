/*
 * Finds the view filter for articles by walking the article level hierarchy, which is loaded
 * lazily from article_func_structure into a dictionary keyed by level ID. A level with no view
 * type of its own inherits the nearest ancestor's, and a top level with none yields an empty
 * string, which means no filter. Filters are built once per view type and cached, and the Notify
 * methods drop cache entries or mark level data stale so the next lookup rebuilds them. For a list
 * of articles, a collection holds one filter per distinct view type.
 */
using System.Collections.Generic;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;
using Torvoza.Galtenix.Library;
using XSharp;
using XSharp.RT;

public class ArticleViewFilter : DynamicCacheFilter
{
    public ArticleViewFilter(Project oProject) : base(oProject, "article_view")
    {
    }

    /// <summary>
    /// Only stores the item and always reports success, so no item is ever rejected by this filter.
    /// </summary>
    public sealed override bool SetItem(DBItem oItem)
    {
        this.oItem = oItem;
        return true;
    }
}

public class ArticleViewFilterManager : IViewFilterManager
{
    private Project oProject;
    /// <summary>
    /// Keyed by level ID and filled only by LoadLevelData, which clears it before each refill.
    /// </summary>
    private Dictionary<int, LevelData> oLevelDataDict;
    /// <summary>
    /// Keyed by view type name, so all articles whose levels resolve to the same view type share
    /// one filter instance.
    /// </summary>
    private Dictionary<string, IDynamicCacheFilter> oViewType2FilterDict;
    /// <summary>
    /// False makes the next GetViewTypeForArticleLevel reload the whole hierarchy before resolving
    /// a level.
    /// </summary>
    private bool lLevelDataLoaded;

    public ArticleViewFilterManager(Project oProject)
    {
        this.oProject = oProject;
        oLevelDataDict = new Dictionary<int, LevelData>();
        oViewType2FilterDict = new Dictionary<string, IDynamicCacheFilter>();
    }

    public virtual List<string> GetAllViewTypes(params __Usual[] uParams)
    {
        List<string> aViewTypes = new List<string>();

        // If the query fails, an empty list is returned; the result is closed either way.
        QueryLegacyResult oRes = new SQLQuery("SELECT type FROM article_view_type ORDER BY type", null, false);
        if (oRes.Success)
        {
            while (!oRes.EOF)
            {
                aViewTypes.Add(oRes.FieldGetStringByName("type"));
                oRes.Skip(1);
            }
        }

        oRes.Close();

        return aViewTypes;
    }

    public virtual IDynamicCacheFilter GetViewFilter(Article oArticle)
    {
        string cViewType = "";

        if (Functions.Empty((object)oArticle))
            return null;

        // An empty result means neither the article's level nor any of its ancestors has a view
        // type.
        cViewType = GetViewTypeForArticleLevel(oArticle.ArticleFuncLevel);
        if (Functions.Empty(cViewType))
            return null;

        // Returning the cached instance keeps one filter object per view type until a Notify
        // method drops it.
        if (oViewType2FilterDict.ContainsKey(cViewType))
            return oViewType2FilterDict[cViewType];

        var oFilter = new ArticleViewFilter(oProject);
        oFilter.SetViewType(cViewType);
        oViewType2FilterDict.Add(cViewType, oFilter);
        return oFilter;
    }

    public virtual IDynamicCacheFilter GetViewFilter(List<Article> oArticles)
    {
        if (oArticles == null)
            return null;

        // An empty list falls through to the else branch and returns an empty collection rather
        // than null.
        if (oArticles.Count == 1)
        {
            var oA = oArticles[0];
            return GetViewFilter(oA);
        }
        else
        {
            var oCombo = new DynamicCacheFilterCollection();
            List<string> aViewTypes = new List<string>();

            // Articles without a filter are skipped, and duplicates are removed by view type:
            // articles resolving to A, A and B give a collection of two filters.
            for (int i = 0; i <= oArticles.Count - 1; i++)
            {
                var oA = oArticles[i];
                var oFilter = GetViewFilter(oA);
                if (!Functions.Empty(oFilter) && !aViewTypes.Contains(oFilter.ViewType))
                {
                    oCombo.AddFilter(oFilter);
                    aViewTypes.Add(oFilter.ViewType);
                }
            }

            return oCombo;
        }
    }

    /// <summary>
    /// Only the cached filter is dropped; level data stays loaded, so the next lookup builds a
    /// fresh filter for the same view type.
    /// </summary>
    public virtual void NotifyViewFilterChanged(IDynamicCacheFilter oFilter)
    {
        if (oViewType2FilterDict.ContainsKey(oFilter.ViewType))
            oViewType2FilterDict.Remove(oFilter.ViewType);
    }

    public virtual void NotifyViewFilterRemoved(string cViewType)
    {
        // Has to reload level data from database
        lLevelDataLoaded = false;
        // Remove from filter cache
        if (oViewType2FilterDict.ContainsKey(cViewType))
            oViewType2FilterDict.Remove(cViewType);
    }

    public virtual void NotifyViewFilterRenamed(string cOldViewType, string cNewViewType)
    {
        // Has to reload level data from database
        lLevelDataLoaded = false;
        // Remove old filter from cache
        if (oViewType2FilterDict.ContainsKey(cOldViewType))
            oViewType2FilterDict.Remove(cOldViewType);
    }

    public virtual void NotifyViewFilterSet()
    {
        // Resets all level data
        lLevelDataLoaded = false;
    }

    /// <summary>
    /// Recurses toward the root: level 7 with no view type whose parent 3 has "X" resolves to "X".
    /// </summary>
    private string FindViewTypeForLevel(LevelData oData)
    {
        if (!Functions.Empty(oData.ViewType))
            return oData.ViewType;

        // Top level, return empty if no view is set
        if (oData.ParentLevelID == -1)
            return string.Empty;

        // The parent must have been loaded; a parent ID missing from the dictionary makes the
        // indexer throw.
        var oParentLevelData = oLevelDataDict[oData.ParentLevelID];
        return FindViewTypeForLevel(oParentLevelData);
    }

    private string GetViewTypeForArticleLevel(int nLevelID)
    {
        // A failed load yields an empty view type, so GetViewFilter returns null instead of
        // throwing.
        if (!lLevelDataLoaded && !LoadLevelData())
            return "";

        // An unknown level triggers one reload in case it was added after the last load; if it is
        // still absent, an exception is thrown.
        if (!oLevelDataDict.ContainsKey(nLevelID))
        {
            LoadLevelData();
            if (!oLevelDataDict.ContainsKey(nLevelID))
                throw new System.Exception($"Could not find level data for level with ID: {nLevelID}");
        }

        var oData = oLevelDataDict[nLevelID];
        return FindViewTypeForLevel(oData);
    }

    private bool LoadLevelData()
    {
        // coalesce turns a NULL parent into -1, the value FindViewTypeForLevel treats as top
        // level.
        QueryLegacyResult oRes = new SQLQuery("SELECT level_id, coalesce(parent, -1) AS parent, view_type FROM article_func_structure", new __Array(), false);
        if (!oRes.Success)
        {
            oRes.Close();
            return false;
        }

        // The dictionary is cleared only after the query succeeds, so a failed reload keeps the
        // previous data.
        oLevelDataDict.Clear();

        while (!oRes.EOF)
        {
            LevelData oData = new LevelData(oRes.FieldGetIntByName("level_id"), oRes.FieldGetIntByName("parent"), oRes.FieldGetStringByName("view_type"));
            // Dictionary.Add throws if the query returns the same level_id twice.
            oLevelDataDict.Add(oData.LevelID, oData);

            oRes.Skip(1);
        }

        oRes.Close();

        lLevelDataLoaded = true;
        return true;
    }
}
