/*
 * Shows maintenance routines in a list, with a tab window for the chosen routine, and can act as a
 * dialog through DialogClosingEvent. _FillListView builds SQL for all routines, or for those
 * linked to the project's systems or components. It passes any search term through SearchManager,
 * loads one TdbMaintenance per row into aItems and refreshes the list. ShowAll, ShowAllInProject
 * and Search call it with different arguments, while LoadMaintenance shows a single routine.
 * lModal is not read.
 */
using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

#nullable enable
public class TdbMaintenanceView : ListAndTabWindow, IVulcanDialog
{
    /// <summary>
    /// Holds a single handler; setting DialogClosingEvent replaces any earlier one.
    /// </summary>
    System.EventHandler<int> eDialogClosingEvent;

    /// <summary>
    /// TdbMaintenanceView(oOwner, oProject, lModal): the maintenance routines (routine, interval,
    /// what they are used for) with the maintenance toolbar (add, delete, show all, show the
    /// project's) and the search band beside the list, and the chosen routine's tab window in pane 2;
    /// the caller fills it (ShowAllInProject, LoadMaintenance).
    /// </summary>
    public TdbMaintenanceView(object oOwner, Project oProject, bool lModal) : base(oOwner, oProject)
    {
        this.Caption = Languages.Language.GetLang("LANG_MAINTENANCE_ROUTINES");
        this.AddSimpleColumnCON(Languages.Language.GetLang("LANG_MAINTENANCE_ROUTINE"), new XSharp.__Symbol("NAME"), 30);
        this.AddSimpleColumnCON(Languages.Language.GetLang("LANG_MAINTENANCE_INTERVAL"), new XSharp.__Symbol("MAINTENANCEINTERVALTEXT"), 15);
        this.AddSimpleColumnCON(Languages.Language.GetLang("LANG_USED_FOR"), new XSharp.__Symbol("USEDFOR"), 30);
        this.BuildListView();
        var oMenu = new _Menu(new Variant(oProject), 6);
        this.Menu = oMenu;
        this.ToolBar = new TdbMaintenanceToolbar(new Variant(oProject), 6, oMenu);
        this._AddSearchBanner();
        this.Layout = new Dimension(2, 1);
        // Both editing and deleting from the list need TdbRights of 2 or lower.
        this.lUserCanEdit = this.lUserCanDeleteFromList = (int)oProject.User.TdbRights <= 2;
        this.oTabWindow = new TdbMaintenanceTabWindow(this, oProject);
        this.SetEditSingleView(true);
    }

    public virtual System.EventHandler<int> DialogClosingEvent
    {
        set
        {
            eDialogClosingEvent = value;
        }
        get
        {
            return eDialogClosingEvent;
        }
    }

    /// <summary>
    /// With an empty cSearchQuery, a plain ordered query is run; otherwise SearchManager builds and
    /// runs the search.
    /// </summary>
    public virtual void _FillListView(string cSearchQuery, bool lLimitToProject)
    {
        SQLQuery mquery;
        var query = "";
        var spesquery = " ";
        TdbMaintenance maintenance;
        Array items;

        ShowWaitCursor();

        query = @"SELECT m.*, tdb_get_maintenance_used(m.id) AS used_for FROM tdb_maintenance m ";

        if (lLimitToProject)
        {
            // A null project number becomes empty, and single quotes are doubled because the
            // number sits inside quoted literals in both EXISTS clauses; for example, O'B becomes
            // O''B.
            var projectNumber = (this.oProject.Number ?? "").Replace("'", "''");
            query += "WHERE (EXISTS ( \tSELECT * FROM tdb_maintenance_system sys_m JOIN tdb_system sys ON (sys.id = sys_m.system_id) \tWHERE sys_m.maintenance_id = m.id AND sys.project_id = '" + projectNumber + "') OR EXISTS ( \tSELECT * FROM tdb_maintenance_component comp_m JOIN tdb_component comp ON (comp.id = comp_m.component_id) \tWHERE comp_m.maintenance_id = m.id AND comp.project_id = '" + projectNumber + "') ) ";
        }

        // Sorts by used_for, then by routine, then by interval. It is the ORDER BY of the plain
        // query and is also passed to the search.
        spesquery = "used_for, maintenance_routine, maintenance_interval ";

        if (!Empty(cSearchQuery))
        {
            // The search condition follows the project filter with AND, or opens the WHERE clause
            // when there is no filter.
            if (lLimitToProject)
            {
                query += @" AND ";
            }
            else
            {
                query += @" WHERE ";
            }
            // The search covers the routine name, description and responsible staff.
            mquery = new SearchManager().GetSearch(query, 0, new Array("maintenance_routine", "maintenance_description", "responsible_staff"),
            cSearchQuery, spesquery, this.oProject, this, null);
            // An empty search result leaves the list as it was.
            if (Empty(mquery))
            {
                ShowNormalCursor();
                return;
            }
        }
        else
        {
            query += @" ORDER BY " + spesquery;
            mquery = new SQLQuery(query, new Array(), false);
            if (!mquery.Success)
            {
                mquery.Close();
                ShowNormalCursor();
                return;
            }
        }

        items = new Array();

        while (!mquery.EOF)
        {
            maintenance = new TdbMaintenance((int) mquery.FieldGetByName("id"), this.oProject);
            maintenance.Load(mquery);
            AAdd(items, maintenance);
            mquery.Skip(1);
        }
        mquery.Close();

        // The loaded routines replace the list's whole contents.
        this.aItems = items;

        base.RefreshListView();
        // The search field is cleared after every fill.
        this.oSLE.TextValue = @"";
        this.oPointer = new VO.Pointer(6);
        this.oListView.SetFocus();
    }

    public virtual void Focus()
    {
        this.SetFocus();
    }

    public virtual unsafe nint GetHandle()
    {
        return this.Handle();
    }

    public virtual string GetCaption()
    {
        return this.Caption;
    }

    /// <summary>
    /// Closing the window ends the dialog service's wait: subscribers get 0 before the base teardown.
    /// </summary>
    public override Variant Destroy(params Variant[] args)
    {
        if (eDialogClosingEvent != null)
        {
            eDialogClosingEvent.Invoke(this, 0);
        }
        return base.Destroy();
    }

    public virtual void AddMenuCommand()
    {
        // A new routine with id 0 is handed to the base Add.
        TdbMaintenance maintenance = new TdbMaintenance(0, this.oProject);
        base.Add(maintenance);
    }

    public virtual void LoadMaintenance(TdbMaintenance oM)
    {
        // The list now holds only this routine.
        this.aItems = new Array(oM);
        base.RefreshListView();
        this.oListView.SetFocus();
    }

    public virtual void OpenLog(params Variant[] args)
    {
        var item = this.GetSelectedDBRecord();
        if (Empty(item))
        {
            return;
        }
        ShowWaitCursor();
        // Opens the log view for the selected record with the ENUM_LOG_VIEW_TYPE_MIDAFEN type.
        new LogViewWindowItemStarter().Start(this.oProject, "ENUM_LOG_VIEW_TYPE_MIDAFEN", item);
        ShowNormalCursor();
    }

    public override void Search(string cSearch)
    {
        // Searches always cover all routines, not only the project's.
        this._FillListView(cSearch, false);
    }

    public virtual void ShowAll(params Variant[] args)
    {
        this._FillListView("", false);
    }
    public virtual void ShowAllInProject(params Variant[] args)
    {
        this._FillListView("", true);
    }
}
