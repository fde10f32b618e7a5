/*
 * Lists the systems and components that one maintenance routine is connected to, as
 * TdbMaintenanceConnection rows shown through the connected item. Load takes the routine and shows
 * its Occurrences. AddMenuCommand saves an unsaved routine first, lets the user pick systems and
 * components, and saves one connection per pick. Delete removes a single editable connection.
 * After adding or deleting, the routine's used-for data is reloaded and its row is refreshed in
 * oMaitenanceListWindow, so the routine list matches.
 */
using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using galteNix;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class TdbMaintenanceOccurrenceListWindow : AbstractTdbListWindowWithBoldSystems {
    /// <summary>
    /// The routine whose connections are listed; it is null after Load receives an empty item.
    /// </summary>
    protected TdbMaintenance oMaitenance;
    /// <summary>
    /// The routine list whose row is refreshed after connections change.
    /// </summary>
    protected DBRecordListWindow2 oMaitenanceListWindow;

    /// <summary>
    /// Callers get the connected system or component in place of the connection; other records pass
    /// through unchanged.
    /// </summary>
    public override DBRecord __GetTdbItem(ListViewItem oLVI)
    {
        DBRecord item = this.GetDBRecord(oLVI);
        if (IsInstanceOfUsual(item, "TdbMaintenanceConnection")) return ((TdbMaintenanceConnection) item).Item;
        return item;
    }

    public virtual void AddMenuCommand()
    {
        if (Empty(this.oMaitenance))
        {
            DebugOutput("ERROR: empty maintenance - not adding");
            return;
        }

        // An unsaved routine is saved first, so that it exists before connections to it are saved.
        if (oMaitenance.IsNew)
        {
            this.oMaitenance.Save();
        }

        TdbMaintenanceConnection maintconn;

        TdbChooseSystemAndComponentDialog choosewin = new TdbChooseSystemAndComponentDialog(this, this.oProject);
        choosewin.SearchOnlyEditable = true;  //ikke legg inn aliaser!
        choosewin.Caption = "Velg system / komponent å knytte vedlikeholdsrutinen til";

        choosewin.Show(3);
        if (choosewin.Result == 1)
        {
            var selarray = choosewin.SelectedItems;
            // ind runs from 1 to ALen while the indexer takes ind - 1. With 3 picks, elements 0, 1
            // and 2 are read.
            for (uint ind = 1; ind <= ALen(selarray); ind += 1)
            {
                maintconn = new TdbMaintenanceConnection(selarray[(int) ind - 1], this.oMaitenance, this.oProject);
                if (maintconn.Save())
                {
                    // The connection takes its Editable flag from the chosen system or component.
                    maintconn.Editable = (bool) IVarGet(selarray[(int) ind - 1], "Editable");
                    this.Add(maintconn);
                }
            }
        }

        // This runs whether the dialog was confirmed or cancelled.
        this.oMaitenance.ReloadUsedFor();
        this.oMaitenanceListWindow._UpdateItem(this.oMaitenance, symUpdate);

        return;
    }

    public override void Delete(params Variant[] args)
    {
        if ((int) this.oProject.User.TdbRights <= 2)
        {
            Array items = this.GetSelectedDBRecords();
            // Only a single selected, editable row is deleted; with two rows selected, nothing
            // happens.
            if (ALen(items) == 1 && (bool) IVarGet(items[0], "Editable"))
            {
                base.Delete();

                if (!Empty(this.oMaitenance))
                {
                    this.oMaitenance.ReloadUsedFor();
                    this.oMaitenanceListWindow._UpdateItem(this.oMaitenance, symUpdate);
                }
            }
        }
        return;
    }

    public override int GetImageIndex(DBRecord oItem)
    {
        // Rows that are not connections get image 0; a connection uses the image of its system or
        // component.
        if (!IsInstanceOfUsual(oItem, "TdbMaintenanceConnection")) return 0;
        TdbMaintenanceConnection maintconn;
        maintconn = (TdbMaintenanceConnection) oItem;
        return base.GetImageIndex(maintconn.Item);
    }

    /// <summary>
    /// Returns true for an empty item (list cleared) or a routine, and false for any other type,
    /// leaving the list as it was. lSavingFirst is not read.
    /// </summary>
    public virtual bool Load(DBItem oItem, bool lSavingFirst)
    {
        if (Empty(oItem))
        {
            this.oMaitenance = null;
            this.Items = new Array();
            return true;
        }
        if (!IsInstanceOfUsual(oItem, "TdbMaintenance"))
        {
            DebugOutput("ERROR: not a maintenance object", oItem);
            return false;
        }

        this.oMaitenance = (TdbMaintenance) oItem;
        this.Items = this.oMaitenance.Occurrences;
        return true;
    }

    public override Variant MenuInit(params Variant[] args)
    {
        Variant @event;
        _Menu menu;
        Array selarr;

        @event = args != null && args.Length >= 1 ? args[0] : NIL;
        if (!IsInstanceOfUsual(IVarGet(@event, "Menu"), "Menu"))
        {
            return base.MenuInit(@event);
        }
        menu = (_Menu) Variant.ToObject(IVarGet(@event, "Menu"));

        selarr = this.GetSelectedDBRecords();
        if(ALen(selarr) == 1 && IsInstanceOfUsual(selarr[0], "TdbMaintenanceConnection")) {
            var conn = (TdbMaintenanceConnection) selarr[0];
            if (conn.Editable)
            {
                menu.EnableItem(1297); //ok to delete
            }
            else
            {
                menu.DisableItem(1297); //dont allow deletion if not connected to the system or component
            }
        }
        else
        {
            //disable delete if more than one selected
            menu.DisableItem(1297);
        }

        // 1296 is enabled whatever the selection is.
        menu.EnableItem(1296);
        return base.MenuInit(@event);
    }
}
