/*
 * Builds a room picker with two tabs, a level tree for choosing and a search view, and limits both
 * to rows not marked deleted, plus an optional caller condition with its parameters. All three
 * constructors call Initialize, which opens on whichever tab the stored preference names. Closing
 * the dialog writes that preference back, so the tab that was active at close is selected the next
 * time the dialog opens.
 */
using XSharp;
using XSharp.Internal;
using VO;
using Torvoza.Galtenix.Classes;

public class RoomChooseDialog : DBItemChooseDialog
{
    private static readonly __Symbol symChoose = new __Symbol("choose");
    private static readonly __Symbol symSearch = new __Symbol("search");

    public RoomChooseDialog(Window oOwner, Project oProject, bool lMultiple)
        : base(oOwner, oProject, lMultiple)
    {
        this.Initialize(oOwner, oProject, lMultiple, "", false, null);
    }

    public RoomChooseDialog(Window oOwner, Project oProject, bool lMultiple, string cWhereCondition, bool lAllProjects)
        : base(oOwner, oProject, lMultiple)
    {
        this.Initialize(oOwner, oProject, lMultiple, cWhereCondition, lAllProjects, null);
    }

    public RoomChooseDialog(Window oOwner, Project oProject, bool lMultiple, string cWhereCondition, bool lAllProjects, __Array aWhereParams)
        : base(oOwner, oProject, lMultiple)
    {
        this.Initialize(oOwner, oProject, lMultiple, cWhereCondition, lAllProjects, aWhereParams);
    }

    private void Initialize(Window oOwner, Project oProject, bool lMultiple, string cWhereCondition, bool lAllProjects, __Array aWhereParams)
    {
        // A non-empty caller condition is extended, so "x = 1" becomes "x = 1 and deleted is
        // false". An empty one, as passed by the three-argument constructor, is replaced, so the
        // filter is never blank.
        if (!XSharp.RT.Functions.Empty(cWhereCondition))
        {
            cWhereCondition += " and deleted is false";
        }
        else
        {
            cWhereCondition = " deleted is false";
        }
        // The wait cursor covers building both child windows, which receive the same filter,
        // project scope and parameters.
        Library_XSharp.Functions.ShowWaitCursor();

        oTreeWindow = new RoomLevelChooseTreeWindow(this, this.oProject, cWhereCondition, lAllProjects, aWhereParams);
        oTabControl.AppendTab(symChoose, Languages.Language.GetLang("LANG_CHOOSE"), new __Usual(oTreeWindow), 0);
        oSearchWindow = new RoomSearchWindow(this, this.oProject, cWhereCondition, lAllProjects, aWhereParams, lMultiple);
        oTabControl.AppendTab(symSearch, Languages.Language.GetLang("LANG_SEARCH") + " (F3)", new __Usual(oSearchWindow), 0);
        if (oProject.AppData.GetPreferenceValueAsLogic("SearchAndNavigateViewSelectSearchFirst"))
        {
            oTabControl.SelectTab(symSearch);
        }
        else
        {
            oTabControl.SelectTab(symChoose);
        }
        Library_XSharp.Functions.ShowNormalCursor();
    }

    [ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual Close(params __Usual[] args)
    {
        __Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
        bool lWasSearching = false;
        // Only the search tab counts here: any other selected tab stores false, which makes the
        // next dialog open on the choose tab.
        if (oTabControl.SelectedTab == symSearch)
        {
            lWasSearching = true;
        }
        oProject.AppData.SetUserProjectPreferenceValue("SearchAndNavigateViewSelectSearchFirst", lWasSearching);
        return base.Close(new __Usual[] { oEvent });
    }
}
