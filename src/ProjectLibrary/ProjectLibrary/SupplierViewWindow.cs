/*
 * Splits a supplier register into two panes: a searchable supplier list on the left and the chosen
 * supplier's detail tabs on the right. The toolbar carries New and Delete buttons plus a search
 * band whose text box, oSLE, the list window reads on each refresh. Choosing a supplier in the
 * list calls Load, which saves the detail pane before showing the new item. The window also acts
 * as an IVulcanDialog and raises DialogClosingEvent when it is destroyed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes
using Desktop.Common.Dialogs.Legacy;


public class SupplierViewWindow : FixedSplitWindow, IVulcanDialog
{
    protected SupplierListWindow oListWindow;

    protected SupplierDetailTabWindow oDetailWindow;

    /// <summary>
    /// Public because SupplierListWindow reads its TextValue when refreshing and focuses it on F3.
    /// </summary>
    public OneBandSearchSLE oSLE;

    protected Project oProject;

    /// <summary>
    /// SupplierViewWindow(oOwner, oProject): the suppliers (left; the toolbar's search band filters
    /// them, its buttons add and remove) beside the chosen supplier's tabs (right).
    /// </summary>
    public SupplierViewWindow(IntPtr oOwner, Project oProject) : base(oOwner, true, false)
    {
        this.oProject = oProject;
        this.Caption = Languages.Language.GetLang("LANG_SUPPLIERS");
        this.Layout = new VO.Dimension(2, 1);
        var oToolBar = new _ToolBar(new __Usual(oProject), 4);
        // The Add and Remove symbols match the methods of the same names below.
        oToolBar.AddItem(Languages.Language.GetLang("LANG_NEW"), Languages.Language.GetLang("LANG_NEW"), new __Symbol("Add"), 3, 4, 0);
        oToolBar.AddItem(Languages.Language.GetLang("LANG_DELETE"), Languages.Language.GetLang("LANG_DELETE"), new __Symbol("Remove"), 3, 4, 1);
        this.ToolBar = oToolBar;
        // The search box must be created before the list window, because the list's
        // RefreshListView reads oSLE.TextValue.
        oSLE = new OneBandSearchSLE(this, oToolBar, -1, new VO.Point(255, 4), new VO.Dimension(60, 40));
        oSLE.SetCueBanner(Languages.Language.GetLang("LANG_F3_BRINGS_YOU_HERE"));
        oToolBar.AddBand(h._searchband, oSLE, -1, 180, 20, Languages.Language.GetLang("LANG_SEARCH"));
        oListWindow = new SupplierListWindow(this, oProject);
        oDetailWindow = new SupplierDetailTabWindow(this, oProject);
        this.SetPaneClient(oListWindow, 1);
        this.SetPaneClient(oDetailWindow, 2);
        // The first fill runs after both panes are attached, with whatever text the search box
        // holds.
        oListWindow.RefreshListView();
    }

    #region IVulcanDialog implementation
    /// <summary>
    /// Holds a single handler: the setter replaces any earlier subscriber rather than adding to it.
    /// </summary>
    private EventHandler<int> eDialogClosingEvent;

    public virtual EventHandler<int> DialogClosingEvent
    {
        get
        {
            return eDialogClosingEvent;
        }

        set
        {
            eDialogClosingEvent = value;
        }
    }

    public virtual void Focus()
    {
        SetFocus();
    }

    unsafe public virtual IntPtr GetHandle()
    {

        return (IntPtr)Handle();
    }

    public virtual string GetCaption()
    {
        return Caption;
    }

    /// <summary>
    /// Closing the window ends the dialog service's wait: subscribers get 0 before the base teardown.
    /// </summary>
    public override __Usual Destroy(params __Usual[] args)
    {
        if (eDialogClosingEvent != null)
        {
            eDialogClosingEvent.Invoke(this, 0);
        }
        return base.Destroy();
    }
    #endregion

    public virtual void Add(params __Usual[] args)
    {
        var oSupplier = new Supplier(oProject);
        // Switches to the detail tab first, so the new supplier is edited there and the focus call
        // below reaches that page.
        if (oDetailWindow.TabControl.SelectedTab != h._detail)
            oDetailWindow.TabControl.SelectTab(h._detail);

        // Load saves the supplier being shown before replacing it with the blank one.
        Load(oSupplier);

        XSharp.RT.Functions.Send(oDetailWindow.TabControl.CurrentPage, "SetFocus");

    }
    public virtual void AddSupplier(Supplier oS)
    {
        oListWindow.Add(oS);
    }

    public virtual bool Load(DBItem oItem)
    {
        if (!XSharp.RT.Functions.Empty(oDetailWindow))
        {
            // Pending edits of the current supplier are saved before another item is loaded, so
            // changing the selection does not lose them.
            oDetailWindow.Save();
            return oDetailWindow.Load(oItem, false);
        }
        return false;
    }

    public override __Usual QueryClose(params __Usual[] args)
    {
        // Clears the owner's SupplierViewIsActive flag; closing is always allowed.
        if (!XSharp.RT.Functions.Empty(Owner))
            XSharp.RT.Functions.IVarPut(__Usual.ToObject(Owner), "SupplierViewIsActive", false);

        return true;
    }

    public virtual void Remove(params __Usual[] args)
    {
        oListWindow.Delete();
    }
    public virtual void Search(string cSearch)
    {
        // cSearch is not read; the refresh takes its filter from oSLE. With no matches, the detail
        // pane is forced to load NIL and so shows nothing.
        oListWindow.RefreshListView();
        if (oListWindow.ListView.ItemCount > 0)
        {
            oListWindow.SetFocus();
        }
        else
        {
            oDetailWindow.Load(__Usual._NIL, true);
        }
    }
    public virtual void SupplierChanged(Supplier oSupplier)
    {
        // A new supplier is appended to the list as a row; an existing one has its row updated in
        // place.
        if (oSupplier.IsNew)
            AddSupplier(oSupplier);
        else
            oListWindow._UpdateItem(oSupplier, h._update);
    }
}
