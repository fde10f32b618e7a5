/*
 * Shows one advanced-search button in a bordered group, keeps the search result chosen through the
 * manager, and adds that result whole to a restriction. AdvancedSearch asks oManager for a result
 * and passes it to SetAdvancedSearch, which stores it, shows its description and enables clearing.
 * ClearAdvancedSearch drops the stored result. The two flags disable buttons only after Draw has
 * created them.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;

public class LogFilterGroupWithSearch : LogFilterGroup
{
    #region Members
    /// <summary>
    /// When set, Draw disables the select button, so the group can only clear a search that was set
    /// elsewhere.
    /// </summary>
    protected bool lOnlyAddClearButton;
    /// <summary>
    /// When set, Draw disables both buttons, and SetAdvancedSearch does not enable Clear again.
    /// </summary>
    protected bool lFixedSearch;
    protected string cBorderLabel;
    protected SearchViewWindowResult oSearchRestriction;
    protected GUIElementButton oGESearch;
    protected Manager oManager;
    #endregion
    #region Acces
    public virtual bool HasOnlyClearButton
    {
        get
        {
            return lOnlyAddClearButton;
        }
    }
    #endregion
    #region Methods
    public virtual void AdvancedSearch(Window oOwner)
    {
        // Subclasses must set oManager; if they do not, the call only logs a message and changes
        // nothing.
        if (oManager == null)
        {
            Library_XSharp.Functions.DebugOutput("ERROR: all subclasses must set manager in order to use advanced search!");
            return;
        }
        SearchViewWindowResult oSearch = oManager.GetAdvancedSearch();
        // A null result leaves the current search and button text unchanged.
        if (oSearch != null)
        {
            SetAdvancedSearch(oSearch);
        }
    }

    public virtual void ClearAdvancedSearch(params __Usual[] aArgs)
    {
        // Needs Draw to have run, because oGESearch is only created there.
        oGESearch.ClearButton.Disable();
        oGESearch.SetMethodResult("", "");
        oSearchRestriction = null;
    }

    public override void Draw(int nX, int nY, ComboBox oCB, Window oWin)
    {
        oDrawerProperties.BorderLabel = cBorderLabel;
        DynamicGUIDrawer oDrawer = new DynamicGUIDrawer(new __Usual(oDrawerProperties));
        oDrawer.Add(new __Usual(oGESearch = new GUIElementButton("AdvancedSearch", 1)));
        oDrawer.Draw(new __Usual(oWin), new __Usual(new Point(nX, nY)));
        if (lOnlyAddClearButton)
        {
            oGESearch.SelectButton.Disable();
        }
        if (lFixedSearch)
        {
            oGESearch.SelectButton.Disable();
            oGESearch.ClearButton.Disable();
        }

        aElements = oDrawer.GUIElements;
        oBorder = oDrawer.GroupBorder;
    }

    public override void GetRestriction(SearchViewWindowResult oRestriction)
    {
        // Nothing is added until a search has been set, and nothing is added after it has been
        // cleared.
        if (oSearchRestriction != null)
        {
            oRestriction.AddExistingQueryPart(oSearchRestriction);
        }
    }

    public virtual void SetAdvancedSearch(SearchViewWindowResult oSearch)
    {
        oSearchRestriction = oSearch;
        // Before Draw there is no button, so the result is only stored.
        if (oGESearch != null)
        {
            oGESearch.SetMethodResult(oSearchRestriction.WhereConditionDescription, "");
            if (!lFixedSearch)
            {
                oGESearch.ClearButton.Enable();
            }
        }
    }
    #endregion
}
