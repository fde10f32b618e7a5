/*
 * Split window that pairs a level tree window with a record list window and remembers which one
 * last had focus. TreeWindowGotFocus and ListWindowGotFocus record that pane, WM_SETFOCUS gives
 * focus back to it, and IfcSync is sent to it (to the list unless the tree is recorded).
 * _AddSearchLevel keeps a single SEARCH node under ROOT whose text shows the search string. Show
 * gives the tree focus once the window is displayed.
 */
using System;
using XSharp;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Documents;

using static XSharp.RT.Functions;
using Array = XSharp.__Array;
using Usual = XSharp.__Usual;
using Symbol = XSharp.__Symbol;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;

using Library_XSharp;


public class AbstractViewWindow : SplitWinWithDragAndDrop
{
    #region Instance variables

    private const uint WM_SETFOCUS = 7;

    private static readonly Symbol symSearch = new Symbol("SEARCH");
    private static readonly Symbol symRoot = new Symbol("ROOT");
    private static readonly Symbol symList = new Symbol("LIST");
    private static readonly Symbol symTree = new Symbol("TREE");

    protected Project oProject;
    protected AbstractLevelItemTreeWindow oTreeLevelWindow;
    protected AbstractDBRecordListWindow oItemListWindow;
    protected Symbol sWindowInFocus;

    #endregion

    #region Actions
    /// <summary>
    /// If the SEARCH node is already selected, only its text changes. Otherwise any old SEARCH node
    /// is deleted, a new one holding a SearchLevelItem is added under ROOT, selected and scrolled
    /// into view. Example text: the LANG_SEARCH string followed by " - 'abc'", or without the
    /// suffix for an empty search.
    /// </summary>
    public virtual void _AddSearchLevel(TreeWindow oTreeWindow, string cSearch)
    {
        if (!Empty(oTreeWindow) && !Empty(oTreeWindow.TreeView))
        {
            VO.TreeView oTreeView = oTreeWindow.TreeView;

            VO.TreeViewItem oSearchItem;
            oSearchItem = (VO.TreeViewItem)Usual.ToObject(oTreeView.GetSelectedItem());

            if (!Empty(oSearchItem) && (Symbol)oSearchItem.NameSym == symSearch)
            {
                // change search text
                oSearchItem.TextValue = Language.GetLang("LANG_SEARCH") + (Empty(cSearch) ? "" : " - '" + cSearch + "'");
                oTreeView.SetItemAttributes(oSearchItem);
                return;
            }

            oSearchItem = new VO.TreeViewItem();
            oSearchItem.Bold = true;
            oSearchItem.NameSym = symSearch;

            oSearchItem.Value = new SearchLevelItem(0, "Search", oProject);
            oSearchItem.TextValue = Language.GetLang("LANG_SEARCH") + (Empty(cSearch) ? "" : " - '" + cSearch + "'");
            oSearchItem.StateImageIndex = 3;

            // remove old Searchtreeviewitem and add new item
            oTreeView.DeleteItem(symSearch);
            oTreeView.AddItem(symRoot, oSearchItem);

            // select the search item and make it visible
            oTreeView.SelectItem(symSearch);
            oTreeView.EnsureVisible(symSearch);
        }
    }

    public override Usual Dispatch(params Usual[] oEvent)
    {
        VO.Event oParams = (VO.Event)Usual.ToObject(oEvent[0]);
        // The focus message is treated as handled and not passed to the base class. If no pane has
        // been recorded yet, neither pane is focused.
        if (oParams.uMsg == WM_SETFOCUS && !this.lInDestroy && oSplitView != null)
        {
            // need to determine the focus has been changed after window is shown and alert following window instances
            // to this change
            if (sWindowInFocus == symList)
            {
                oItemListWindow.SetFocus();
            }
            else if (sWindowInFocus == symTree)
            {
                oTreeLevelWindow.SetFocus();
            }
            return 1;
        }
        return base.Dispatch(oParams);
    }

    public virtual void IfcSync(Array aObjects)
    {
        // The list window handles the sync whenever the tree is not the recorded pane, including
        // before any pane has had focus.
        if (sWindowInFocus == symTree)
        {
            oTreeLevelWindow.IfcSync();
        }
        else
        {
            oItemListWindow.IfcSync();
        }
    }

    public override Usual MenuInit(params Usual[] oME)
    {
        return Usual._NIL;
    }

    #endregion

    #region Methods
    public virtual void _SearchAdvanced(SearchViewWindowResult oRes)
    {
        Functions.DebugOutput("ERROR: Must be overwritten");
        // must be implemented in child class
    }

    public override Usual Show(params Usual[] kState)
    {
        // Only the first two arguments are passed on; missing ones become NIL.
        Usual uState = kState.Length >= 1 ? kState[0] : Usual._NIL;
        Usual uPane = kState.Length >= 2 ? kState[1] : Usual._NIL;
        base.Show(uState, uPane);
        if (!Empty(oTreeLevelWindow))
        {
            oTreeLevelWindow.SetFocus();
        }
        return Usual._NIL;
    }

    public virtual void TreeWindowGotFocus(params Usual[] args)
    {
        sWindowInFocus = symTree;
    }

    public virtual void ListWindowGotFocus()
    {
        sWindowInFocus = symList;
    }

    #endregion
}
