using System;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Languages;
using Domain.DynGui;
using static XSharp.RT.Functions;

/// <summary>
/// The function programme of a room level (or of the project): the field tree
/// (FPFieldTreeSelectorWin) in pane 1 and the flat flag window of the chosen fields
/// (FunctionProgramWindow) in pane 2. Written from what its two panes call on it.
/// </summary>
public class FunctionProgramTopWindow : FixedSplitWindow
{
    protected Project oProject;
    protected DBItem oItem;
    protected FPFieldTreeSelectorWin oTreeWindow;
    protected FunctionProgramWindow oFunctionProgramWindow;

    public FunctionProgramTopWindow(IntPtr oOwner, Project oProject) : base(oOwner, true, false)
    {
        this.oProject = oProject;
        this.Caption = Language.GetLang("LANG_FUNCTION_PROGRAM");
        this.Layout = new Dimension(2, 1);
        oTreeWindow = new FPFieldTreeSelectorWin(this, oProject);
        oTreeWindow.ContextMenu = new FPTreeContextMenu(oProject, 2);
        oFunctionProgramWindow = new FunctionProgramWindow(this, oProject);
        this.SetPaneClient(oTreeWindow, 1);
        this.SetPaneClient(oFunctionProgramWindow, 2);
    }

    public virtual bool Load(DBItem oItem)
    {
        this.oItem = oItem;
        return oFunctionProgramWindow.Load(oItem, true);
    }

    public virtual void SetFilterFromLevelItem(GUICacheContainerLevel oCLI)
    {
        oFunctionProgramWindow.LoadWithFilter(oItem, true, oCLI.CacheFilter);
    }

    public virtual void AddGroupElementsFromLevelItem(LevelItem oLI)
    {
        if (oLI is GUICacheContainerLevel && oTreeWindow.AddLevelItemAndParents((GUICacheContainerLevel)oLI))
        {
            SetFilterFromLevelItem((GUICacheContainerLevel)oLI);
        }
    }

    /// <summary>
    /// Takes the element out of the tree; lFromFlagWindow also takes it out of the flag window
    /// (false when the flag window removed it itself).
    /// </summary>
    public virtual void RemoveGroupElement(GroupElementCache oGEC, bool lFromFlagWindow)
    {
        if (lFromFlagWindow)
        {
            oFunctionProgramWindow.RemoveGroupElement(oGEC);
        }
        GUICacheContainerLevel oCLI = oTreeWindow.GetLevelItemFromWindowCache(oGEC);
        if (oCLI != null)
        {
            oTreeWindow.RemoveLevelItemAndParents(oCLI);
        }
    }

    public virtual void RemoveSelectedElement()
    {
        if (oTreeWindow.GetSelectedLevelItem() is GroupElementCacheContainerLevel oGECL)
        {
            RemoveGroupElement(oGECL.GroupElementCache, true);
        }
    }

    /// <summary>
    /// Tab moves the focus from the field tree to the flag window.
    /// </summary>
    public virtual void OnTabKey(__Usual oControl, __Usual lNext)
    {
        oFunctionProgramWindow.SetFocus();
    }
}

/// <summary>
/// The context menu of the function programme's field tree; FPFieldTreeSelectorWin.MenuInit fills
/// it each time it opens.
/// </summary>
public class FPTreeContextMenu : _Menu
{
    public FPTreeContextMenu(params __Usual[] args) : base(args)
    {
    }
}
