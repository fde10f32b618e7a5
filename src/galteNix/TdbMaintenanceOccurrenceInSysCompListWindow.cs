/*
 * Lists the maintenance routines connected to one system or component (oItem), with one
 * TdbMaintenanceConnection row per routine. Load sets oItem and queries tdb_maintenance through
 * the system or component link table for that item's ID. AddMenuCommand lets the user pick a
 * routine from every tdb_maintenance row, saves a new connection to it and appends it.
 * OpenMenuCommand opens the selected connection's routine in a maintenance view. The add, delete
 * and menu checks all read the oItem that Load set.
 */
using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class TdbMaintenanceOccurrenceInSysCompListWindow : DBRecordListWindow {
    /// <summary>
    /// The item whose routines are listed. Load sets it, and it is null after Load receives an
    /// empty item.
    /// </summary>
    protected DBItem oItem;

    public virtual void AddMenuCommand()
    {
        SQLQuery mquery;
        SelectMaintenanceDialog choosewin;
        TdbMaintenance maintenance;
        TdbMaintenanceConnection maintenanceconnection;

        // Without a system or component there is nothing to connect a routine to.
        if (Empty(this.oItem))
        {
            DebugOutput("ERROR: Empty item - nothing to add to");
            return;
        }

        // Takes every routine's id and name, ordered by the second column (the routine name), to
        // fill the picker.
        mquery = new SQLQuery("SELECT id, maintenance_routine FROM tdb_maintenance ORDER BY 2", new Array());
        if (!mquery.Success)
        {
            mquery.Close();
            return;
        }

        choosewin = new SelectMaintenanceDialog(this, this.oProject);
        choosewin.FillListView(mquery);
        choosewin.Show(3);
        // The query is closed whether or not the user then confirms a choice.
        mquery.Close();

        if (choosewin.Result == 1)
        {
            int id = choosewin.GetSelectedId();
            // An empty id (0) means no routine was picked, so nothing is added.
            if (!Empty(id))
            {
                maintenance = new TdbMaintenance(id,this.oProject);
                // If the routine cannot be loaded, no connection is made.
                if (!maintenance.Load(null))
                {
                    return;
                }
                maintenanceconnection = new TdbMaintenanceConnection(this.oItem, maintenance,this.oProject);
                // The row is added to the list only after its connection has been saved.
                if (maintenanceconnection.Save())
                {
                    this.Add(maintenanceconnection);
                }
            }
        }
        return;
    }

    public override void Delete(params Variant[] args)
    {
        // Deletion needs TdbRights of 2 or lower and an editable item; otherwise the call does
        // nothing.
        if ((int) this.oProject.User.TdbRights <= 2 && this.oItem.Editable)
        {
            base.Delete();
        }
        return;
    }

    public virtual void OpenMenuCommand(params Variant[] args)
    {
        TdbMaintenanceView maintenancewin;
        var item = this.GetSelectedDBRecord();
        TdbManager tm;
        TdbMaintenanceConnection connection;

        // Anything other than a connection row, including no selection, is ignored.
        if (!IsInstanceOfUsual(item, "TdbMaintenanceConnection"))
        {
            return;
        }
        connection = (TdbMaintenanceConnection) item;

        tm = (TdbManager)this.oProject.TdbManager;
        // When hosted in the Midafen executable, the Midafen view is used and centred on the Midafen app
        // window.
        if (tm.RunningAsMidafenExe)
        {
            maintenancewin = new MidafenTdbMaintenanceView(this.oProject.ShellWindow, this.oProject, false);
            CenterWin(maintenancewin, NIL, NIL, NIL, NIL, tm.MidafenAppWindow);
        }
        else
        {
            maintenancewin = new TdbMaintenanceView(this.oProject.ShellWindow, this.oProject, false);
        }

        // The view shows only this connection's routine rather than a search result.
        maintenancewin.LoadMaintenance(connection.Maintenance);
        maintenancewin.Show();
        
        return;
    }

    /// <summary>
    /// Replaces Items with one connection per routine linked to oItem. It returns true for an empty
    /// item (empty list) or after loading, and false for an item that is neither a system nor a
    /// component, or for a failed query. lSavingFirst is not read.
    /// </summary>
    public virtual bool Load(DBItem oItem, bool lSavingFirst)
    {
        SQLQuery mquery;
        var query = "";
        TdbMaintenance maintenance;
        TdbMaintenanceConnection connection;
        Array items = new Array();
        this.oItem = oItem;
        
        if (Empty(oItem))
        {
            this.Items = new Array();
            return true;
        }
        
        ShowWaitCursor();

        // tdb_get_maintenance_used adds a used_for column for each routine.
        query = @"SELECT m.*, tdb_get_maintenance_used(m.id) AS used_for FROM tdb_maintenance m ";

        // The item's type picks the link table and key column; either way the single ? is bound to
        // the item's ID.
        if (IsInstanceOfUsual(oItem,"TdbSystem"))
        {
            query += " JOIN tdb_maintenance_system sys_m ON (m.id = sys_m.maintenance_id) WHERE sys_m.system_id = ? ";
        }
        else if (IsInstanceOfUsual(oItem,"TdbComponent"))
        {
            query += " JOIN tdb_maintenance_component comp_m ON (m.id = comp_m.maintenance_id) WHERE comp_m.component_id = ? ";
        }
        else
        {
            DebugOutput("ERROR - wrong item: ", oItem);
            this.Items = new Array();
            this.oPointer = new VO.Pointer(6);
            return false;
        }

        query += " ORDER BY maintenance_interval, maintenance_routine ";
        mquery = new SQLQuery(query, new Array(this.oItem.ID), false);
        if(!mquery.Success) {
            mquery.Close();
            this.oPointer = new VO.Pointer(6);
            return false;
        }

        while (!mquery.EOF)
        {
            // Each routine is loaded from the current query row, then wrapped in a connection with
            // IsNew set to false, since the link row already exists.
            maintenance = new TdbMaintenance((int) mquery.FieldGetByName("id"),this.oProject);
            maintenance.Load(mquery);
            connection = new TdbMaintenanceConnection(this.oItem, maintenance,this.oProject);
            connection.IsNew = false;
            AAdd(items, connection);
            mquery.Skip(1);
        }
        mquery.Close();
        
        this.Items = items;
        this.oPointer = new VO.Pointer(6);
        return true;
    }

    public override Variant MenuInit(params Variant[] args)
    {
        Variant @event;
        _Menu menu;

        // The event arrives in args[0]; with no args, NIL is passed on.
        @event = args != null && args.Length >= 1 ? args[0] : NIL;
        // Events that carry no Menu object go straight to the base handling.
        if (!IsInstanceOfUsual(IVarGet(@event, "Menu"), "Menu"))
        {
            return base.MenuInit(@event);
        }
        menu = (_Menu) Variant.ToObject(IVarGet(@event, "Menu"));
        // Items 1296 and 1297 are enabled only while an editable item is loaded.
        if (!(Empty(this.oItem)) && this.oItem.Editable)
        {
            menu.EnableItem(1296);
            menu.EnableItem(1297);
        }
        else
        {
            menu.DisableItem(1296);
            menu.DisableItem(1297);
        }

        return base.MenuInit(@event);
    }
}
