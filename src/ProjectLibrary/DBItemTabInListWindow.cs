/*
 * Tab window for the item chosen in a ListAndTabWindow. Load enables or disables its tabs
 * depending on whether an item is given. NewItemAdded opens a freshly added item in the detail
 * pane. Notify passes saved items back to the list through _UpdateItem. Load checks whether the
 * tab control is disabled to decide whether it must re-enable the tabs.
 */
using VO;
using XSharp;
using static XSharp.RT.Functions;
using Torvoza.Galtenix.Classes;

public class DBItemTabInListWindow : DbItemTabWindow
{
    protected ListAndTabWindow oListWindow;
    protected bool lUserCanEdit;

    /// <summary>DBItemTabInListWindow(oListWindow, oProject): the tab window of the item chosen in oListWindow, which it tells of saved items (Notify).</summary>
    public DBItemTabInListWindow(ListAndTabWindow oListWindow, Torvoza.Galtenix.Classes.Project oProject) : base(oListWindow, oProject)
    {
        this.oListWindow = oListWindow;
    }

    public override bool Load(params __Usual[] a) 
	{
		var oItem = a != null && a.Length > 0 ? a[0] : __Usual._NIL;
		
		var lForceReload = a != null && a.Length > 1 ? a[1] : __Usual._NIL;
		// The detail tab is selected before the base load, so an emptied window is left showing
		// it.
		if (Empty(oItem))
		{
			oTabControl.SelectTab(h._detail);
        }
		bool lok = base.Load(oItem, lForceReload);
		if (Empty(oItem))
		{
			oTabControl.Disable();
			SetReadOnly(true);
			return lok;
		}
		// Read-only is lifted only when the tabs come back from the disabled state, and only if
		// lUserCanEdit is set.
		if (Library_XSharp.Functions.Control_IsDisabled(oTabControl))
		{
			oTabControl.Enable();
            if (lUserCanEdit)
            {
                SetReadOnly(false);
            }
        }

		return lok;
    }



	public virtual void NewItemAdded(DBItem oItem)
	{
		if (oTabControl.SelectedTab != h._detail)
		{
			oTabControl.SelectTab(h._detail);
        }

        // Only a DBItemDetailWindow page can take the new item; any other page type just writes a
        // debug message.
        if (IsInstanceOfUsual(oTabControl.SelectedTabPage, h._dbitemdetailwindow))
        {
            var oWindow = (DBItemDetailWindow)oTabControl.SelectedTabPage;
            oWindow.Load(oItem, true);
            oWindow.SetFocusInDefaultControl();
        }
        else
        {
            Library_XSharp.Functions.DebugOutput("ERROR: Tab window does not have a Detail pane of type DBItemDetailWindow!");
        }
        return;
	}




	public virtual object Notify(params object[] a)
	{
		var sEvent = a != null && a.Length > 0 ? a[0] : default;
		var oItem = a != null && a.Length > 1 ? a[1] : default;

		if (!Empty(oListWindow) && !Empty(oItem) && IsObject(oItem))
		{
			// Any event other than h._add, including none, is passed on to the list as an update.
			if (new __Usual(sEvent) == h._add)
			{
				oListWindow._UpdateItem((Torvoza.Galtenix.Classes.DBRecord)oItem, h._add);
            }
			else
			{
				oListWindow._UpdateItem((Torvoza.Galtenix.Classes.DBRecord)oItem, h._update);
            }
        }
		return NIL;
	}

}
